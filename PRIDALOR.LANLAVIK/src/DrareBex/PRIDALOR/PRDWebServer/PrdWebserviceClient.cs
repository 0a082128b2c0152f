// WCF client and message classes of the PRD web service reference (contract PrdWebservice);
// its data classes are in PrdWebserviceData.cs.

#pragma warning disable 1591

namespace DrareBex.PRIDALOR.PRDWebServer {
    using System.ServiceModel;
    using System.Threading.Tasks;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// The endpoint comes from the application configuration (contract PRIDALOR.PRDWebServer.PrdWebservice).
    /// The public methods named like an operation are its unwrapped forms; those operations are implemented explicitly.
    /// </summary>
    public class PrdWebserviceClient : ClientBase<PrdWebservice>, PrdWebservice {
        
        /// <summary>
        /// Only the WrapperNamespace arguments below use this constant; body members give the empty
        /// namespace directly. Because it is an attribute argument, it has to be a const.
        /// </summary>
        internal const string ServiceNamespace = "http://service/";
        
        /// <summary>
        /// ClientBase takes the configured endpoint for PrdWebservice, and nothing is opened until
        /// the first call.
        /// </summary>
        public PrdWebserviceClient() {
        }
        
        public getStatusResponse getStatus(getStatus request) {
            return base.Channel.getStatus(request);
        }
        
        /// <summary>
        /// Returns without waiting for the reply; the response is available once the task
        /// completes.
        /// </summary>
        public Task<getStatusResponse> getStatusAsync(getStatus request) {
            return base.Channel.getStatusAsync(request);
        }
        
        /// <summary>
        /// Because this is explicit, the name getDownload on a PrdWebserviceClient reference
        /// resolves to the overload with plain arguments; this form needs a PrdWebservice
        /// reference.
        /// </summary>
        getDownloadResponse PrdWebservice.getDownload(getDownload request) {
            return base.Channel.getDownload(request);
        }
        
        public Task<getDownloadResponse> getDownloadAsync(getDownload request) {
            return base.Channel.getDownloadAsync(request);
        }
        
        getPRDForNPKPosResponse PrdWebservice.getPRDForNPKPos(getPRDForNPKPos request) {
            return base.Channel.getPRDForNPKPos(request);
        }
        
        public Task<getPRDForNPKPosResponse> getPRDForNPKPosAsync(getPRDForNPKPos request) {
            return base.Channel.getPRDForNPKPosAsync(request);
        }
        
        getPRDDetailResponse PrdWebservice.getPRDDetail(getPRDDetail request) {
            return base.Channel.getPRDDetail(request);
        }
        
        public Task<getPRDDetailResponse> getPRDDetailAsync(getPRDDetail request) {
            return base.Channel.getPRDDetailAsync(request);
        }
        
        getPRDRelatedNPKPositionsForChapterResponse PrdWebservice.getPRDRelatedNPKPositionsForChapter(getPRDRelatedNPKPositionsForChapter request) {
            return base.Channel.getPRDRelatedNPKPositionsForChapter(request);
        }
        
        public Task<getPRDRelatedNPKPositionsForChapterResponse> getPRDRelatedNPKPositionsForChapterAsync(getPRDRelatedNPKPositionsForChapter request) {
            return base.Channel.getPRDRelatedNPKPositionsForChapterAsync(request);
        }
        
        public download getDownload(string license, string customer, int id) {
            getDownload request = new getDownload();
            request.license = license;
            request.customer = customer;
            request.id = id;
            return base.Channel.getDownload(request).@return;
        }
        
        /// <summary>
        /// Here version is an int and language a plain string, unlike the partner service, which
        /// takes a TLanguage.
        /// </summary>
        public prd[] getPRDForNPKPos(string license, string customer, string npkpos, string chapter, int version, string language) {
            getPRDForNPKPos request = new getPRDForNPKPos();
            request.license = license;
            request.customer = customer;
            request.npkpos = npkpos;
            request.chapter = chapter;
            request.version = version;
            request.language = language;
            // The prd array is returned as deserialized; a reply with no return elements has no
            // items, so callers should allow for null or empty.
            return base.Channel.getPRDForNPKPos(request).@return;
        }
        
        /// <summary>
        /// Same request shape as getPRDForNPKPos, with prdId in place of npkpos; the result is a
        /// single prdDetail.
        /// </summary>
        public prdDetail getPRDDetail(string license, string customer, string prdId, string chapter, int version, string language) {
            getPRDDetail request = new getPRDDetail();
            request.license = license;
            request.customer = customer;
            request.prdId = prdId;
            request.chapter = chapter;
            request.version = version;
            request.language = language;
            return base.Channel.getPRDDetail(request).@return;
        }
        
        /// <summary>
        /// Five members: there is no position argument, only the chapter with version and language,
        /// and it returns the npkPosition array.
        /// </summary>
        public npkPosition[] getPRDRelatedNPKPositionsForChapter(string license, string customer, string chapter, int version, string language) {
            getPRDRelatedNPKPositionsForChapter request = new getPRDRelatedNPKPositionsForChapter();
            request.license = license;
            request.customer = customer;
            request.chapter = chapter;
            request.version = version;
            request.language = language;
            return base.Channel.getPRDRelatedNPKPositionsForChapter(request).@return;
        }
    }
    
