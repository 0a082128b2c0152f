/*
 * Maps between the service language enum, one-digit language codes "1" to "4", single letters and
 * two-letter language codes. Each mapping returns null for any input it does not list.
 */
namespace PRIDALOR.LANLAVIK
{
    public class SPConline
    {
        public string getSprachcode(DrareBex.PRIDALOR.CRBProdServer.TLanguage language)
        {
            string sprachcode = null;
            switch (language)
            {
                case DrareBex.PRIDALOR.CRBProdServer.TLanguage.Deutsch : sprachcode = "1"; break;
                case DrareBex.PRIDALOR.CRBProdServer.TLanguage.Francais : sprachcode = "2"; break;
                case DrareBex.PRIDALOR.CRBProdServer.TLanguage.Italiano : sprachcode = "3"; break;
                case DrareBex.PRIDALOR.CRBProdServer.TLanguage.English : sprachcode = "4"; break;
            }
            // An unlisted enum value gives null. The online readers then build position numbers
            // with no language character.
            return sprachcode;
        }
        public string getSprachzeichen(string sprachcode)
        {
            string sprachzeichen = null;
            // The switch matches exactly, so inputs such as " 1" or "01" give null.
            switch (sprachcode)
            {
                case "1": sprachzeichen = "D"; break;
                case "2": sprachzeichen = "F"; break;
                case "3": sprachzeichen = "I"; break;
                case "4": sprachzeichen = "E"; break;
            }
            return sprachzeichen;
        }
        public string getLanguage(string sprachcode)
        {
            string language = null;
            switch (sprachcode)
            {
                case "1": language = "de"; break;
                case "2": language = "fr"; break;
                case "3": language = "it"; break;
                case "4": language = "en"; break;
            }
            return language;
        }
    }
}
