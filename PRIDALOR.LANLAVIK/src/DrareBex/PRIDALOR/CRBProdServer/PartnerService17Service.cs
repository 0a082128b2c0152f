#pragma warning disable 1591

namespace DrareBex.PRIDALOR.CRBProdServer {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.crbnet.ch/crbox_partner", ConfigurationName="PRIDALOR.CRBProdServer.PartnerService17Soap")]
    public interface PartnerService17Soap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.crbnet.ch/crbox_partner/loginWithLicenceUnlockInfo", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        int loginWithLicenceUnlockInfo(string licenceUnlockInfo, string signature);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.crbnet.ch/crbox_partner/logout", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void logout();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.crbnet.ch/crbox_partner/keepAlive", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void keepAlive();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.crbnet.ch/crbox_partner/getBKPVersions", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        int[] getBKPVersions(TLanguage language);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.crbnet.ch/crbox_partner/downloadBKP", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BKPStructure downloadBKP(TLanguage language, int year);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.crbnet.ch/crbox_partner/getSKPVersions", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        int[] getSKPVersions(TLanguage language);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.crbnet.ch/crbox_partner/downloadSKP", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BKPStructure downloadSKP(TLanguage language, int year);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.crbnet.ch/crbox_partner/getMKPVersions", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        int[] getMKPVersions(TLanguage language);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.crbnet.ch/crbox_partner/downloadMKP", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BKPStructure downloadMKP(TLanguage language, int year);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.crbnet.ch/crbox_partner/getEBKPVersions", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        int[] getEBKPVersions(int structureType, TLanguage language);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.crbnet.ch/crbox_partner/downloadEBKP", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        eBKP_Structure downloadEBKP(int structureType, TLanguage language, int year);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.crbnet.ch/crbox_partner/getEKGVersions", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        int[] getEKGVersions(TLanguage language);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.crbnet.ch/crbox_partner/downloadEKG", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        EKGStructure downloadEKG(TLanguage language, int year);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.crbnet.ch/crbox_partner/getNPKVersionYears", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        int[] getNPKVersionYears();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.crbnet.ch/crbox_partner/getNPKChapters", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        NPKChapterShort[] getNPKChapters(TLanguage displayLanguage);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.crbnet.ch/crbox_partner/getNPKChaptersForYear", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        NPKChapterShort[] getNPKChaptersForYear(TLanguage displayLanguage, int year);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.crbnet.ch/crbox_partner/getNPKVersions", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        NPKVersion[] getNPKVersions(string chapter, TLanguage language);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.crbnet.ch/crbox_partner/downloadNPK", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        NPKChapter downloadNPK(string chapter, TLanguage language, int year);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.crbnet.ch/crbox_partner/downloadDrawing", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Drawing[] downloadDrawing(string[] drawingIDs);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.crbnet.ch/crbox_partner/downloadNPKGliederung", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        NPKGliederungStructure downloadNPKGliederung(TLanguage language, int year);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.crbnet.ch/crbox_partner/getEAVersions", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        int[] getEAVersions(TLanguage language);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.crbnet.ch/crbox_partner/getElementArtenByNPK", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        EA_ElementArtInfo[] getElementArtenByNPK(string npkChapter, TLanguage language, int year);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.crbnet.ch/crbox_partner/getElementArtenByBKP", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        EA_ElementArtInfo[] getElementArtenByBKP(string eBKPnumber, TLanguage language, int year);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.crbnet.ch/crbox_partner/getElementArtenByEAG", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        EA_EAGNode[] getElementArtenByEAG(string eBKPnumber, TLanguage language, int year);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.crbnet.ch/crbox_partner/getElementArt", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        EA_ElementArt getElementArt(string id, TLanguage language, int year);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.crbnet.ch/crbox_partner/getMultipleElementArt", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        EA_ElementArt[] getMultipleElementArt(string[] ids, TLanguage language, int year);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.crbnet.ch/crbox_partner/getAllFileNames", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        string[] getAllFileNames(TLanguage language, int year);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.crbnet.ch/crbox_partner/downloadFile", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        downloadFileResponse downloadFile(downloadFileRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.crbnet.ch/crbox_partner/downloadAllFiles", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        CRBFile[] downloadAllFiles(TLanguage language, int year);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.crbnet.ch/crbox_partner/getUnitsOfMeasure", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        UnitOfMeasure[] getUnitsOfMeasure(TLanguage language, int year);
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.crbnet.ch/crbox_partner")]
    public enum TLanguage {
        
        /// <remarks/>
        Deutsch,
        
        /// <remarks/>
        Francais,
        
        /// <remarks/>
        Italiano,
        
        /// <remarks/>
        English,
    }
}

#pragma warning restore 1591
