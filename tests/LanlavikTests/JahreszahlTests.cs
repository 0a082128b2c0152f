/*
 * Holds the shared binary round-trip helper D5Binary and the tests of Jahreszahl. Jahreszahl takes
 * a year as two digits (Jahr2) or four (Jahr4), always keeps both forms in step, and refuses years
 * outside 1980 to 2079.
 */
using System;
using System.IO;
using PRIDALOR.LANLAVIK;
using PRIDALOR.LIB;
using Xunit;

namespace LanlavikTests
{
    /// <summary>
    /// Binary round trip through BinaryWriterD5/BinaryReaderD5; an end marker written after the
    /// object must be read back right after it, so writer and reader agree on every field.
    /// </summary>
    internal static class D5Binary
    {
        public static T RoundTrip<T>(Action<BinaryWriterD5> write, Func<BinaryReaderD5, T> read)
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriterD5(stream);
            write(writer);
            // The end marker goes after the object so the reader can check it stopped exactly
            // where the object ended.
            writer.Write("END");
            writer.Flush();
            // The stream is rewound because the reader starts at the current position.
            stream.Position = 0;
            var reader = new BinaryReaderD5(stream);
            T result = read(reader);
            // If Deserialize reads fewer or more bytes than Serialize wrote, the reader does not
            // land on "END", and either this assert or ReadString fails.
            Assert.Equal("END", reader.ReadString());
            return result;
        }
    }

    public class JahreszahlTests
    {
        [Fact]
        public void ReleaseYear_GivesTwoDigitYear_AndSurvivesBinaryFile()
        {
            // As NPKonline.Read: the service's release year goes into Jahr4, Jahr2 into the number.
            var jahr = new Jahreszahl();
            // 2012 formatted with D4 gives "2012", whose two-digit form is "12".
            jahr.Jahr4 = 2012.ToString("D4");
            Assert.Equal("12", jahr.Jahr2);

            // Jahreszahl.Deserialize is static and returns the object, so it passes directly as
            // the read function.
            Jahreszahl back = D5Binary.RoundTrip(jahr.Serialize, Jahreszahl.Deserialize);
            Assert.Equal("12", back.Jahr2);
            Assert.Equal("2012", back.Jahr4);
        }

        /// <summary>
        /// Two digits 80..99 map to 1980..1999 and 00..79 to 2000..2079, so "80" gives 1980 and
        /// "79" gives 2079.
        /// </summary>
        [Theory]
        [InlineData("80", "1980")]
        [InlineData("79", "2079")]
        public void Jahr2_MapsIntoThe1980To2079Window(string jj, string jjjj)
        {
            var jahr = new Jahreszahl();
            jahr.Jahr2 = jj;
            Assert.Equal(jj, jahr.Jahr2);
            Assert.Equal(jjjj, jahr.Jahr4);
        }

        /// <summary>
        /// "2000" gives "00", the last two digits, not an error.
        /// </summary>
        [Theory]
        [InlineData("1999", "99")]
        [InlineData("2000", "00")]
        public void Jahr4_GivesTwoDigitsOfItsCentury(string jjjj, string jj)
        {
            var jahr = new Jahreszahl();
            jahr.Jahr4 = jjjj;
            Assert.Equal(jj, jahr.Jahr2);
            Assert.Equal(jjjj, jahr.Jahr4);
        }

        /// <summary>
        /// "100" is refused as Jahr2, and 1979 and 2080 lie just outside the window as Jahr4.
        /// </summary>
        [Theory]
        [InlineData(true, "100")]
        [InlineData(false, "1979")]
        [InlineData(false, "2080")]
        public void YearOutsideWindow_Throws(bool zweistellig, string wert)
        {
            var jahr = new Jahreszahl();
            if (zweistellig)
                Assert.Throws<ArgumentException>(() => jahr.Jahr2 = wert);
            else
                Assert.Throws<ArgumentException>(() => jahr.Jahr4 = wert);
        }
    }
}
