// WCF client, message and data classes of the licence service reference (contract LicenceService17Soap).
// DataContractSerializer; every message and data element is in the namespace http://www.crbnet.ch/licence17.

#pragma warning disable 1591

namespace DrareBex.PRIDALOR.CRBLizServer {
    using System.Runtime.Serialization;
    using System.ServiceModel;
    
    
    /// <summary>
    /// The endpoint comes from the application configuration (contract PRIDALOR.CRBLizServer.LicenceService17Soap).
    /// The public methods are the unwrapped forms of the message-contract operations.
    /// </summary>
    public class LicenceService17SoapClient : ClientBase<LicenceService17Soap>, LicenceService17Soap {
        
        /// <summary>
        /// The constant feeds every MessageContract wrapper, MessageBodyMember and DataContract
        /// namespace in this file. Attribute arguments must be compile-time constants, so it has to
        /// be a const and not a readonly field. Changing it changes the namespace of every element
        /// sent and of every element a reply is matched against, so it has to stay equal to the
        /// service's namespace.
        /// </summary>
        internal const string ServiceNamespace = "http://www.crbnet.ch/licence17";
        
        /// <summary>
        /// No endpoint name is passed, so ClientBase looks up the endpoint configured for the
        /// contract, and construction fails when the configuration has none for it.
        /// </summary>
        public LicenceService17SoapClient() {
        }
        
        /// <summary>
        /// This explicit implementation is reachable only through a LicenceService17Soap reference
        /// and passes the wrapped request to the channel untouched. The public getLicenceUnlockInfo
        /// below does not call it; it builds the request and calls the channel itself.
        /// </summary>
        getLicenceUnlockInfoResponse LicenceService17Soap.getLicenceUnlockInfo(getLicenceUnlockInfoRequest request) {
            return base.Channel.getLicenceUnlockInfo(request);
        }
        
        getLicenceInfoResponse LicenceService17Soap.getLicenceInfo(getLicenceInfoRequest request) {
            return base.Channel.getLicenceInfo(request);
        }
        
        getLicenceIDsResponse LicenceService17Soap.getLicenceIDs(getLicenceIDsRequest request) {
            return base.Channel.getLicenceIDs(request);
        }
        
        getSubscribedWorkStationsResponse LicenceService17Soap.getSubscribedWorkStations(getSubscribedWorkStationsRequest request) {
            return base.Channel.getSubscribedWorkStations(request);
        }
        
        /// <summary>
        /// The operation has a response message, so it is request-reply: the call returns only
        /// after the service answers, and an error reply is thrown as an exception here.
        /// </summary>
        unSubscribeWorkStationResponse LicenceService17Soap.unSubscribeWorkStation(unSubscribeWorkStationRequest request) {
            return base.Channel.unSubscribeWorkStation(request);
        }
        
        /// <summary>Returns the service's result code; lui and sig are the unlock info and its signature.</summary>
        public int getLicenceUnlockInfo(string custID, string licID, string wksID, out string lui, out string sig) {
            // The three ids become body members 0 to 2 in the order custID, licID, wksID, which is
            // also their element order inside the wrapper.
            getLicenceUnlockInfoRequest request = new getLicenceUnlockInfoRequest();
            request.custID = custID;
            request.licID = licID;
            request.wksID = wksID;
            // This is a blocking call. If it throws, lui and sig are never assigned in this
            // method, so a caller never gets one of them without the other.
            getLicenceUnlockInfoResponse response = base.Channel.getLicenceUnlockInfo(request);
            // Both out values are copied straight from the response without a check; an element
            // missing from the reply gives null here.
            lui = response.lui;
            sig = response.sig;
            // The code is returned as received and nothing here compares it with any value, so the
            // caller has to judge success before using lui and sig.
            return response.getLicenceUnlockInfoResult;
        }
        
