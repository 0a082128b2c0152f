/*
 * Builds the context values for a web service call from an NPK catalogue: an optional session
 * login, the last chapter as a number and as text, the language, the version year and the stand.
 */
using PRIDALOR.CRBService;
namespace PRIDALOR.LANLAVIKService
{
    public class WebServAccessorKontextDaten : WebServAccessor
    {
        public string strSessionID;
        public int iChapter;
        public string sChapter;
        public string strLanguage;
        public int iVersion;
        public int iStand;

        public WebServAccessorKontextDaten(string lui, string signature, LANLAVIK.NPKKatalog npk)
        {
            // The login only runs when both values are non-empty; otherwise strSessionID stays
            // null.
            if (lui != "" && signature != "")
            {
                strSessionID = HttpGet_authWithLui(lui, signature);
            }

            // Takes the last entry of the chapter list; an empty list throws.
            var posnum = npk.Kapitelverzeichnis.Liste[npk.Kapitelverzeichnis.Liste.Count-1].Posnum;
            iChapter = posnum.KapToInt();
            sChapter = posnum.ToString(LANLAVIK.eToStringFormat.Kap_KKK);

            strLanguage = "de";
            // int.Parse throws if Jahr4 is not a whole number.
            iVersion = int.Parse(npk.Versionsjahr.Jahr4);
            iStand = npk.Stand;
        }

    }
}