    // Wrapped messages: the wrapper element is in http://service/, its children are unqualified;
    // array results are repeated <return> elements.
    
    /// <summary>getStatus takes no parameter.</summary>
    [MessageContract(WrapperName="getStatus", WrapperNamespace=PrdWebserviceClient.ServiceNamespace, IsWrapped=true)]
    public class getStatus {
    }
    
    /// <summary>The status is read as text (no caller uses it).</summary>
    [MessageContract(WrapperName="getStatusResponse", WrapperNamespace=PrdWebserviceClient.ServiceNamespace, IsWrapped=true)]
    public class getStatusResponse {
        [MessageBodyMember(Namespace="", Order=0)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string @return;
    }
    
    /// <summary>
    /// Order numbers fix the child sequence: license, then customer, then the int member.
    /// </summary>
    [MessageContract(WrapperName="getDownload", WrapperNamespace=PrdWebserviceClient.ServiceNamespace, IsWrapped=true)]
    public class getDownload {
        [MessageBodyMember(Namespace="", Order=0)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string license;
        [MessageBodyMember(Namespace="", Order=1)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string customer;
        /// <summary>
        /// int is a value type, so XmlSerializer always writes this element, even for 0, while the
        /// string members are left out when null.
        /// </summary>
        [MessageBodyMember(Namespace="", Order=2)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public int id;
    }
    
    [MessageContract(WrapperName="getDownloadResponse", WrapperNamespace=PrdWebserviceClient.ServiceNamespace, IsWrapped=true)]
    public class getDownloadResponse {
        [MessageBodyMember(Namespace="", Order=0)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public download @return;
    }
    
    /// <summary>
    /// Six children in Order 0 to 5; the public getPRDForNPKPos fills them from its parameters in
    /// that same order.
    /// </summary>
    [MessageContract(WrapperName="getPRDForNPKPos", WrapperNamespace=PrdWebserviceClient.ServiceNamespace, IsWrapped=true)]
    public class getPRDForNPKPos {
        [MessageBodyMember(Namespace="", Order=0)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string license;
        [MessageBodyMember(Namespace="", Order=1)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string customer;
        [MessageBodyMember(Namespace="", Order=2)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string npkpos;
        [MessageBodyMember(Namespace="", Order=3)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string chapter;
        /// <summary>
        /// Example: version 0 and language null produce a version element holding 0 and no language
        /// element at all.
        /// </summary>
        [MessageBodyMember(Namespace="", Order=4)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public int version;
        /// <summary>
        /// language is free text; nothing here checks its value before it is sent.
        /// </summary>
        [MessageBodyMember(Namespace="", Order=5)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string language;
    }
    
    [MessageContract(WrapperName="getPRDForNPKPosResponse", WrapperNamespace=PrdWebserviceClient.ServiceNamespace, IsWrapped=true)]
    public class getPRDForNPKPosResponse {
        [MessageBodyMember(Namespace="", Order=0)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public prd[] @return;
    }
    
    /// <summary>
    /// Same members and order as getPRDForNPKPos, with prdId at position 2.
    /// </summary>
    [MessageContract(WrapperName="getPRDDetail", WrapperNamespace=PrdWebserviceClient.ServiceNamespace, IsWrapped=true)]
    public class getPRDDetail {
        [MessageBodyMember(Namespace="", Order=0)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string license;
        [MessageBodyMember(Namespace="", Order=1)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string customer;
        [MessageBodyMember(Namespace="", Order=2)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string prdId;
        [MessageBodyMember(Namespace="", Order=3)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string chapter;
        [MessageBodyMember(Namespace="", Order=4)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public int version;
        [MessageBodyMember(Namespace="", Order=5)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string language;
    }
    
    [MessageContract(WrapperName="getPRDDetailResponse", WrapperNamespace=PrdWebserviceClient.ServiceNamespace, IsWrapped=true)]
    public class getPRDDetailResponse {
        /// <summary>
        /// A single prdDetail, not an array, unlike the other two result-bearing requests.
        /// </summary>
        [MessageBodyMember(Namespace="", Order=0)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public prdDetail @return;
    }
    
    /// <summary>
    /// One member fewer than the other two requests, so version and language sit at positions 3 and
    /// 4.
    /// </summary>
    [MessageContract(WrapperName="getPRDRelatedNPKPositionsForChapter", WrapperNamespace=PrdWebserviceClient.ServiceNamespace, IsWrapped=true)]
    public class getPRDRelatedNPKPositionsForChapter {
        [MessageBodyMember(Namespace="", Order=0)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string license;
        [MessageBodyMember(Namespace="", Order=1)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string customer;
        [MessageBodyMember(Namespace="", Order=2)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string chapter;
        [MessageBodyMember(Namespace="", Order=3)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public int version;
        [MessageBodyMember(Namespace="", Order=4)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string language;
    }
    
    [MessageContract(WrapperName="getPRDRelatedNPKPositionsForChapterResponse", WrapperNamespace=PrdWebserviceClient.ServiceNamespace, IsWrapped=true)]
    public class getPRDRelatedNPKPositionsForChapterResponse {
        /// <summary>
        /// npkPosition items come back in the order of the return elements in the reply.
        /// </summary>
        [MessageBodyMember(Namespace="", Order=0)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public npkPosition[] @return;
    }
}

#pragma warning restore 1591