        /// <summary>
        /// Builds a two-member request (custID, licID), sends it synchronously and hands back only
        /// the unwrapped result. getLicenceIDs and getSubscribedWorkStations follow the same steps
        /// with their own message types.
        /// </summary>
        public LicenceInfo getLicenceInfo(string custID, string licID) {
            getLicenceInfoRequest request = new getLicenceInfoRequest();
            request.custID = custID;
            request.licID = licID;
            return base.Channel.getLicenceInfo(request).getLicenceInfoResult;
        }
        
        public LicenceInfoShort[] getLicenceIDs(string custID, string licID) {
            getLicenceIDsRequest request = new getLicenceIDsRequest();
            request.custID = custID;
            request.licID = licID;
            // The array is returned as deserialized: an empty result element gives an empty array
            // and an absent one gives null, so callers should handle both.
            return base.Channel.getLicenceIDs(request).getLicenceIDsResult;
        }
        
        public WorkStation[] getSubscribedWorkStations(string custID, string licID) {
            getSubscribedWorkStationsRequest request = new getSubscribedWorkStationsRequest();
            request.custID = custID;
            request.licID = licID;
            return base.Channel.getSubscribedWorkStations(request).getSubscribedWorkStationsResult;
        }
        
        public void unSubscribeWorkStation(string custID, string licID, string wksID) {
            unSubscribeWorkStationRequest request = new unSubscribeWorkStationRequest();
            request.custID = custID;
            request.licID = licID;
            request.wksID = wksID;
            // The empty response is discarded; the method returns normally only once the service
            // has replied.
            base.Channel.unSubscribeWorkStation(request);
        }
    }
    
    /// <summary>
    /// IsWrapped=true puts the body in one element named by WrapperName in the service namespace,
    /// holding the members below. WrapperName has to equal the operation's element name for the
    /// message to match the operation.
    /// </summary>
    [MessageContract(WrapperName="getLicenceUnlockInfo", WrapperNamespace=LicenceService17SoapClient.ServiceNamespace, IsWrapped=true)]
    public class getLicenceUnlockInfoRequest {
        /// <summary>
        /// Order sets each element's position inside the wrapper: custID first, then licID, then
        /// wksID.
        /// </summary>
        [MessageBodyMember(Namespace=LicenceService17SoapClient.ServiceNamespace, Order=0)]
        public string custID;
        [MessageBodyMember(Namespace=LicenceService17SoapClient.ServiceNamespace, Order=1)]
        public string licID;
        [MessageBodyMember(Namespace=LicenceService17SoapClient.ServiceNamespace, Order=2)]
        public string wksID;
    }
    
    /// <summary>
    /// The response wrapper lists the int result before lui and sig, and the public
    /// getLicenceUnlockInfo reads all three.
    /// </summary>
    [MessageContract(WrapperName="getLicenceUnlockInfoResponse", WrapperNamespace=LicenceService17SoapClient.ServiceNamespace, IsWrapped=true)]
    public class getLicenceUnlockInfoResponse {
        [MessageBodyMember(Namespace=LicenceService17SoapClient.ServiceNamespace, Order=0)]
        public int getLicenceUnlockInfoResult;
        [MessageBodyMember(Namespace=LicenceService17SoapClient.ServiceNamespace, Order=1)]
        public string lui;
        [MessageBodyMember(Namespace=LicenceService17SoapClient.ServiceNamespace, Order=2)]
        public string sig;
    }
    
    [MessageContract(WrapperName="getLicenceInfo", WrapperNamespace=LicenceService17SoapClient.ServiceNamespace, IsWrapped=true)]
    public class getLicenceInfoRequest {
        [MessageBodyMember(Namespace=LicenceService17SoapClient.ServiceNamespace, Order=0)]
        public string custID;
        [MessageBodyMember(Namespace=LicenceService17SoapClient.ServiceNamespace, Order=1)]
        public string licID;
    }
    
    [MessageContract(WrapperName="getLicenceInfoResponse", WrapperNamespace=LicenceService17SoapClient.ServiceNamespace, IsWrapped=true)]
    public class getLicenceInfoResponse {
        [MessageBodyMember(Namespace=LicenceService17SoapClient.ServiceNamespace, Order=0)]
        public LicenceInfo getLicenceInfoResult;
    }
    
