// WCF client and message classes of the partner service reference (contract PartnerService17Soap);
// its data classes are in PartnerService17Data.cs.

#pragma warning disable 1591

namespace DrareBex.PRIDALOR.CRBProdServer {
    using System.ServiceModel;
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// The endpoint comes from the application configuration (contract PRIDALOR.CRBProdServer.PartnerService17Soap).
    /// Every operation is public with the contract's signature, except downloadFile, whose public form is unwrapped.
    /// </summary>
    public class PartnerService17SoapClient : ClientBase<PartnerService17Soap>, PartnerService17Soap {
        
        /// <summary>
        /// Shared by the XmlType of every data class in PartnerService17Data.cs and by the
        /// downloadFile messages. Because it is used as an attribute argument, it has to stay a
        /// const.
        /// </summary>
        internal const string ServiceNamespace = "http://www.crbnet.ch/crbox_partner";
        
        /// <summary>
        /// No endpoint name is given, so ClientBase takes the endpoint configured for the contract.
        /// </summary>
        public PartnerService17SoapClient() {
        }
        
        /// <summary>
        /// Returns the service's int result unchanged; the client does not interpret it.
        /// </summary>
        public int loginWithLicenceUnlockInfo(string licenceUnlockInfo, string signature) {
            return base.Channel.loginWithLicenceUnlockInfo(licenceUnlockInfo, signature);
        }
        
        /// <summary>
        /// Like every call here, logout goes through this instance's Channel. After a communication
        /// error the channel can be left unusable, and later calls on the same instance then throw.
        /// </summary>
        public void logout() {
            base.Channel.logout();
        }
        
        public void keepAlive() {
            base.Channel.keepAlive();
        }
        
        public int[] getBKPVersions(TLanguage language) {
            return base.Channel.getBKPVersions(language);
        }
        
        /// <summary>
        /// The BKP, SKP and MKP downloads all return BKPStructure, which declares no members, so
        /// their content is not readable through this class.
        /// </summary>
        public BKPStructure downloadBKP(TLanguage language, int year) {
            return base.Channel.downloadBKP(language, year);
        }
        
        public int[] getSKPVersions(TLanguage language) {
            return base.Channel.getSKPVersions(language);
        }
        
        public BKPStructure downloadSKP(TLanguage language, int year) {
            return base.Channel.downloadSKP(language, year);
        }
        
        public int[] getMKPVersions(TLanguage language) {
            return base.Channel.getMKPVersions(language);
        }
        
        public BKPStructure downloadMKP(TLanguage language, int year) {
            return base.Channel.downloadMKP(language, year);
        }
        
        /// <summary>
        /// The eBKP pair takes structureType first and passes it on unchanged; the number is not
        /// checked here.
        /// </summary>
        public int[] getEBKPVersions(int structureType, TLanguage language) {
            return base.Channel.getEBKPVersions(structureType, language);
        }
        
        /// <summary>
        /// Unlike the BKP family, the eBKP download returns a type with readable members,
        /// eBKP_Structure.
        /// </summary>
        public eBKP_Structure downloadEBKP(int structureType, TLanguage language, int year) {
            return base.Channel.downloadEBKP(structureType, language, year);
        }
        
        public int[] getEKGVersions(TLanguage language) {
            return base.Channel.getEKGVersions(language);
        }
        
        public EKGStructure downloadEKG(TLanguage language, int year) {
            return base.Channel.downloadEKG(language, year);
        }
        
        /// <summary>
        /// The NPK years come without a language argument, while the chapter lists below need one.
        /// </summary>
        public int[] getNPKVersionYears() {
            return base.Channel.getNPKVersionYears();
        }
        
        public NPKChapterShort[] getNPKChapters(TLanguage displayLanguage) {
            return base.Channel.getNPKChapters(displayLanguage);
        }
        
        /// <summary>
        /// Returns the same result type as getNPKChapters, with an extra year argument sent to the
        /// service.
        /// </summary>
        public NPKChapterShort[] getNPKChaptersForYear(TLanguage displayLanguage, int year) {
            return base.Channel.getNPKChaptersForYear(displayLanguage, year);
        }
        
        public NPKVersion[] getNPKVersions(string chapter, TLanguage language) {
            return base.Channel.getNPKVersions(chapter, language);
        }
        
        /// <summary>
        /// Returns a whole chapter as a tree of NPKNode objects under NPKChapter.subNodes.
        /// </summary>
        public NPKChapter downloadNPK(string chapter, TLanguage language, int year) {
            return base.Channel.downloadNPK(chapter, language, year);
        }
        
