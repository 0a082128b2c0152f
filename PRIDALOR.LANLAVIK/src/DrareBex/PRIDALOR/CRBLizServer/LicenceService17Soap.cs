#pragma warning disable 1591

namespace DrareBex.PRIDALOR.CRBLizServer {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.crbnet.ch/licence17", ConfigurationName="PRIDALOR.CRBLizServer.LicenceService17Soap")]
    public interface LicenceService17Soap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.crbnet.ch/licence17/getLicenceUnlockInfo", ReplyAction="*")]
        getLicenceUnlockInfoResponse getLicenceUnlockInfo(getLicenceUnlockInfoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.crbnet.ch/licence17/getLicenceInfo", ReplyAction="*")]
        getLicenceInfoResponse getLicenceInfo(getLicenceInfoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.crbnet.ch/licence17/getLicenceIDs", ReplyAction="*")]
        getLicenceIDsResponse getLicenceIDs(getLicenceIDsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.crbnet.ch/licence17/getSubscribedWorkStations", ReplyAction="*")]
        getSubscribedWorkStationsResponse getSubscribedWorkStations(getSubscribedWorkStationsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.crbnet.ch/licence17/unSubscribeWorkStation", ReplyAction="*")]
        unSubscribeWorkStationResponse unSubscribeWorkStation(unSubscribeWorkStationRequest request);
    }
}

#pragma warning restore 1591