    [MessageContract(WrapperName="getLicenceIDs", WrapperNamespace=LicenceService17SoapClient.ServiceNamespace, IsWrapped=true)]
    public class getLicenceIDsRequest {
        [MessageBodyMember(Namespace=LicenceService17SoapClient.ServiceNamespace, Order=0)]
        public string custID;
        [MessageBodyMember(Namespace=LicenceService17SoapClient.ServiceNamespace, Order=1)]
        public string licID;
    }
    
    [MessageContract(WrapperName="getLicenceIDsResponse", WrapperNamespace=LicenceService17SoapClient.ServiceNamespace, IsWrapped=true)]
    public class getLicenceIDsResponse {
        /// <summary>
        /// A data-contract array is written as one getLicenceIDsResult element with one child
        /// element per LicenceInfoShort.
        /// </summary>
        [MessageBodyMember(Namespace=LicenceService17SoapClient.ServiceNamespace, Order=0)]
        public LicenceInfoShort[] getLicenceIDsResult;
    }
    
    [MessageContract(WrapperName="getSubscribedWorkStations", WrapperNamespace=LicenceService17SoapClient.ServiceNamespace, IsWrapped=true)]
    public class getSubscribedWorkStationsRequest {
        [MessageBodyMember(Namespace=LicenceService17SoapClient.ServiceNamespace, Order=0)]
        public string custID;
        [MessageBodyMember(Namespace=LicenceService17SoapClient.ServiceNamespace, Order=1)]
        public string licID;
    }
    
    [MessageContract(WrapperName="getSubscribedWorkStationsResponse", WrapperNamespace=LicenceService17SoapClient.ServiceNamespace, IsWrapped=true)]
    public class getSubscribedWorkStationsResponse {
        [MessageBodyMember(Namespace=LicenceService17SoapClient.ServiceNamespace, Order=0)]
        public WorkStation[] getSubscribedWorkStationsResult;
    }
    
    /// <summary>
    /// Carries the same three ids, in the same order, as getLicenceUnlockInfoRequest.
    /// </summary>
    [MessageContract(WrapperName="unSubscribeWorkStation", WrapperNamespace=LicenceService17SoapClient.ServiceNamespace, IsWrapped=true)]
    public class unSubscribeWorkStationRequest {
        [MessageBodyMember(Namespace=LicenceService17SoapClient.ServiceNamespace, Order=0)]
        public string custID;
        [MessageBodyMember(Namespace=LicenceService17SoapClient.ServiceNamespace, Order=1)]
        public string licID;
        [MessageBodyMember(Namespace=LicenceService17SoapClient.ServiceNamespace, Order=2)]
        public string wksID;
    }
    
    /// <summary>Empty: no result of this operation is used.</summary>
    [MessageContract(WrapperName="unSubscribeWorkStationResponse", WrapperNamespace=LicenceService17SoapClient.ServiceNamespace, IsWrapped=true)]
    public class unSubscribeWorkStationResponse {
    }
    
    /// <summary>Data classes named by the contract; none of their members is used, so none is declared.</summary>
    [DataContract(Namespace=LicenceService17SoapClient.ServiceNamespace)]
    public class WorkStation {
    }
    
    /// <summary>
    /// With no DataMember, DataContractSerializer reads none of the child elements sent for this
    /// type, so the object arrives with no data. To read a value, declare a member with DataMember
    /// and the matching element name.
    /// </summary>
    [DataContract(Namespace=LicenceService17SoapClient.ServiceNamespace)]
    public class LicenceInfo {
    }
    
    /// <summary>
    /// Like LicenceInfo, this is an empty data contract, so the array from getLicenceIDs only shows
    /// how many entries came back.
    /// </summary>
    [DataContract(Namespace=LicenceService17SoapClient.ServiceNamespace)]
    public class LicenceInfoShort {
    }
}

#pragma warning restore 1591
