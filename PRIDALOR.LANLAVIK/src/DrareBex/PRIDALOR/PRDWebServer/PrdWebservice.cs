#pragma warning disable 1591

namespace DrareBex.PRIDALOR.PRDWebServer {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://service/", ConfigurationName="PRIDALOR.PRDWebServer.PrdWebservice")]
    public interface PrdWebservice {
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        DrareBex.PRIDALOR.PRDWebServer.getStatusResponse getStatus(DrareBex.PRIDALOR.PRDWebServer.getStatus request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<DrareBex.PRIDALOR.PRDWebServer.getStatusResponse> getStatusAsync(DrareBex.PRIDALOR.PRDWebServer.getStatus request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        DrareBex.PRIDALOR.PRDWebServer.getDownloadResponse getDownload(DrareBex.PRIDALOR.PRDWebServer.getDownload request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<DrareBex.PRIDALOR.PRDWebServer.getDownloadResponse> getDownloadAsync(DrareBex.PRIDALOR.PRDWebServer.getDownload request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        DrareBex.PRIDALOR.PRDWebServer.getPRDForNPKPosResponse getPRDForNPKPos(DrareBex.PRIDALOR.PRDWebServer.getPRDForNPKPos request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<DrareBex.PRIDALOR.PRDWebServer.getPRDForNPKPosResponse> getPRDForNPKPosAsync(DrareBex.PRIDALOR.PRDWebServer.getPRDForNPKPos request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        DrareBex.PRIDALOR.PRDWebServer.getPRDDetailResponse getPRDDetail(DrareBex.PRIDALOR.PRDWebServer.getPRDDetail request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<DrareBex.PRIDALOR.PRDWebServer.getPRDDetailResponse> getPRDDetailAsync(DrareBex.PRIDALOR.PRDWebServer.getPRDDetail request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        DrareBex.PRIDALOR.PRDWebServer.getPRDRelatedNPKPositionsForChapterResponse getPRDRelatedNPKPositionsForChapter(DrareBex.PRIDALOR.PRDWebServer.getPRDRelatedNPKPositionsForChapter request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<DrareBex.PRIDALOR.PRDWebServer.getPRDRelatedNPKPositionsForChapterResponse> getPRDRelatedNPKPositionsForChapterAsync(DrareBex.PRIDALOR.PRDWebServer.getPRDRelatedNPKPositionsForChapter request);
    }
}

#pragma warning restore 1591