        /// <summary>
        /// Sends the whole id array in one request and returns the service's Drawing array as
        /// received.
        /// </summary>
        public Drawing[] downloadDrawing(string[] drawingIDs) {
            return base.Channel.downloadDrawing(drawingIDs);
        }
        
        public NPKGliederungStructure downloadNPKGliederung(TLanguage language, int year) {
            return base.Channel.downloadNPKGliederung(language, year);
        }
        
        public int[] getEAVersions(TLanguage language) {
            return base.Channel.getEAVersions(language);
        }
        
        /// <summary>
        /// The element-type lookups return types that declare no members, so callers can see only
        /// how many entries came back and whether the result is null.
        /// </summary>
        public EA_ElementArtInfo[] getElementArtenByNPK(string npkChapter, TLanguage language, int year) {
            return base.Channel.getElementArtenByNPK(npkChapter, language, year);
        }
        
        public EA_ElementArtInfo[] getElementArtenByBKP(string eBKPnumber, TLanguage language, int year) {
            return base.Channel.getElementArtenByBKP(eBKPnumber, language, year);
        }
        
        public EA_EAGNode[] getElementArtenByEAG(string eBKPnumber, TLanguage language, int year) {
            return base.Channel.getElementArtenByEAG(eBKPnumber, language, year);
        }
        
        public EA_ElementArt getElementArt(string id, TLanguage language, int year) {
            return base.Channel.getElementArt(id, language, year);
        }
        
        public EA_ElementArt[] getMultipleElementArt(string[] ids, TLanguage language, int year) {
            return base.Channel.getMultipleElementArt(ids, language, year);
        }
        
        /// <summary>
        /// Takes the same language and year pair as downloadFile and downloadAllFiles.
        /// </summary>
        public string[] getAllFileNames(TLanguage language, int year) {
            return base.Channel.getAllFileNames(language, year);
        }
        
        /// <summary>
        /// The only explicitly implemented operation here, reachable only through a
        /// PartnerService17Soap reference; it forwards the message-contract request unchanged.
        /// </summary>
        downloadFileResponse PartnerService17Soap.downloadFile(downloadFileRequest request) {
            return base.Channel.downloadFile(request);
        }
        
        /// <summary>Unwrapped form of the message-contract operation downloadFile: returns the file's bytes.</summary>
        public byte[] downloadFile(string fileName, TLanguage language, int year) {
            // The request members go into body positions 0 to 2 as fileName, language, year.
            downloadFileRequest request = new downloadFileRequest();
            request.fileName = fileName;
            request.language = language;
            request.year = year;
            // Only downloadFileResult is handed back and the response wrapper is dropped; a
            // missing element gives null.
            return base.Channel.downloadFile(request).downloadFileResult;
        }
        
        public CRBFile[] downloadAllFiles(TLanguage language, int year) {
            return base.Channel.downloadAllFiles(language, year);
        }
        
        public UnitOfMeasure[] getUnitsOfMeasure(TLanguage language, int year) {
            return base.Channel.getUnitsOfMeasure(language, year);
        }
    }
    
    /// <summary>
    /// Wrapped message: one downloadFile element in the service namespace, holding the three
    /// members in Order sequence.
    /// </summary>
    [MessageContract(WrapperName="downloadFile", WrapperNamespace=PartnerService17SoapClient.ServiceNamespace, IsWrapped=true)]
    public class downloadFileRequest {
        [MessageBodyMember(Namespace=PartnerService17SoapClient.ServiceNamespace, Order=0)]
        public string fileName;
        [MessageBodyMember(Namespace=PartnerService17SoapClient.ServiceNamespace, Order=1)]
        public TLanguage language;
        [MessageBodyMember(Namespace=PartnerService17SoapClient.ServiceNamespace, Order=2)]
        public int year;
    }
    
    [MessageContract(WrapperName="downloadFileResponse", WrapperNamespace=PartnerService17SoapClient.ServiceNamespace, IsWrapped=true)]
    public class downloadFileResponse {
        /// <summary>
        /// DataType base64Binary sends the bytes as base64 text inside one element, and the
        /// serializer decodes them back into a byte array.
        /// </summary>
        [MessageBodyMember(Namespace=PartnerService17SoapClient.ServiceNamespace, Order=0)]
        [XmlElement(DataType="base64Binary")]
        public byte[] downloadFileResult;
    }
}

#pragma warning restore 1591
