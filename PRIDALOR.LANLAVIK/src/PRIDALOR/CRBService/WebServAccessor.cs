/*
 * Wraps three SOAP clients (a licence service, a product service and a PRD service) and a JSON
 * REST context-data service behind one disposable object. Remote failures come back as a null,
 * false or empty result plus an error text instead of an exception. The SOAP clients are created
 * in the constructor and shared by all methods; once Dispose has closed or aborted them and set
 * them to null, each SOAP method returns its default result. GetLui returns a LUI and signature
 * that LoginWithLui can present to the product service, and Logout contacts that service only
 * after GetProdServiceVersion and LoginWithLui have both succeeded. The REST side authenticates on
 * its own: HttpGet_authWithLui posts a LUI and signature and returns a session token, which every
 * other HttpGet_ method appends as the sessiontoken query parameter on a fresh WebClient.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ServiceModel;

using System.Windows;
using DrareBex;

// Webservice services
using DrareBex.PRIDALOR.CRBLizServer;
using DrareBex.PRIDALOR.CRBProdServer;
using DrareBex.PRIDALOR.PRDWebServer;
using PRIDALOR;
using PRIDALOR.LANLAVIK;
using System.Net;

// for Http Post/GET:
using System.Web;
using System.Web.Script.Serialization;

// for LicenceService
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;

namespace PRIDALOR.CRBService
{
    /// <summary>
    /// Access to CRB webservices.
    /// call: GetProdServiceVersion
    ///       LoginWithLui
    ///       Dispose
    /// </summary>
    public class WebServAccessor : IDisposable
    {
        /// <summary>
        /// Caption prefixes for the message boxes raised by the licence and product service
        /// methods. Each method appends its own operation name, so a failure in GetLui shows under
        /// the caption "PRIDALOR CRBLicService GetLUI". The PRD and NPK download methods use
        /// neither prefix.
        /// </summary>
        private static readonly string SExMsgTitelPrefixLicSvc  = "PRIDALOR CRBLicService ";
        private static readonly string SExMsgTitelPrefixProdSvc = "PRIDALOR CRBProdService ";

        /// <summary>
        /// Base address of the context-data REST service, ending in "/", that every HttpGet_ method
        /// puts in front of its route. Read once from the appSettings key "KontextdatenBaseUrl" of
        /// the application configuration; missing or empty, the published service is used.
        /// </summary>
        private static readonly string SKontextdatenBaseUrl =
            string.IsNullOrEmpty(System.Configuration.ConfigurationManager.AppSettings["KontextdatenBaseUrl"])
                ? "https://contextdata.crb.ch/ctxdata/rest/1.0/published/"
                : System.Configuration.ConfigurationManager.AppSettings["KontextdatenBaseUrl"];

        /// <summary>
        /// Pairs an arbitrary payload with a string key so the payloads can be ordered by key
        /// through ArraySorter. GetNPKChapters and GetNPKChaptersForYear wrap each chapter with its
        /// number here, sort the wrappers, then unwrap d_aData in the new order.
        /// </summary>
        public class ValueKeyPair : IComparable
        {
            /// <summary>
            /// Payload carried through the sort untouched; callers cast it back to its real type,
            /// as the chapter methods do with NPKChapterShort.
            /// </summary>
            public object d_aData;
            /// <summary>
            /// Sort key. The initial "" is always overwritten by the constructor, so a null key
            /// passed in stays null, and CompareTo then throws NullReferenceException whenever that
            /// instance is the left operand.
            /// </summary>
            public string d_sKey = "";

            /// <summary>
            /// Stores both arguments as given, without checking them.
            /// </summary>
            public ValueKeyPair(string sKey, object aData)
            {
                d_sKey  = sKey;
                d_aData = aData;
            }

            /// <summary>
            /// Orders by key with string.CompareTo, which compares culture-sensitively and
            /// character by character, not numerically: "102" sorts before "21" because '1'
            /// precedes '2'. Equal keys give 0. A null argument yields -1, so null counts as
            /// greater and sorts last. An argument of any other type makes the cast throw
            /// InvalidCastException.
            /// </summary>
            public int CompareTo(object obj)
            {
                ValueKeyPair vkPair = (ValueKeyPair) obj;

                if(vkPair != null)
                    return d_sKey == vkPair.d_sKey ? 0 : d_sKey.CompareTo(vkPair.d_sKey);

                return -1;
            }
        }

        /// ************************************************************************
        public static class ArraySorter<T> where T : IComparable
        /// ************************************************************************
        {
            /// <summary>
            /// Adapts any IComparable T to IComparer&lt;T&gt; by delegating to the element's own
            /// CompareTo, so the sort order is whatever that type defines. Value types such as int
            /// are boxed for each comparison.
            /// </summary>
            private class AscComparer : IComparer<T>
            {
                public int Compare(T object1, T object2)
                {
                    // The left element must be non-null because CompareTo is called on it; for
                    // ValueKeyPair a null right element compares as greater.
                    return (((IComparable) object1)).CompareTo(object2);
                }
            }

            /// <summary>
            /// One stateless comparer per closed generic type, since static fields of a generic
            /// class exist separately for ArraySorter&lt;int&gt; and
            /// ArraySorter&lt;ValueKeyPair&gt;.
            /// </summary>
            private static AscComparer s_Comparer = new AscComparer();

            /// <summary>
            /// Sort the values in an array in ascending order.
            /// </summary>
            /// <param name="array">Array to sort.</param>
            public static void SortAscending(T[] array)
            {
                // Array.Sort is unstable, so elements that compare equal, such as two chapters
                // with the same number, may end up in either order. A null array throws
                // ArgumentNullException; both callers here call this inside a try, where their
                // general handler catches it.
                Array.Sort<T>(array, s_Comparer);
            }
        }

        /// <summary>
        /// Set once the clients have been closed and released; it makes a second Dispose call do
        /// nothing.
        /// </summary>
        private bool    d_disposed;

        /// <summary>
        /// Licence and product service clients, created in the constructor and set to null by
        /// ReleaseAll. Every SOAP method first checks its client for null and, when the client is
        /// gone, returns its default result with sErr left empty.
        /// </summary>
        private LicenceService17SoapClient       d_licSvc;
        private PartnerService17SoapClient       d_prodSvc;

        // PRD Service
        private PrdWebserviceClient              d_prdSvc;

        /// <summary>
        /// Outcomes of the last GetProdServiceVersion and LoginWithLui calls. Each of these methods
        /// resets its own flag to false on entry, and Logout contacts the service only while both
        /// flags are true.
        /// </summary>
        private bool    d_successProdSvcVersion;
        private bool    d_successProdSvcLogin;

        /// *********************************************************************
        public WebServAccessor()
        /// *********************************************************************
	    {
            // The parameterless WCF client constructors take their endpoint and binding from the
            // application configuration. All three clients are created here, whether or not the
            // caller later uses them.
            d_licSvc  = new LicenceService17SoapClient();
            d_prodSvc = new PartnerService17SoapClient();
            d_prdSvc  = new PrdWebserviceClient();
            d_disposed = false;
        }

        /// *********************************************************************
        ~WebServAccessor()
        /// *********************************************************************
        {
            // Runs only if Dispose was never called, because Dispose suppresses finalization; it
            // takes the same close-and-release path.
            Dispose(false);			
        }

        /// *********************************************************************
        protected virtual void Dispose(bool disposing)
        /// *********************************************************************
        {
            // Makes Dispose idempotent: after the first pass the clients are null and d_disposed
            // is true. The disposing argument is never read, so the explicit and the finalizer
            // paths both close the clients.
            if(!d_disposed)
            {
                // Closing has to come before releasing, because ReleaseAll drops the only
                // references; after that the channels could no longer be closed or aborted.
                CloseAll();

                ReleaseAll();
            }
            d_disposed = true;
        }

        /// *********************************************************************
        public void Dispose()
        /// *********************************************************************
		{
            // Once the clients are closed the finalizer has nothing left to do, so it is
            // suppressed.
            Dispose(true);
      	    GC.SuppressFinalize(this);		
		}       

        /// *********************************************************************
        private void CloseAll()
        /// *********************************************************************
        {
            // Each client is closed on its own through CloseOrAbort, which handles close failures
            // itself, so trouble with the product client does not leave the licence or PRD client
            // open.
            if(d_prodSvc != null)
            {
                CloseOrAbort(d_prodSvc);
            }
            if(d_licSvc != null)
            {
                CloseOrAbort(d_licSvc);
            }
            if(d_prdSvc != null)
            {
                CloseOrAbort(d_prdSvc);
            }
        }

        /// *********************************************************************
        internal static void CloseOrAbort(ICommunicationObject client)
        /// *********************************************************************
        {
            // A faulted client cannot be closed, and Close can fail on a broken channel; Abort
            // releases the client without throwing, so the remaining clients are still closed.
            try
            {
                if(client.State == CommunicationState.Faulted)
                    client.Abort();
                else
                    client.Close();
            }
            catch(Exception)
            {
                client.Abort();
            }
        }

        /// *********************************************************************
        private void ReleaseAll()
        /// *********************************************************************
        {
            // With the references gone, every later service call sees a null client and returns
            // its empty default instead of using a closed channel.
            d_prodSvc   = null;
            d_licSvc    = null;
            d_prdSvc    = null;
        }


        /// ************************************************** LICENCE SERVICE >>

        /// *********************************************************************
        /// *********************************************************************
        public WorkStation[] GetUsedWorkstations(string custID, string licID, out string sErr)
        /// *********************************************************************
        /// *********************************************************************
        {
            // Null comes back both on failure and after disposal; only on failure is sErr
            // non-empty.
            WorkStation[] aWorkStations = null;
            string        sMsgTitel     = SExMsgTitelPrefixLicSvc + "GetUsedWorkstations";

            sErr = "";

            if(d_licSvc != null)
            {
                try
                {
                    aWorkStations = d_licSvc.getSubscribedWorkStations(custID, licID);
                    // A null answer without a fault counts as an error, and the message carries
                    // both IDs; customer "4711" and licence "L1" give "... gefunden für 4711, L1".
                    // An empty array is returned as success with sErr empty.
                    if(aWorkStations == null)
                        sErr = string.Format("Fehler: Keine angemeldeten Workstations gefunden für {0}, {1}", custID, licID);
                }
                catch(FaultException ex)
                {
                    // FaultException derives from CommunicationException, so this handler has to
                    // come before the CommunicationException one. Each handler shows the message
                    // in a box captioned with the licence prefix and copies it to sErr.
                    MessageBox.Show(ex.Message, sMsgTitel);
                    sErr = ex.Message;
                }
                catch(CommunicationException ex)
                {
                    MessageBox.Show(ex.Message, sMsgTitel);
                    sErr = ex.Message;
                }
                catch(Exception ex)
                {
                    // Unexpected errors also put the stack trace into the box, but sErr still
                    // receives only the message.
                    string s = string.Format("{0}\n\n{1}", ex.Message, ex.StackTrace);
                    MessageBox.Show(s, sMsgTitel);
                    sErr = ex.Message;
                }
            }
            return aWorkStations;
        }

        /// *********************************************************************
        /// *********************************************************************
        public bool UnsubscribeWorkstation(string custID, string licID,
                                           string sWksID, out string sErr)
        /// *********************************************************************
        /// *********************************************************************
        {
            // Becomes true only if unSubscribeWorkStation returns without throwing, because the
            // service gives back no value to check.
            bool   bSuccess  = false;
            string sMsgTitel = SExMsgTitelPrefixLicSvc + "UnsubscribeWorkstation";

            sErr = "";

            if(d_licSvc != null)
            {
                try
                {
                    d_licSvc.unSubscribeWorkStation(custID, licID, sWksID);
                    bSuccess = true;
                }
                catch(FaultException ex)
                {
                    MessageBox.Show(ex.Message, sMsgTitel);
                    sErr = ex.Message;                    
                }
                catch(CommunicationException ex)
                {
                    MessageBox.Show(ex.Message, sMsgTitel);
                    sErr = ex.Message;                    
                }
                catch(Exception ex)
                {
                    // The message box blocks the calling thread until the user closes it, and only
                    // then does the method return false.
                    string s = string.Format("{0}\n\n{1}", ex.Message, ex.StackTrace);
                    MessageBox.Show(s , sMsgTitel);
                    sErr = ex.Message;
                }
            }
            return bSuccess;
        }

        /// *********************************************************************
        /// *********************************************************************
        public bool GetLui(string custID,       string licID,        string sWksID,
                           bool   silentMode,   out string sLui,     out string sSig,
                           out string sLicWarnMaxWks,                out string sErr,
                           out int iCRBResultCode)
        /// *********************************************************************
        /// *********************************************************************
        {
            bool   bSuccess  = false;
            string sMsgTitel = SExMsgTitelPrefixLicSvc + "GetLUI";

            // All outputs start defined (null LUI and signature, empty texts, code 0), so every
            // path, including a disposed client, leaves them set.
            sLui          = null;
            sSig          = null;
            sLicWarnMaxWks = "";
            sErr = "";
            // all other returncodes are non successful
            iCRBResultCode = 0;

            if(d_licSvc != null)
            {
                try
                {
                    String lui, sig;
                    // The service code is copied to iCRBResultCode before the switch, so callers
                    // see the raw code even for values the switch does not list.
                    int crbResultCode = d_licSvc.getLicenceUnlockInfo(custID, licID, sWksID, out lui, out sig);
                    iCRBResultCode = crbResultCode;
                    switch(crbResultCode)
                    {
                    case 0:         // ok
                        bSuccess = true;
                        sLui = lui;
                        sSig = sig;
                        break;

                    // Code 1 still hands back a usable LUI and signature but returns false. A
                    // caller that wants to go on despite the warning must test iCRBResultCode == 1
                    // or a non-empty sLicWarnMaxWks, not the return value.
                    case 1:
                        bSuccess = false;  // Warning:  
                        sLui = lui;
                        sSig = sig;
                        sLicWarnMaxWks = "Anzahl erlaubte Arbeitsstationen überschritten!";
                        sErr           = "Anzahl erlaubte Arbeitsstationen überschritten!";
                        break;

                    // Code 100 returns no LUI. A code not listed here falls through the switch:
                    // false is returned, sErr stays empty, and the code sits in iCRBResultCode.
                    case 100:       // invalid CustID or LicID
                        bSuccess = false;
                        sErr = "Kunden- oder Lizenznummer ungültig!";
                        break;
                    }
                }
                catch(FaultException ex)
                {
                    // silentMode suppresses only the message boxes. sErr and the result code are
                    // set the same way in both modes.
                    if(!silentMode)
                        MessageBox.Show(ex.Message, sMsgTitel);
                    sErr = ex.Message;
                }
                catch(CommunicationException ex)
                {
                    if(!silentMode)
                        MessageBox.Show(ex.Message, sMsgTitel);
                    sErr = ex.Message;
                    // Only a communication failure maps to 200. A fault or any other exception
                    // leaves iCRBResultCode at 0, the same as the success code, so only the return
                    // value separates these cases from success.
                    iCRBResultCode = 200;   // no connection
                }
                catch(Exception ex)
                {
                    string s = string.Format("{0}\n\n{1}", ex.Message, ex.StackTrace);
                    if(!silentMode)
                        MessageBox.Show(s, sMsgTitel);
                    sErr = ex.Message;
                }
            }
            return bSuccess;
        }

        /// *********************************************************************
        /// *********************************************************************
        public LicenceInfo GetLicInfo(string custID, string licID, out string sErr)
        /// *********************************************************************
        /// *********************************************************************
        {
            // Null is returned after disposal or on failure, and a null answer from the service is
            // reported as "Unbekannter Fehler." in sErr.
            LicenceInfo   licInfo    = null;
            string        sMsgTitel  = SExMsgTitelPrefixLicSvc + "GetLicenceInfo";

            sErr = "";

            if(d_licSvc != null)
            {
                try
                {
                    licInfo = d_licSvc.getLicenceInfo(custID, licID);
                    if(licInfo == null)
                        sErr = "Unbekannter Fehler.";
                }
                catch(FaultException ex)
                {
                    MessageBox.Show(ex.Message, sMsgTitel);
                    sErr = ex.Message;                    
                }
                catch(CommunicationException ex)
                {
                    MessageBox.Show(ex.Message, sMsgTitel);
                    sErr = ex.Message;                    
                }
                catch(Exception ex)
                {
                    string s = string.Format("{0}\n\n{1}", ex.Message, ex.StackTrace);
                    MessageBox.Show(s , sMsgTitel);
                    sErr = ex.Message;
                }
            }
            return licInfo;
        }

        /// *********************************************************************
        /// *********************************************************************
        public LicenceInfoShort[] GetLicIDs(string custID, string licID, out string sErr)
        /// *********************************************************************
        /// *********************************************************************
        {
            // Works like GetLicInfo: a null answer gives "Unbekannter Fehler."; otherwise the
            // array is returned as received, even when it is empty.
            LicenceInfoShort[] licInfos  = null;
            string             sMsgTitel = SExMsgTitelPrefixLicSvc + "GetLicenseIDs";

            sErr = "";

            if(d_licSvc != null)
            {
                try
                {
                    licInfos = d_licSvc.getLicenceIDs(custID, licID);
                    if(licInfos == null)
                        sErr = "Unbekannter Fehler.";
                }
                catch(FaultException ex)
                {
                    MessageBox.Show(ex.Message, sMsgTitel);
                    sErr = ex.Message;                    
                }
                catch(CommunicationException ex)
                {
                    MessageBox.Show(ex.Message, sMsgTitel);
                    sErr = ex.Message;                    
                }
                catch(Exception ex)
                {
                    string s = string.Format("{0}\n\n{1}", ex.Message, ex.StackTrace);
                    MessageBox.Show(s , sMsgTitel);
                    sErr = ex.Message;
                }
            }
            return licInfos;
        }


        /// ************************************************** PRODUCT SERVICE >>

        /// *********************************************************************
        /// *********************************************************************

        /// PRD webservice: get PRD match positions.
        public npkPosition[] prd_getPRDRelatedNPKPositionsForChapter(string license, string customer,
                                            string chapter, int version, out string sErr)
        /// *********************************************************************
        /// *********************************************************************
        {
            // Every PRD error text starts with this notice and a blank line, so sErr can be shown
            // to the user directly. Unlike the licence methods, these boxes carry no caption
            // except in the unexpected-error case.
            string sMsgErrPrefix = "PRD-Webservice ist aktuell nicht verfügbar. Es werden keine PRD angezeigt.\n\n";

            sErr = "";

            npkPosition[] positions = null;

            if (d_prdSvc != null)
            {
                try
                {
                    // The language is fixed to "de" here, whereas prd_getPRDDetail passes on the
                    // language its caller chooses.
                    positions = d_prdSvc.getPRDRelatedNPKPositionsForChapter(license, customer, chapter, version, "de");
                }
                catch (FaultException ex)
                {
                    MessageBox.Show(sMsgErrPrefix + ex.Message);
                    sErr = sMsgErrPrefix + ex.Message;
                }
                catch (CommunicationException ex)
                {
                    MessageBox.Show(sMsgErrPrefix + ex.Message);
                    sErr = sMsgErrPrefix + ex.Message;
                }
                catch (Exception ex)
                {
                    // For unexpected errors the stack trace becomes the box text and the prefixed
                    // message becomes its caption.
                    MessageBox.Show(ex.StackTrace, sMsgErrPrefix + ex.Message);
                    sErr = sMsgErrPrefix + ex.Message;
                }
            }
            
            // Null when the client is disposed or the call fails; sErr is empty only in the
            // disposed case and on success.
            return positions;
        }

        /// PRD webservice: get PRD for NPK position
        /// *********************************************************************
        /// *********************************************************************
        public prd[] prd_getPRDForNPKPos(string license, string customer, string npkpos,
                                  string chapter, int version, out string sErr)
        /// *********************************************************************
        /// *********************************************************************
        {
            string sMsgErrPrefix = "PRD-Webservice ist aktuell nicht verfügbar. Es werden keine PRD angezeigt.\n\n";

            sErr = "";

            prd[] prds = null;

            if (d_prdSvc != null)
            {
                try
                {
                    // Also fixed to German, with the position and chapter strings passed through
                    // unchanged.
                    prds = d_prdSvc.getPRDForNPKPos(license, customer, npkpos, chapter, version, "de");
                }
                catch (FaultException ex)
                {
                    MessageBox.Show(sMsgErrPrefix + ex.Message);
                    sErr = sMsgErrPrefix + ex.Message;
                }
                catch (CommunicationException ex)
                {
                    MessageBox.Show(sMsgErrPrefix + ex.Message);
                    sErr = sMsgErrPrefix + ex.Message;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.StackTrace, sMsgErrPrefix + ex.Message);
                    sErr = sMsgErrPrefix + ex.Message;
                }
            }
            return prds;
        }

        /// PRD webservice: get download
        /// *********************************************************************
        /// *********************************************************************
        public download prd_getDownload(string license, string customer, int id, out string sErr)
        /// *********************************************************************
        /// *********************************************************************
        {
            string sMsgErrPrefix = "PRD-Webservice ist aktuell nicht verfügbar. Es werden keine PRD angezeigt.\n\n";

            sErr = "";

            download prdDownload = null;

            if (d_prdSvc != null)
            {
                try
                {
                    // Only the licence, the customer and the numeric id are sent; this call takes
                    // no chapter, version or language.
                    prdDownload = d_prdSvc.getDownload(license, customer, id);
                }
                catch (FaultException ex)
                {
                    MessageBox.Show(sMsgErrPrefix + ex.Message);
                    sErr = sMsgErrPrefix + ex.Message;
                }
                catch (CommunicationException ex)
                {
                    MessageBox.Show(sMsgErrPrefix + ex.Message);
                    sErr = sMsgErrPrefix + ex.Message;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.StackTrace, sMsgErrPrefix + ex.Message);
                    sErr = sMsgErrPrefix + ex.Message;
                }
            }
            return prdDownload;
        }

        /// PRD webservice: get PRD detail
        /// *********************************************************************
        /// *********************************************************************
        public prdDetail prd_getPRDDetail(string license, string customer, string prdId, 
                                                string chapter, int version, string language, out string sErr)
        /// *********************************************************************
        /// *********************************************************************
        {
            string sMsgErrPrefix = "PRD-Webservice ist aktuell nicht verfügbar. Es werden keine PRD angezeigt.\n\n";

            sErr = "";

            prdDetail prd = null;

            if (d_prdSvc != null)
            {
                try
                {
                    // The only PRD call here whose language comes from the caller.
                    prd = d_prdSvc.getPRDDetail(license, customer, prdId, chapter, version, language);
                }
                catch (FaultException ex)
                {
                    MessageBox.Show(sMsgErrPrefix + ex.Message);
                    sErr = sMsgErrPrefix + ex.Message;
                }
                catch (CommunicationException ex)
                {
                    MessageBox.Show(sMsgErrPrefix + ex.Message);
                    sErr = sMsgErrPrefix + ex.Message;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.StackTrace, sMsgErrPrefix + ex.Message);
                    sErr = sMsgErrPrefix + ex.Message;
                }
            }
            return prd;
        }




        /// <summary>
        /// Common envelope of every JSON answer from the context-data service; subclasses add a
        /// typed payload field. The HttpGet_ methods accept a payload only when retcode is 0, and
        /// none of them reads error, so a non-zero code reaches callers only as a null or ""
        /// result. JavaScriptSerializer fills public fields by name, so the names have to match the
        /// JSON keys.
        /// </summary>
        public class ResultJSON {
            public Int32 retcode;
            public string error;
        }

        /// *********************************************************************
        /// *********************************************************************
        /// * CRB HTTP Web Access
        /// *********************************************************************
        /// *********************************************************************

        public bool HttpGet_revision_file(string sessionID, string fileUUID, string fileName)
        {
            // Starts true and turns false only on a WebException (an HTTP error status, a network
            // failure, a bad address) or an ArgumentNullException, for example when fileName is
            // null.
            bool retValue = true;
            string url = "";

            var client = new System.Net.WebClient();
            client.Encoding = UTF8Encoding.UTF8;
            // Accepts any media type because the body is a binary file, not JSON. The two-argument
            // file downloads instead send the JSON Accept header from PrepareHttpClient.
            client.Headers[HttpRequestHeader.Accept] = "*/*";

            // * Build URL get query
            url = SKontextdatenBaseUrl + string.Format("revision/file/fileUUIDs/{0}", fileUUID);
            // The token is added as a query parameter after the route, giving base +
            // "revision/file/fileUUIDs/abc?sessiontoken=xyz". Neither value is escaped here, so
            // both must already be fit to put into a URL.
            url = url + string.Format("?sessiontoken={0}", sessionID);

            try
            {
                //enable TLS1-2
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                // Try to receive image/pdf
                client.DownloadFile(url, fileName);
            }
            catch (WebException)
            {
                retValue = false;
            }
            catch (ArgumentNullException)
            {
                retValue = false;
            }

            return retValue;
        }

        /// <summary>
        /// Configures a fresh WebClient for JSON. UTF-8 is used to decode DownloadString results
        /// and to encode UploadString bodies. The Accept and Content-Type headers are set to
        /// application/json; Content-Type tells the server that the POST body of
        /// HttpGet_authWithLui is JSON.
        /// </summary>
        private void PrepareHttpClient(ref System.Net.WebClient client)
        {
            client.Encoding = UTF8Encoding.UTF8;
            client.Headers[HttpRequestHeader.Accept] = "application/json";
            client.Headers[HttpRequestHeader.ContentType] = "application/json";
        }

        /// *********************************************************************
        /// *********************************************************************
        /// * RESTfull HTTP GET
        /// *********************************************************************

        //New cdKSP Add (KSP Comparison 5.0) (start) **********************
        public NPKPositionsEcoDataJSON HttpGet_eco_contextDataPositionsForChapter(string sessionID, Int32 chapter, string language, Int32 version, Int32 revision)
        {
            string url = "";

            Object oResult = new Object();

            var client = new System.Net.WebClient();
            // Each call builds its own WebClient, so requests share no state apart from the
            // process-wide security protocol setting.
            PrepareHttpClient(ref client);

            url = SKontextdatenBaseUrl + "eco/";
            // Route segments are filled in by position: chapter 241, language "de", version 2020
            // and revision 3 give
            // ".../eco/contextDataPositionsForChapter/chapters/241/languages/de/versions/2020/revisions/3?sessiontoken=...".
            // This route has no position segments.
            url = url + string.Format("contextDataPositionsForChapter/chapters/{0}/languages/{1}/versions/{2}/revisions/{3}?sessiontoken={4}",
                                      chapter, language, version, revision, sessionID);
            try
            {
                // ServicePointManager.SecurityProtocol is process-wide, so this assignment,
                // repeated before every request in this class, also applies to every later
                // connection the process opens; it allows TLS 1.0, 1.1 and 1.2.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                // DownloadString returns the body decoded as UTF-8. An HTTP error status throws
                // WebException, which leads to the null return below.
                oResult = client.DownloadString(url);
                var javaScriptSerializer = new JavaScriptSerializer();
                var javaScriptResult = javaScriptSerializer.Deserialize<NPKPositionsEcoDataResultJSON>(oResult.ToString());
                // Null is returned for a non-zero retcode, a missing payload or a WebException.
                // Other exceptions, such as those from deserializing a malformed body, are not
                // caught and reach the caller.
                if (javaScriptResult.retcode == 0 && javaScriptResult.payload != null)
                    return javaScriptResult.payload;
            }
            catch (WebException)
            {
            }
            return null;
        }
        //New cdKSP Add (KSP Comparison 5.0) (end) ************************

        //New cdKSP Add (KSP Comparison 5.0) (start) **********************
        public NPKEcoDataRatingJSON HttpGet_eco_ecoDataRatingForPosition(string sessionID, Int32 chapter, string language,
                                                                               Int32 version, Int32 revision, 
                                                                               Int32? npkHPosition, Int32? npkUPosition, Int32? npkVariable)
        {
            string url = "";

            Object oResult = new Object();

            var client = new System.Net.WebClient();
            PrepareHttpClient(ref client);
            
            url = SKontextdatenBaseUrl + "eco/";
            url = url + string.Format("ecoDataRatingForPosition/chapters/{0}/languages/{1}/versions/{2}/revisions/{3}",
                                      chapter, language, version, revision);
            // Optional position segments are appended in the fixed order H, U, variable, and any
            // that are null are skipped. With npkHPosition 100, npkUPosition null and npkVariable
            // 5 the path ends in "/revisions/3/npkHPositions/100/npkVariables/5", followed by the
            // query string.
            if (npkHPosition != null)
                url = url + string.Format("/npkHPositions/{0}", npkHPosition);
            if (npkUPosition != null)
                url = url + string.Format("/npkUPositions/{0}", npkUPosition);
            if (npkVariable != null)
                url = url + string.Format("/npkVariables/{0}", npkVariable);
            url = url + string.Format("?sessiontoken={0}", sessionID);
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                oResult = client.DownloadString(url);
                var javaScriptSerializer = new JavaScriptSerializer();
                // Workaround for JsonDeserialize ("e_SOLL" => "ee_SOLL")
                var resultString = oResult.ToString();
                // String.Replace matches ordinally and case-sensitively, so keys starting with
                // "E_SOLL_" stay as they are and fill the E_SOLL_ fields, while keys starting with
                // "e_SOLL_" become "ee_SOLL_..." and land in the ee_SOLL_ fields; "e_SOLL_Biozide"
                // becomes "ee_SOLL_Biozide". The rename runs over the whole body, so values are
                // changed too.
                resultString = resultString.Replace("e_SOLL", "ee_SOLL");
                // END Workaround for JsonDeserialize
                var javaScriptResult = javaScriptSerializer.Deserialize<NPKEcoDataRatingResultJSON>(resultString);
                if (javaScriptResult.retcode == 0 && javaScriptResult.payload != null)
                    return javaScriptResult.payload;
            }
            catch (WebException)
            {
            }
            return null;
        }
        //New cdKSP Add (KSP Comparison 5.0) (end) ************************

        //New cdKSP Add (KSP Comparison 5.0) (start) **********************
        public NPKEcoDataComparisonsJSON HttpGet_eco_ecoDataComparisonForPosition(string sessionID, Int32 chapter, string language,
                                                                                         Int32 version, Int32 revision, 
                                                                                         Int32? npkHPosition, Int32? npkUPosition, Int32? npkVariable)
        {
            string url = "";

            Object oResult = new Object();

            var client = new System.Net.WebClient();
            PrepareHttpClient(ref client);
            
            url = SKontextdatenBaseUrl + "eco/";
            // Same route scheme as the rating call, under ecoDataComparisonForPosition. The answer
            // holds an array of comparisons, each tagged with its own position numbers.
            url = url + string.Format("ecoDataComparisonForPosition/chapters/{0}/languages/{1}/versions/{2}/revisions/{3}",
                                      chapter, language, version, revision);
            if (npkHPosition != null)
                url = url + string.Format("/npkHPositions/{0}", npkHPosition);
            if (npkUPosition != null)
                url = url + string.Format("/npkUPositions/{0}", npkUPosition);
            if (npkVariable != null)
                url = url + string.Format("/npkVariables/{0}", npkVariable);
            url = url + string.Format("?sessiontoken={0}", sessionID);
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                oResult = client.DownloadString(url);
                var javaScriptSerializer = new JavaScriptSerializer();
                // No rename is applied here; the comparison type carries only position numbers,
                // material and IST_ fields.
                var javaScriptResult = javaScriptSerializer.Deserialize<NPKEcoDataComparisonsResultJSON>(oResult.ToString());
                if (javaScriptResult.retcode == 0 && javaScriptResult.payload != null)
                    return javaScriptResult.payload;
            }
            catch (WebException)
            {
            }
            return null;
        }
        //New cdKSP Add (KSP Comparison 5.0) (end) ************************

        //New cdKSP Add (KSP Comparison 5.0) (start) **********************
        public NPKPositionFilesJSON HttpGet_eco_contextFileMetadataForPosition(string sessionID, Int32 chapter, string language,
                                                                                     Int32 version, Int32 revision, 
                                                                                     Int32? npkHPosition, Int32? npkUPosition, Int32? npkVariable)
        {
            string url = "";

            Object oResult = new Object();

            var client = new System.Net.WebClient();
            PrepareHttpClient(ref client);

            url = SKontextdatenBaseUrl + "eco/";
            // The answer lists file metadata (MIME type, name, UUID). The UUID is what
            // HttpGet_eco_file puts into its file route to fetch the content.
            url = url + string.Format("contextFileMetadataForPosition/chapters/{0}/languages/{1}/versions/{2}/revisions/{3}",
                                       chapter, language, version, revision);
            if (npkHPosition != null)
                url = url + string.Format("/npkHPositions/{0}", npkHPosition);
            if (npkUPosition != null)
                url = url + string.Format("/npkUPositions/{0}", npkUPosition);
            if (npkVariable != null)
                url = url + string.Format("/npkVariables/{0}", npkVariable);
            url = url + string.Format("?sessiontoken={0}", sessionID);
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                oResult = client.DownloadString(url);
                var javaScriptSerializer = new JavaScriptSerializer();
                var javaScriptResult = javaScriptSerializer.Deserialize<NPKPositionFilesResultJSON>(oResult.ToString());
                if (javaScriptResult.retcode == 0 && javaScriptResult.payload != null)
                    return javaScriptResult.payload;
            }
            catch (WebException)
            {
            }
            return null;
        }
        //New cdKSP Add (KSP Comparison 5.0) (end) ************************

        public void HttpGet_eco_file(string sessionID, PRIDALOR.LANLAVIK.KontextdatenInformationsdatei kontextinformationsdatei)
        {
            // Returns nothing and swallows WebException, so the caller gets no result to check. A
            // null kontextinformationsdatei throws NullReferenceException while the URL is being
            // built, outside the try.
            string url = "";

            var client = new System.Net.WebClient();
            // Unlike the three-argument HttpGet_revision_file, this download sends the JSON Accept
            // header set by PrepareHttpClient, even though the body is a file.
            PrepareHttpClient(ref client);

            url = SKontextdatenBaseUrl + "eco/";
            url = url + string.Format("file/fileUUIDs/{0}", kontextinformationsdatei.FileUUID);
            url = url + string.Format("?sessiontoken={0}", sessionID);
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                string file = kontextinformationsdatei.FileName;
                // DownloadFile writes to FileName, resolved against the current directory when it
                // is not absolute.
                client.DownloadFile(url, file);
            }
            catch (WebException)
            {
            }

        }

        //New cdKSP Add (KSP Comparison 5.0) (start) **********************
        public NPKPositionLinksJSON HttpGet_eco_contextDataLinksForPosition(string sessionID, Int32 chapter, string language,
                                                                                  Int32 version, Int32 revision, 
                                                                                  Int32? npkHPosition, Int32? npkUPosition, Int32? npkVariable)
        {
            string url = "";

            Object oResult = new Object();

            var client = new System.Net.WebClient();
            PrepareHttpClient(ref client);

            url = SKontextdatenBaseUrl + "eco/";
            // Each returned link entry carries a description and a link string.
            url = url + string.Format("contextDataLinksForPosition/chapters/{0}/languages/{1}/versions/{2}/revisions/{3}",
                                       chapter, language, version, revision);
            if (npkHPosition != null)
                url = url + string.Format("/npkHPositions/{0}", npkHPosition);
            if (npkUPosition != null)
                url = url + string.Format("/npkUPositions/{0}", npkUPosition);
            if (npkVariable != null)
                url = url + string.Format("/npkVariables/{0}", npkVariable);
            url = url + string.Format("?sessiontoken={0}", sessionID);
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                oResult = client.DownloadString(url);
                var javaScriptSerializer = new JavaScriptSerializer();
                var javaScriptResult = javaScriptSerializer.Deserialize<NPKPositionLinksResultJSON>(oResult.ToString());
                if (javaScriptResult.retcode == 0 && javaScriptResult.payload != null)
                    return javaScriptResult.payload;
            }
            catch (WebException)
            {
            }
            return null;
        }
        //New cdKSP Add (KSP Comparison 5.0) (end) ************************

        //Revision Add (revision) (start) ********************************
        public NPKRevisionDetailsJSON HttpGet_revision_revisionDetailsForPosition(string sessionID, Int32 chapter, string language,
                                                                                         Int32 version, Int32 revision, 
                                                                                         Int32? npkHPosition, Int32? npkUPosition, Int32? npkVariable)
        {
            string url = "";

            Object oResult = new Object();

            var client = new System.Net.WebClient();
            PrepareHttpClient(ref client);

            // Revision routes mirror the eco ones under "revision/". This one decodes a single
            // details object with long description and replacement text, not an array.
            url = SKontextdatenBaseUrl + "revision/";
            url = url + string.Format("revisionDetailsForPosition/chapters/{0}/languages/{1}/versions/{2}/revisions/{3}",
                                       chapter, language, version, revision);
            if (npkHPosition != null)
                url = url + string.Format("/npkHPositions/{0}", npkHPosition);
            if (npkUPosition != null)
                url = url + string.Format("/npkUPositions/{0}", npkUPosition);
            if (npkVariable != null)
                url = url + string.Format("/npkVariables/{0}", npkVariable);
            url = url + string.Format("?sessiontoken={0}", sessionID);
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                oResult = client.DownloadString(url);
                var javaScriptSerializer = new JavaScriptSerializer();
                var javaScriptResult = javaScriptSerializer.Deserialize<NPKRevisionDetailsResultJSON>(oResult.ToString());
                if (javaScriptResult.retcode == 0 && javaScriptResult.payload != null)
                    return javaScriptResult.payload;
            }
            catch (WebException)
            {
            }
            return null;
        }
        //Revision Add (revision) (end) ************************

        //Revision Add (revision) (start) ********************************
        public NPKPositionFilesJSON HttpGet_revision_contextFileMetadataForPosition(string sessionID, Int32 chapter, string language,
                                                                                           Int32 version, Int32 revision, 
                                                                                           Int32? npkHPosition, Int32? npkUPosition, Int32? npkVariable)
        {
            string url = "";

            Object oResult = new Object();

            var client = new System.Net.WebClient();
            PrepareHttpClient(ref client);

            // Differs from HttpGet_eco_contextFileMetadataForPosition only in the "revision/"
            // prefix; both decode into NPKPositionFilesJSON.
            url = SKontextdatenBaseUrl + "revision/";
            url = url + string.Format("contextFileMetadataForPosition/chapters/{0}/languages/{1}/versions/{2}/revisions/{3}",
                                       chapter, language, version, revision);
            if (npkHPosition != null)
                url = url + string.Format("/npkHPositions/{0}", npkHPosition);
            if (npkUPosition != null)
                url = url + string.Format("/npkUPositions/{0}", npkUPosition);
            if (npkVariable != null)
                url = url + string.Format("/npkVariables/{0}", npkVariable);
            url = url + string.Format("?sessiontoken={0}", sessionID);
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                oResult = client.DownloadString(url);
                var javaScriptSerializer = new JavaScriptSerializer();
                var javaScriptResult = javaScriptSerializer.Deserialize<NPKPositionFilesResultJSON>(oResult.ToString());
                if (javaScriptResult.retcode == 0 && javaScriptResult.payload != null)
                    return javaScriptResult.payload;
            }
            catch (WebException)
            {
            }
            return null;
        }
        //Revision Add (revision) (end) ************************

        public void HttpGet_revision_file(string sessionID, PRIDALOR.LANLAVIK.KontextdatenInformationsdatei kontextinformationsdatei)
        {
            string url = "";
            var client = new System.Net.WebClient();
            PrepareHttpClient(ref client);

            // Same as HttpGet_eco_file but under "revision/file/fileUUIDs/". It reports no
            // outcome, whereas the three-argument overload returns false on failure.
            url = SKontextdatenBaseUrl + "revision/";
            url = url + string.Format("file/fileUUIDs/{0}", kontextinformationsdatei.FileUUID);
            url = url + string.Format("?sessiontoken={0}", sessionID);
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                string file = kontextinformationsdatei.FileName;
                client.DownloadFile(url, file);
            }
            catch (WebException)
            {
            }
        }

        public NPKPositionLinksJSON HttpGet_revision_contextDataLinksForPosition(string sessionID, Int32 chapter, string language,
                                                                                       Int32 version, Int32 revision, 
                                                                                       Int32? npkHPosition, Int32? npkUPosition, Int32? npkVariable)
        {
            string url = "";

            Object oResult = new Object();

            var client = new System.Net.WebClient();
            PrepareHttpClient(ref client);

            // Revision counterpart of HttpGet_eco_contextDataLinksForPosition, sharing its JSON
            // types and its null-on-failure rule.
            url = SKontextdatenBaseUrl + "revision/";
            url = url + string.Format("contextDataLinksForPosition/chapters/{0}/languages/{1}/versions/{2}/revisions/{3}",
                                       chapter, language, version, revision);
            if (npkHPosition != null)
                url = url + string.Format("/npkHPositions/{0}", npkHPosition);
            if (npkUPosition != null)
                url = url + string.Format("/npkUPositions/{0}", npkUPosition);
            if (npkVariable != null)
                url = url + string.Format("/npkVariables/{0}", npkVariable);
            url = url + string.Format("?sessiontoken={0}", sessionID);
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                oResult = client.DownloadString(url);
                var javaScriptSerializer = new JavaScriptSerializer();
                var javaScriptResult = javaScriptSerializer.Deserialize<NPKPositionLinksResultJSON>(oResult.ToString());
                if (javaScriptResult.retcode == 0 && javaScriptResult.payload != null)
                    return javaScriptResult.payload;
            }
            catch (WebException)
            {
            }
            return null;
        }

        //Revision Add (revision) (start) ********************************
        public NPKPositionsDataJSON HttpGet_revision_contextDataPositionsForChapter(string sessionID, Int32 chapter, string language, Int32 version, Int32 revision)
        {
            string url = "";

            Object oResult = new Object();

            var client = new System.Net.WebClient();
            PrepareHttpClient(ref client);

            url = SKontextdatenBaseUrl + "revision/";
            // Revision counterpart of the eco chapter listing. It decodes into
            // NPKPositionsDataResultJSON, whose positions lack the ecoText and note fields of the
            // eco variant.
            url = url + string.Format("contextDataPositionsForChapter/chapters/{0}/languages/{1}/versions/{2}/revisions/{3}?sessiontoken={4}",
                                      chapter, language, version, revision, sessionID);
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                oResult = client.DownloadString(url);
                var javaScriptSerializer = new JavaScriptSerializer();
                var javaScriptResult = javaScriptSerializer.Deserialize<NPKPositionsDataResultJSON>(oResult.ToString());
                if (javaScriptResult.retcode == 0 && javaScriptResult.payload != null)
                    return javaScriptResult.payload;
            }
            catch (WebException)
            {
            }
            return null;
        }
        //Revision Add (revision) (end) ************************

        /// *********************************************************************
        /// *********************************************************************
        /// * RESTfull HTTP POST for authentication
        /// *********************************************************************
        /// *********************************************************************
        public string HttpGet_authWithLui(string lui, string signature)
        {
            string url          = "";
            string content      = "";
            var postObject      = new object();
            string returnValue = "";
            var javaScriptSerializer = new JavaScriptSerializer();


            var client = new System.Net.WebClient();
            PrepareHttpClient(ref client);

            // No sessiontoken is appended here, unlike the other routes; this call is what
            // produces the token.
            url = SKontextdatenBaseUrl + "authWithLUI";

            content = "";
            var request = new SessiontokenRequestJSON(lui, signature);
            // JavaScriptSerializer writes the public fields, so the body has the form
            // {"lui":"...","signature":"..."}.
            content = javaScriptSerializer.Serialize(request);


            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                // UploadString without a method argument sends a POST. The response body is then
                // deserialized the same way as the GET answers.
                postObject = client.UploadString(url, content);
                var javaScriptResult = javaScriptSerializer.Deserialize<SessiontokenResultJSON>(postObject.ToString());
                // "" comes back when retcode is non-zero, the payload is missing, or a
                // WebException occurs; a payload without a sessiontoken gives null. The token is
                // the value the HttpGet_ methods take as sessionID.
                if (javaScriptResult.retcode == 0 && javaScriptResult.payload != null)
                    returnValue = javaScriptResult.payload.sessiontoken;
            }
            catch (WebException)
            {
            }

            return returnValue;
        }

        /// *********************************************************************
        /// *********************************************************************
        /// *  * RESTfull HTTP POST
        /// *********************************************************************
        /// *********************************************************************
        public class SessiontokenRequestJSON
        {
            /// <summary>
            /// These field names become the JSON keys of the login body, so renaming them changes
            /// what the server receives.
            /// </summary>
            public string lui;
            public string signature;

            public SessiontokenRequestJSON(string l, string s)
            {
                lui = l;
                signature = s;
            }
        }
        public class SessiontokenJSON
        {
            /// <summary>
            /// Filled from the payload of the authWithLUI answer and returned as is by
            /// HttpGet_authWithLui.
            /// </summary>
            public string sessiontoken;
        }
        public class SessiontokenResultJSON : ResultJSON
        {
            public SessiontokenJSON payload;
        }

        //New cdKSP Add (KSP Comparison 5.0) (start) **********************
        // cdKSP (updated NPK Reverences) (Begin)
        public class NPKPositionEcoDataJSON
        {
            /// <summary>
            /// Nullable, so levels missing from the answer stay null rather than 0; the
            /// per-position routes take the same three levels as optional segments.
            /// </summary>
            public Int32? npkHPosition;
            public Int32? npkUPosition;
            public Int32? npkVariable;
            public string type;
            public string mark;
            public string shortDescription;
            /// <summary>
            /// Present only in the eco variant; NPKPositionDataJSON has neither ecoText nor note.
            /// </summary>
            public string ecoText;
            public string note;
        }
        public class NPKPositionsEcoDataJSON
        {
            public NPKPositionEcoDataJSON[] positions;
        }
        public class NPKPositionsEcoDataResultJSON : ResultJSON
        {
            public NPKPositionsEcoDataJSON payload;
        }
        // cdKSP (updated NPK Reverences) (End)

        //New cdKSP Add (KSP Comparison 5.0) (start) **********************
        public class NPKEcoDataRatingJSON
        {
            /// <summary>
            /// Holds three parallel groups of the same eleven criteria: E_SOLL_, ee_SOLL_ and IST_.
            /// Unit, material and remarks come along with them, and all values stay strings.
            /// </summary>
            public string Funktionseinheit;
            public string Material;
            public string E_SOLL_Graue_Energie;
            public string E_SOLL_Loesemittelemission;
            public string E_SOLL_Umwelt_und_gesundheitsrelevante_Bestandteile;
            public string E_SOLL_Emissionen_aus_Schwermetallen;
            public string E_SOLL_Formaldehydemissionen;
            public string E_SOLL_Biozide;
            public string E_SOLL_Fungizide;
            public string E_SOLL_Halogengehalt;
            public string E_SOLL_Emissionsstandard;
            public string E_SOLL_Holzauswahl;
            public string E_SOLL_Entsorgung;
            /// <summary>
            /// Filled from keys that the Replace in HttpGet_eco_ecoDataRatingForPosition renames
            /// from "e_SOLL_", so these names and that Replace must change together.
            /// </summary>
            public string ee_SOLL_Graue_Energie;
            public string ee_SOLL_Loesemittelemission;
            public string ee_SOLL_Umwelt_und_gesundheitsrelevante_Bestandteile;
            public string ee_SOLL_Emissionen_aus_Schwermetallen;
            public string ee_SOLL_Formaldehydemissionen;
            public string ee_SOLL_Biozide;
            public string ee_SOLL_Fungizide;
            public string ee_SOLL_Halogengehalt;
            public string ee_SOLL_Emissionsstandard;
            public string ee_SOLL_Holzauswahl;
            public string ee_SOLL_Entsorgung;
            /// <summary>
            /// IST_ values of the rating; the comparison type uses the same eleven IST_ names.
            /// </summary>
            public string IST_Graue_Energie;
            public string IST_Loesemittelemission;
            public string IST_Umwelt_und_gesundheitsrelevante_Bestandteile;
            public string IST_Emissionen_aus_Schwermetallen;
            public string IST_Formaldehydemissionen;
            public string IST_Biozide;
            public string IST_Fungizide;
            public string IST_Halogengehalt;
            public string IST_Emissionsstandard;
            public string IST_Holzauswahl;
            public string IST_Entsorgung;
            public string Bemerkungen;
        }
        public class NPKEcoDataRatingResultJSON : ResultJSON
        {
            public NPKEcoDataRatingJSON payload;
        }
        //New cdKSP Add (KSP Comparison 5.0) (end) ************************

        //New cdKSP Add (KSP Comparison 5.0) (start) **********************
        public class NPKEcoDataComparisonJSON
        {
            /// <summary>
            /// Each comparison carries its own position numbers together with material and the
            /// eleven IST_ criteria.
            /// </summary>
            public Int32? npkHPosition;
            public Int32? npkUPosition;
            public Int32? npkVariable;
            public string Material;
            public string IST_Graue_Energie;
            public string IST_Loesemittelemission;
            public string IST_Umwelt_und_gesundheitsrelevante_Bestandteile;
            public string IST_Emissionen_aus_Schwermetallen;
            public string IST_Formaldehydemissionen;
            public string IST_Biozide;
            public string IST_Fungizide;
            public string IST_Halogengehalt;
            public string IST_Emissionsstandard;
            public string IST_Holzauswahl;
            public string IST_Entsorgung;
        }
        public class NPKEcoDataComparisonsJSON
        {
            public NPKEcoDataComparisonJSON[] comparisons;
        }
        public class NPKEcoDataComparisonsResultJSON : ResultJSON
        {
            public NPKEcoDataComparisonsJSON payload;
        }
        //New cdKSP Add (KSP Comparison 5.0) (end) ************************

        public class NPKPositionDataJSON
        {
            /// <summary>
            /// Reduced form of NPKPositionEcoDataJSON, used by
            /// HttpGet_revision_contextDataPositionsForChapter.
            /// </summary>
            public Int32? npkHPosition;
            public Int32? npkUPosition;
            public Int32? npkVariable;
            public string type;
            public string mark;
            public string shortDescription;
        }
        public class NPKPositionsDataJSON
        {
            public NPKPositionDataJSON[] positions;
        }
        public class NPKPositionsDataResultJSON : ResultJSON
        {
            public NPKPositionsDataJSON payload;
        }

        // query Revision 4.0:
        public class NPKRevisionDetailsJSON
        {
            /// <summary>
            /// The single payload of HttpGet_revision_revisionDetailsForPosition.
            /// </summary>
            public string longDescription;
            public string replacementText;
        }

        public class NPKRevisionDetailsResultJSON : ResultJSON
        {
            public NPKRevisionDetailsJSON payload;
        }

        //New cdKSP Add (KSP Comparison 5.0) (start) **********************
        public class NPKPositionFileJSON
        {
            /// <summary>
            /// fileUUID is the value both file download routes insert after "file/fileUUIDs/".
            /// </summary>
            public string mimeType;
            public string fileName;
            public string fileUUID;
        }
        public class NPKPositionFilesJSON
        {
            public NPKPositionFileJSON[] fileMetadata;
        }
        public class NPKPositionFilesResultJSON : ResultJSON
        {
            public NPKPositionFilesJSON payload;
        }
        public class NPKPositionLinkJSON
        {
            /// <summary>
            /// One entry of a links answer.
            /// </summary>
            public string description;
            public string link;
        }
        public class NPKPositionLinksJSON
        {
            public NPKPositionLinkJSON[] links;
        }
        public class NPKPositionLinksResultJSON : ResultJSON
        {
            public NPKPositionLinksJSON payload;
        }
        //New cdKSP Add (KSP Comparison 5.0) (end) ************************


        /// *********************************************************************
        /// *********************************************************************
        /// * CRB PRODUCT METHODS
        /// *********************************************************************
        /// *********************************************************************

        /// *********************************************************************
        /// *********************************************************************
        public bool GetProdServiceVersion(out int iVers, out string sErr)
        /// *********************************************************************
        /// *********************************************************************
        {
            // Reset first, so a call on a disposed accessor leaves the flag false, and Logout then
            // skips the service.
            d_successProdSvcVersion = false;

            string sMsgTitel = SExMsgTitelPrefixProdSvc + "GetServiceVersion";

            sErr = "";
            iVers = 0;
              
            if(d_prodSvc != null)
            {
                try
                {
                    // No service call happens here: the version is fixed at 17, and success
                    // depends only on the product client still existing.
                    iVers = 17; // Version 17
                    d_successProdSvcVersion = true;
                }
                catch(FaultException ex)
                {
                    MessageBox.Show(ex.Message, sMsgTitel);
                    sErr = ex.Message;                    
                }
                catch(CommunicationException ex)
                {
                    MessageBox.Show(ex.Message, sMsgTitel);
                    sErr = ex.Message;                    
                }
                catch(Exception ex)
                {
                    string s = string.Format("{0}\n\n{1}", ex.Message, ex.StackTrace);
                    MessageBox.Show(s, sMsgTitel);
                    sErr = ex.Message;
                }
            }
            return d_successProdSvcVersion;
        }

        /// *********************************************************************
        /// *********************************************************************
        public bool LoginWithLui(string sLui, string sSig, out string sErr)
        /// *********************************************************************
        /// *********************************************************************
        {
            // Reset first, so a failed or thrown login also keeps Logout from contacting the
            // service.
            d_successProdSvcLogin = false;

            string sMsgTitel = SExMsgTitelPrefixProdSvc + "Login mit LUI";

            sErr = "";

            if(d_prodSvc != null)
            {
                try
                {
                    // 0 means logged in and -1 means an invalid signature. Any other code is put
                    // into the text, so 3 gives "Loginfehler Nummer 3.".
                    int crbLoginResult = d_prodSvc.loginWithLicenceUnlockInfo(sLui, sSig);

                    switch(crbLoginResult)
                    {
                    case 0:
                        d_successProdSvcLogin = true;
                        break;

                    case -1:
                        d_successProdSvcLogin = false;
                        sErr = "Loginfehler: Signatur ungültig.";
                        break;

                    default:
                        d_successProdSvcLogin = false;
                        sErr = string.Format("Loginfehler Nummer {0}.", crbLoginResult.ToString());
                        break;
                    }
                }
                catch(FaultException ex)
                {
                    MessageBox.Show(ex.Message, sMsgTitel);
                    sErr = ex.Message;                    
                }
                catch(CommunicationException ex)
                {
                    MessageBox.Show(ex.Message, sMsgTitel);
                    sErr = ex.Message;                    
                }
                catch(Exception ex)
                {
                    string s = string.Format("{0}\n\n{1}", ex.Message, ex.StackTrace);
                    MessageBox.Show(s , sMsgTitel);
                    sErr = ex.Message;
                }
            }
            return d_successProdSvcLogin;
        }

        /// *********************************************************************
        /// *********************************************************************
        public bool Logout(out string sErr)
        /// *********************************************************************
        /// *********************************************************************
        {
            // False comes back without contacting the service when the accessor is disposed or
            // either flag is unset. sErr stays empty in that case, so sErr alone does not separate
            // a skipped logout from a successful one.
            bool   bSuccess  = false;
            string sMsgTitel = SExMsgTitelPrefixProdSvc + "Logout";

            sErr = "";

            if(d_prodSvc != null &&
               d_successProdSvcVersion && d_successProdSvcLogin) // don't try to logout when not correctly logged in
            {
                try
                {
                    // Success means only that the call returned. Dispose does not call Logout, so
                    // disposing the accessor closes the client without logging out.
                    d_prodSvc.logout();
                    bSuccess = true;
                }
                catch(FaultException ex)
                {
                    MessageBox.Show(ex.Message, sMsgTitel);
                    sErr = ex.Message;                    
                }
                catch(CommunicationException ex)
                {
                    MessageBox.Show(ex.Message, sMsgTitel);
                    sErr = ex.Message;                    
                }
                catch(Exception ex)
                {
                    string s = string.Format("{0}\n\n{1}", ex.Message, ex.StackTrace);
                    MessageBox.Show(s , sMsgTitel);
                    sErr = ex.Message;
                }
            }
            return bSuccess;
        }

        // ======================= DOWNLOAD NPK-STUFF >>

        /// ==================================== DOWNLOAD NPK
        /// *********************************************************************
        /// *********************************************************************
        public int[] GetNPKVersionYears(out string sErr)
        /// *********************************************************************
        /// *********************************************************************
        {
            // The NPK and eBKP download methods share one pattern. They return null after disposal
            // or failure and put the message in sErr. The message box has no caption, except for
            // unexpected errors, which show the stack trace as text and the message as caption.
            int[]  aiVersions = null;

            sErr = "";

            if(d_prodSvc != null)
            {
                try
                {
                    // Years come back in the order the service sends them; unlike GetEBKPVersions,
                    // no sorting is applied.
                    aiVersions = d_prodSvc.getNPKVersionYears();
                }
                catch(FaultException ex)
                {
                    MessageBox.Show(ex.Message);
                    sErr = ex.Message;
                }
                catch(CommunicationException ex)
                {
                    MessageBox.Show(ex.Message);
                    sErr = ex.Message;
                }
                catch(Exception ex)
                {
                    MessageBox.Show(ex.StackTrace, ex.Message);
                    sErr = ex.Message;
                }
            }

            return aiVersions;
        }

        /// *********************************************************************
        /// *********************************************************************
        public NPKGliederungStructure GetNPKVerzeichnis(TLanguage crbLg, int iVersion, out string sErr)
        /// *********************************************************************
        /// *********************************************************************
        {
            NPKGliederungStructure npkGlStct = null;

            sErr = "";

            if(d_prodSvc != null)
            {
                try
                {
                    // Passes the language first and the version second.
                    npkGlStct = d_prodSvc.downloadNPKGliederung(crbLg, iVersion);
                }
                catch(FaultException ex)
                {
                    MessageBox.Show(ex.Message);
                    sErr = ex.Message;                    
                }
                catch(CommunicationException ex)
                {
                    MessageBox.Show(ex.Message);
                    sErr = ex.Message;                    
                }
                catch(Exception ex)
                {
                    MessageBox.Show(ex.StackTrace, ex.Message);
                    sErr = ex.Message;
                }
            }

            return npkGlStct;
        }


        /// *********************************************************************
        /// *********************************************************************
        public NPKChapterShort[] GetNPKChapters(TLanguage crbLg, bool doSort, out string sErr)
        /// *********************************************************************
        /// *********************************************************************
        {
            NPKChapterShort[] npkChaps = null;

            sErr = "";

            if(d_prodSvc != null)
            {
                try
                {
                    if(!doSort)
                    {
                        npkChaps = d_prodSvc.getNPKChapters(crbLg);
                    }
                    else // sort chapter list (better usability) ASC
                    {
                        // A null array throws NullReferenceException at .Length; the general
                        // handler turns it into a message box and a null result.
                        NPKChapterShort[] npkChapsUnSorted = d_prodSvc.getNPKChapters(crbLg);

                        int length = npkChapsUnSorted.Length; // get length of array containing NPKChapter(s)

                        // Arrays of 0 or 1 entries need no sorting and are returned as received.
                        if(length > 1)
                        {
                            ValueKeyPair[] vkPairs = new ValueKeyPair[length];

                            for(int i=0; i< length; i++)
                            {
                                NPKChapterShort aChapter = npkChapsUnSorted[i];
                                // Each chapter is keyed by its number string, so the order is
                                // textual: "241", "102", "111" come out as "102", "111", "241",
                                // but "99" would sort after "102".
                                ValueKeyPair vkPair = new ValueKeyPair(aChapter.number, aChapter);
                                vkPairs[i] = vkPair;
                            }

                            // Only the wrapper array is sorted; the service's array keeps its
                            // order, and a new array receives the chapters in sorted order.
                            ArraySorter<ValueKeyPair>.SortAscending(vkPairs);

                            npkChaps = new NPKChapterShort[length];

                            for(int y=0; y < vkPairs.Length; y++)
                            {
                                ValueKeyPair vkPair = vkPairs[y];
                                npkChaps[y] = (NPKChapterShort) vkPair.d_aData;
                            }
                        }
                        else
                        {
                            npkChaps = npkChapsUnSorted;
                        }
                    }
                }
                catch(FaultException ex)
                {
                    MessageBox.Show(ex.Message);
                    sErr = ex.Message;                    
                }
                catch(CommunicationException ex)
                {
                    MessageBox.Show(ex.Message);
                    sErr = ex.Message;                    
                }
                catch(Exception ex)
                {
                    MessageBox.Show(ex.StackTrace, ex.Message);
                    sErr = ex.Message;
                }
            }

            return npkChaps;
        }


        /// *********************************************************************
        /// *********************************************************************
        public NPKChapterShort[] GetNPKChaptersForYear(TLanguage crbLg, bool doSort, int iYear, out string sErr)
        /// *********************************************************************
        /// *********************************************************************
        {
            NPKChapterShort[] npkChaps = null;

            sErr = "";

            if(d_prodSvc != null)
            {
                try
                {
                    if(!doSort)
                    {
                        npkChaps = d_prodSvc.getNPKChaptersForYear(crbLg, iYear);
                    }
                    else // sort chapter list (better usability) ASC
                    {
                        // Same as GetNPKChapters but limited to iYear, with the same null,
                        // short-array and textual-key rules.
                        NPKChapterShort[] npkChapsUnSorted = d_prodSvc.getNPKChaptersForYear(crbLg, iYear);

                        int length = npkChapsUnSorted.Length; // get length of array containing NPKChapter(s)

                        if(length > 1)
                        {
                            ValueKeyPair[] vkPairs = new ValueKeyPair[length];

                            for(int i=0; i< length; i++)
                            {
                                NPKChapterShort aChapter = npkChapsUnSorted[i];
                                ValueKeyPair vkPair = new ValueKeyPair(aChapter.number, aChapter);
                                vkPairs[i] = vkPair;
                            }

                            ArraySorter<ValueKeyPair>.SortAscending(vkPairs);

                            npkChaps = new NPKChapterShort[length];

                            for(int y=0; y < vkPairs.Length; y++)
                            {
                                ValueKeyPair vkPair = vkPairs[y];
                                npkChaps[y] = (NPKChapterShort) vkPair.d_aData;
                            }
                        }
                        else
                        {
                            npkChaps = npkChapsUnSorted;
                        }
                    }
                }
                catch(FaultException ex)
                {
                    MessageBox.Show(ex.Message);
                    sErr = ex.Message;                    
                }
                catch(CommunicationException ex)
                {
                    MessageBox.Show(ex.Message);
                    sErr = ex.Message;                    
                }
                catch(Exception ex)
                {
                    MessageBox.Show(ex.StackTrace, ex.Message);
                    sErr = ex.Message;
                }
            }

            return npkChaps;
        }


        /// *********************************************************************
        /// *********************************************************************
        public NPKVersion[] GetNPKChapVersions(TLanguage crbLg, string sChapVersNum, out string sErr)
        /// *********************************************************************
        /// *********************************************************************
        {
            NPKVersion[] npkVers = null;

            sErr = "";

            if(d_prodSvc != null)
            {
                try
                {
                    // The service takes the number first and the language second, the reverse of
                    // this method's parameter order.
                    npkVers = d_prodSvc.getNPKVersions(sChapVersNum, crbLg);
                }
                catch(FaultException ex)
                {
                    MessageBox.Show(ex.Message);
                    sErr = ex.Message;                    
                }
                catch(CommunicationException ex)
                {
                    MessageBox.Show(ex.Message);
                    sErr = ex.Message;                    
                }
                catch(Exception ex)
                {
                    MessageBox.Show(ex.StackTrace, ex.Message);
                    sErr = ex.Message;
                }
            }

            return npkVers;
        }


        /// *********************************************************************
        /// *********************************************************************
        public NPKChapter GetNPKChapter(TLanguage crbLg, string sChapNum, int iVersion, out string sErr)
        /// *********************************************************************
        /// *********************************************************************
        {
            NPKChapter npkChap = null;

            sErr = "";

            if(d_prodSvc != null)
            {
                try
                {
                    // Passes the chapter number, the language and the version in that order.
                    npkChap = d_prodSvc.downloadNPK(sChapNum, crbLg, iVersion);
                }
                catch(FaultException ex)
                {
                    MessageBox.Show(ex.Message);
                    sErr = ex.Message;                    
                }
                catch(CommunicationException ex)
                {
                    MessageBox.Show(ex.Message);
                    sErr = ex.Message;                    
                }
                catch(Exception ex)
                {
                    MessageBox.Show(ex.StackTrace, ex.Message);
                    sErr = ex.Message;
                }
            }

            return npkChap;
        }


        /// *********************************************************************
        /// *********************************************************************
        public byte[] DownloadSingleFile(TLanguage crbLg, string sFileToDownload, int iYear, out string sErr)
        /// *********************************************************************
        /// *********************************************************************
        {
            byte[] bData = null;

            sErr = "";

            if(d_prodSvc != null)
            {
                try
                {
                    // The file name goes to the service unchanged, and the content comes back as
                    // raw bytes.
                    bData = d_prodSvc.downloadFile(sFileToDownload, crbLg, iYear);
                }
                catch(FaultException ex)
                {
                    MessageBox.Show(ex.Message);
                    sErr = ex.Message;                    
                }
                catch(CommunicationException ex)
                {
                    MessageBox.Show(ex.Message);
                    sErr = ex.Message;                    
                }
                catch(Exception ex)
                {
                    MessageBox.Show(ex.StackTrace, ex.Message);
                    sErr = ex.Message;
                }
            }

            return bData;
        }


        /// *********************************************************************
        /// *********************************************************************
        public Drawing[] GetNPKDrawing(string drawingID, out string sErr)
        /// *********************************************************************
        /// *********************************************************************
        {
            Drawing[]  aDrawings = null;

            sErr = "";

            if(d_prodSvc != null)
            {
                try
                {
                    // The service takes an array of IDs; exactly one is sent, and the returned
                    // array is passed back as received.
                    string[] asDrawID = new string[] {drawingID};

                    aDrawings = d_prodSvc.downloadDrawing(asDrawID);
                }
                catch(FaultException ex)
                {
                    MessageBox.Show(ex.Message);
                    sErr = ex.Message;                    
                }
                catch(CommunicationException ex)
                {
                    MessageBox.Show(ex.Message);
                    sErr = ex.Message;                    
                }
                catch(Exception ex)
                {
                    MessageBox.Show(ex.StackTrace, ex.Message);
                    sErr = ex.Message;
                }
            }

            return aDrawings;
        }

        /// ==================================== DOWNLOAD eBKP
        /// *********************************************************************
        /// *********************************************************************
        public int[] GetEBKPVersions(TLanguage crbLg, int iBkpType, out string sErr)
        /// *********************************************************************
        /// *********************************************************************
        {
            int[]  aiVersions = null;

            sErr = "";

            if(d_prodSvc != null)
            {
                try
                {
                    aiVersions = d_prodSvc.getEBKPVersions(iBkpType, crbLg);
                    // Sorts numerically through ArraySorter<int>, so {2020, 2012, 2016} becomes
                    // {2012, 2016, 2020}. If the service returns null, Array.Sort throws
                    // ArgumentNullException, the general handler shows it, and null is returned.
                    ArraySorter<int>.SortAscending(aiVersions);
                }
                catch(FaultException ex)
                {
                    MessageBox.Show(ex.Message);
                    sErr = ex.Message;
                }
                catch(CommunicationException ex)
                {
                    MessageBox.Show(ex.Message);
                    sErr = ex.Message;
                }
                catch(Exception ex)
                {
                    MessageBox.Show(ex.StackTrace, ex.Message);
                    sErr = ex.Message;
                }
            }

            return aiVersions;
        }


        /// *********************************************************************
        /// *********************************************************************
        public eBKP_Structure GetEBKPContent(TLanguage crbLg, int iBkpType, int iBkpVersion, out string sErr)
        /// *********************************************************************
        /// *********************************************************************
        {
            eBKP_Structure EBkpStct = null;

            sErr = "";

            if(d_prodSvc != null)
            {
                try
                {
                    // Passes the type, the language and the version in that order.
                    EBkpStct = d_prodSvc.downloadEBKP(iBkpType, crbLg, iBkpVersion);
                }
                catch(FaultException ex)
                {
                    MessageBox.Show(ex.Message);
                    sErr = ex.Message;                    
                }
                catch(CommunicationException ex)
                {
                    MessageBox.Show(ex.Message);
                    sErr = ex.Message;                    
                }
                catch(Exception ex)
                {
                    MessageBox.Show(ex.StackTrace, ex.Message);
                    sErr = ex.Message;
                }
            }

            return EBkpStct;
        }
    }
}
