/*
 * Checks Hinweistexte, which holds one hint text for the position and one per variable key. Each
 * slot can be set only once, reads back empty or null when never set, and keeps its value through
 * a binary write and read with D5Binary.RoundTrip.
 */
using System;
using PRIDALOR.LANLAVIK;
using Xunit;

namespace LanlavikTests
{
    public class HinweistexteTests
    {
        [Fact]
        public void HintTexts_PerPositionAndVariable_SurviveBinaryFile()
        {
            // As NPK2530 and NPKonline set them: the position's own text and one per variable.
            var hinweise = new Hinweistexte();
            hinweise.setHinweistextZuPosition("Zur Position");
            hinweise.setHinweistextZuVariable("03", "Zeile 1\nZeile 2");
            // A null text for variable 04 must come back as null, not empty, so the stored form
            // has to keep the null.
            hinweise.setHinweistextZuVariable("04", null);

            // RoundTrip also reads its end marker, so a field that is written but not read, or
            // read but not written, fails here.
            Hinweistexte back = D5Binary.RoundTrip(hinweise.Serialize, r => { var h = new Hinweistexte(); h.Deserialize(r); return h; });

            Assert.Equal("Zur Position", back.getHinweistextZuPosition());
            Assert.Equal("Zeile 1\nZeile 2", back.getHinweistextZuVariable("03"));
            Assert.Null(back.getHinweistextZuVariable("04"));
            Assert.True(string.IsNullOrEmpty(back.getHinweistextZuVariable("05")));
        }

        [Fact]
        public void NoHintText_GivesNoText_AndSettingOneTwiceThrows()
        {
            var hinweise = new Hinweistexte();
            Assert.True(string.IsNullOrEmpty(hinweise.getHinweistextZuPosition()));
            Assert.True(string.IsNullOrEmpty(hinweise.getHinweistextZuVariable("01")));

            hinweise.setHinweistextZuPosition("a");
            hinweise.setHinweistextZuVariable("01", "b");
            // A second set for the same slot throws, and the first value stays, as the next two
            // asserts show.
            Assert.Throws<ArgumentException>(() => hinweise.setHinweistextZuPosition("c"));
            Assert.Throws<ArgumentException>(() => hinweise.setHinweistextZuVariable("01", "d"));
            Assert.Equal("a", hinweise.getHinweistextZuPosition());
            Assert.Equal("b", hinweise.getHinweistextZuVariable("01"));
        }
    }
}
