/*
 * Checks Textzeile in four ways: lines in an ArrayList sort by variable number and then by line
 * number; Clone gives an independent object with every field copied; the binary round trip keeps
 * every field, including null strings; and CompareTo rejects objects of another type, as
 * Zeilennummer's does too.
 */
using System;
using System.Collections;
using System.Linq;
using PRIDALOR.LANLAVIK;
using Xunit;

namespace LanlavikTests
{
    public class TextzeileTests
    {
        /// <summary>
        /// Sets only the three fields that the sort and text checks read; every other field keeps
        /// its default.
        /// </summary>
        private static Textzeile Zeile(string variableNr, string zeileNr, string text)
        {
            return new Textzeile { VariableNr = variableNr, ZeileNr = zeileNr, Text = text };
        }

        [Fact]
        public void Lines_SortByVariableThenLineNumber_AsPositionstextKeepsThem()
        {
            // ("00","05") must come before ("01","01") even though its line number is larger,
            // because the variable number is compared first; within "01", line "01" precedes "02",
            // so the texts join to "abc".
            var liste = new ArrayList { Zeile("01", "02", "c"), Zeile("00", "05", "a"), Zeile("01", "01", "b") };
            // ArrayList.Sort orders the elements through their own IComparable implementation, so
            // this exercises Textzeile.CompareTo.
            liste.Sort();
            Assert.Equal("abc", string.Concat(liste.Cast<ITextzeile>().Select(z => z.Text)));
        }

        [Fact]
        public void Clone_CopiesEveryField_AndOwnsItsLineNumber()
        {
            var zeile = new Textzeile
            {
                VariableNr = "02", ZeileNr = "01", AlternativGruppe = "A", BeginnEintrag = "4",
                BeginnEintrag3rdParty = "7", PubCode = "P", Text = "Beton", IsAlternVar = true
            };

            var kopie = (ITextzeile)zeile.Clone();
            // Changing the copy's line number must leave the original at "01", which shows that
            // the clone is a separate object.
            kopie.ZeileNr = "09";

            Assert.Equal("01", zeile.ZeileNr);
            Assert.Equal(new object[] { "02", "A", "4", "7", "P", "Beton", true },
                new object[] { kopie.VariableNr, kopie.AlternativGruppe, kopie.BeginnEintrag,
                    kopie.BeginnEintrag3rdParty, kopie.PubCode, kopie.Text, kopie.IsAlternVar });
        }

        [Fact]
        public void BinaryRoundTrip_KeepsEveryField_AndNullStrings()
        {
            var zeile = new Textzeile
            {
                VariableNr = "02", ZeileNr = "01", AlternativGruppe = "A", BeginnEintrag = null,
                BeginnEintrag3rdParty = "7", PubCode = null, Text = "Beton", IsAlternVar = true
            };

            // zeile.Serialize is passed as the writer, and the lambda reads the data back into a
            // fresh Textzeile through Deserialize.
            Textzeile back = D5Binary.RoundTrip(zeile.Serialize, r => { var z = new Textzeile(); z.Deserialize(r); return z; });

            // BeginnEintrag and PubCode were null going in and must come back as null, not as
            // empty strings.
            Assert.Equal(new object[] { "02", "01", "A", null, "7", null, "Beton", true },
                new object[] { back.VariableNr, back.ZeileNr, back.AlternativGruppe, back.BeginnEintrag,
                    back.BeginnEintrag3rdParty, back.PubCode, back.Text, back.IsAlternVar });
        }

        [Fact]
        public void CompareTo_OtherType_Throws()
        {
            // Comparing against a plain string must throw ArgumentException instead of returning
            // an order.
            Assert.Throws<ArgumentException>(() => Zeile("01", "01", "a").CompareTo("01"));
            Assert.Throws<ArgumentException>(() => new Zeilennummer { VariableNr = "01", ZeileNr = "01" }.CompareTo("01"));
        }
    }
}
