/*
 * Checks how TeilmengenAttributKriterien turns its boolean criteria into three filter-expression
 * strings, one for quantities, one for prices and one for dimensions. The strings exist only after
 * GenerateFilterExpressions has run. Each group's string depends only on that group's own flags:
 * all of them false gives "keine" and all of them true gives "*".
 */
using PRIDALOR.LANLAVIK;
using Xunit;

namespace LanlavikTests
{
    public class TeilmengenAttributKriterienTests
    {
        [Fact]
        public void CopiedCriteria_GenerateOneExpressionPerGroup()
        {
            var kriterien = new TeilmengenAttributKriterien { bMengen0 = true, bMengenNicht0 = true, bMitAusmass = true, bPreiseNicht0 = true };
            // The expressions are generated on the copy, so the expected values only appear if the
            // copy constructor carried every flag across.
            var zusammenfassung = new TeilmengenAttributKriterien(kriterien);

            zusammenfassung.GenerateFilterExpressions();

            // Both quantity flags are set but bMengenPer is not, so the result is "*ohneW",
            // matching the (true, true, false) case below.
            Assert.Equal("*ohneW", zusammenfassung.FilterExpressionMengen);
            Assert.Equal("#0.00", zusammenfassung.FilterExpressionPreise);
            Assert.Equal(">0", zusammenfassung.FilterExpressionAusmasse);
        }

        [Theory]
        [InlineData(true, true, true, "*")]
        [InlineData(true, true, false, "*ohneW")]
        [InlineData(true, false, true, "=0.000/W")]
        [InlineData(true, false, false, "=0.000")]
        [InlineData(false, true, true, "#0.000/W")]
        [InlineData(false, true, false, "#0.000")]
        [InlineData(false, false, true, "W")]
        [InlineData(false, false, false, "keine")]
        public void Mengen(bool mengen0, bool mengenNicht0, bool mengenPer, string expected)
        {
            var k = new TeilmengenAttributKriterien { bMengen0 = mengen0, bMengenNicht0 = mengenNicht0, bMengenPer = mengenPer };
            k.GenerateFilterExpressions();
            Assert.Equal(expected, k.FilterExpressionMengen);
        }

        [Theory]
        [InlineData(true, true, "*", "*")]
        [InlineData(true, false, "=0.00", "0")]
        [InlineData(false, true, "#0.00", ">0")]
        [InlineData(false, false, "keine", "keine")]
        public void PreiseUndAusmasse(bool erstes, bool zweites, string preise, string ausmasse)
        {
            // One pair of flags drives both the price group and the dimension group; for example,
            // setting only the first flag gives "=0.00" for prices and "0" for dimensions.
            var k = new TeilmengenAttributKriterien { bPreise0 = erstes, bPreiseNicht0 = zweites, bOhneAusmass = erstes, bMitAusmass = zweites };
            k.GenerateFilterExpressions();
            Assert.Equal(preise, k.FilterExpressionPreise);
            Assert.Equal(ausmasse, k.FilterExpressionAusmasse);
        }
    }
}
