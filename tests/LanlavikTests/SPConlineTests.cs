/*
 * Checks that SPConline turns each of the four service languages into a one-digit code, and turns
 * that digit back into a one-letter sign and a culture name. A language or digit outside the
 * mapping gives null.
 */
using DrareBex.PRIDALOR.CRBProdServer;
using PRIDALOR.LANLAVIK;
using Xunit;

namespace LanlavikTests
{
    public class SPConlineTests
    {
        [Theory]
        [InlineData(TLanguage.Deutsch, "1", "D", "de")]
        [InlineData(TLanguage.Francais, "2", "F", "fr")]
        [InlineData(TLanguage.Italiano, "3", "I", "it")]
        [InlineData(TLanguage.English, "4", "E", "en")]
        public void ServiceLanguage_GivesDigit_AndDigitGivesLetterAndCulture(TLanguage language, string digit, string letter, string culture)
        {
            // As NPKonline and Positionsnummer: the digit goes into the chapter number, the letter
            // and the culture are taken from it.
            var spc = new SPConline();
            // The digit returned here is fed into both reverse lookups, so each case checks the
            // full round trip rather than each lookup on its own.
            string sprachcode = spc.getSprachcode(language);
            Assert.Equal(digit, sprachcode);
            Assert.Equal(letter, spc.getSprachzeichen(sprachcode));
            Assert.Equal(culture, spc.getLanguage(sprachcode));
        }

        [Fact]
        public void UnknownLanguageOrDigit_GivesNull()
        {
            var spc = new SPConline();
            // 4 is cast rather than named, so it stands for a language the mapping does not cover;
            // the digits 0 and 5 lie just outside the mapped range 1 to 4.
            Assert.Null(spc.getSprachcode((TLanguage)4));
            Assert.Null(spc.getSprachzeichen("0"));
            Assert.Null(spc.getLanguage("5"));
        }
    }
}
