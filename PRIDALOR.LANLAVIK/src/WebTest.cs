/*
 * Drives the licence and partner web services to download structures. Each Load method fetches
 * unlock credentials, logs in with them and downloads one structure into its out parameters.
 * Failures are shown in message boxes and leave the out values null, and every Load returns 0.
 * Both service clients are created in the constructor, used by every call and released only by
 * Close.
 */
using DrareBex.PRIDALOR.CRBLizServer;
using DrareBex.PRIDALOR.CRBProdServer;
using PRIDALOR.CRBService;
using System;

namespace PRIDALOR.LANLAVIK
{
    public class WebTest
    {
        public LicenceService17SoapClient ls;
        public PartnerService17SoapClient ps;
        public WebTest()
        {
            // Both clients live as long as this object. Each Load logs in again on the same
            // partner client.
            ls = new LicenceService17SoapClient();
            ps = new PartnerService17SoapClient();
        }
        /// <summary>
        /// Logout has to come before Close, because once the partner client is closed it can no
        /// longer send the call. Both clients are closed even when the logout throws.
        /// </summary>
        public void Close()
        {
            try
            {
                ps.logout();
            }
            finally
            {
                WebServAccessor.CloseOrAbort(ps);
                WebServAccessor.CloseOrAbort(ls);
            }
        }

        public int LoadBKP(out eBKP_Structure bs, out int structureType)
        {
            bs = null;
            // The structure type is returned to the caller, and eBKPonline.Read stores it and puts
            // it into every position number.
            structureType = 52;

            try
            {
                string username;
                string password;
                ls.getLicenceUnlockInfo("<customer-id>", "<licence-key>", "Test-1", out username, out password);
                ps.loginWithLicenceUnlockInfo(username, password);
                bs = ps.downloadEBKP(structureType, TLanguage.Deutsch, 2010);
            }
            catch (System.ServiceModel.FaultException fe)
            {
                // FaultException derives from CommunicationException, so it must be caught first,
                // or the second handler would take it.
                System.Windows.MessageBox.Show(fe.Message);
            }
            catch (System.ServiceModel.CommunicationException ce)
            {
                System.Windows.MessageBox.Show(ce.Message);
            }
            catch (Exception e)
            {
                System.Windows.MessageBox.Show(e.StackTrace, e.Message);
            }
            // The result is always 0, so callers have to test bs for null to detect a failure.
            return 0;
        }

        public Drawing BlickfangzeichnungLaden(string drawingID)
        {
            Drawing[] drawings;
            drawings = ps.downloadDrawing(new string[] { drawingID });
            // Exactly one ID is requested, and its drawing is taken from the first array element.
            return drawings[0];
        }

        public int LoadNPKVerzeichnis(out NPKGliederungStructure gs)
        {
            gs = null;
            try
            {
                string username;
                string password;
                ls.getLicenceUnlockInfo("<customer-id>", "<licence-key>", "Test-1", out username, out password);
                ps.loginWithLicenceUnlockInfo(username, password);
                gs = ps.downloadNPKGliederung(TLanguage.Deutsch, 2010);
            }
            catch (System.ServiceModel.FaultException fe)
            {
                System.Windows.MessageBox.Show(fe.Message);
            }
            catch (System.ServiceModel.CommunicationException ce)
            {
                System.Windows.MessageBox.Show(ce.Message);
            }
            catch (Exception e)
            {
                System.Windows.MessageBox.Show(e.StackTrace, e.Message);
            }
            return 0;
        }

        public int LoadNPKKatalog(out NPKChapter nc, out NPKChapterShort[] ncs)
        {
            nc = null;
            ncs = null;
            try
            {
                string username;
                string password;
                ls.getLicenceUnlockInfo("<customer-id>", "<licence-key>", "Test-1", out username, out password);
                ps.loginWithLicenceUnlockInfo(username, password);
                // The chapter list is fetched before the chapter, so a failing chapter download
                // can leave ncs set and nc null.
                ncs = ps.getNPKChapters(TLanguage.Deutsch);
                nc = ps.downloadNPK("221", TLanguage.Deutsch, 2010);
            }
            catch (System.ServiceModel.FaultException fe)
            {
                System.Windows.MessageBox.Show(fe.Message);
            }
            catch (System.ServiceModel.CommunicationException ce)
            {
                System.Windows.MessageBox.Show(ce.Message);
            }
            catch (Exception e)
            {
                System.Windows.MessageBox.Show(e.StackTrace, e.Message);
            }
            // As in the other loads, 0 is returned whether or not the downloads succeeded.
            return 0;
        }
    }
}
