/*
 * Checks how chapters get sorted by number. Each NPKChapterShort is wrapped in a ValueKeyPair
 * keyed by its number, ArraySorter sorts the pair array in ascending order, and the chapters are
 * read back from d_aData. Pairs compare by key alone.
 */
using System.Linq;
using DrareBex.PRIDALOR.CRBProdServer;
using PRIDALOR.CRBService;
using Xunit;

namespace LanlavikTests
{
    public class WebServAccessorSorterTests
    {
        [Fact]
        public void Chapters_SortedByNumber_AsGetNPKChaptersDoes()
        {
            NPKChapterShort[] received = new[] { "241", "102", "113", "111" }
                .Select(n => new NPKChapterShort { number = n }).ToArray();

            var vkPairs = received.Select(c => new WebServAccessor.ValueKeyPair(c.number, c)).ToArray();
            WebServAccessor.ArraySorter<WebServAccessor.ValueKeyPair>.SortAscending(vkPairs);
            // The chapters come back through d_aData, so the sorted result holds the same objects
            // that went in, now in key order.
            NPKChapterShort[] sorted = vkPairs.Select(p => (NPKChapterShort)p.d_aData).ToArray();

            Assert.Equal(new[] { "102", "111", "113", "241" }, sorted.Select(c => c.number));
            // The received array keeps its original order, because only the pair array is sorted.
            Assert.Equal("241", received[0].number);
            // The first sorted entry is the very object that was at index 1 ("102"), not a copy of
            // it.
            Assert.Same(received[1], sorted[0]);
        }

        [Fact]
        public void ValueKeyPair_ComparesByKeyOnly()
        {
            var a = new WebServAccessor.ValueKeyPair("111", "a");
            // Equal keys compare as 0 even though the data differ ("a" against "b").
            Assert.Equal(0, a.CompareTo(new WebServAccessor.ValueKeyPair("111", "b")));
            Assert.True(a.CompareTo(new WebServAccessor.ValueKeyPair("112", "a")) < 0);
            Assert.True(new WebServAccessor.ValueKeyPair("112", "a").CompareTo(a) > 0);
        }
    }
}
