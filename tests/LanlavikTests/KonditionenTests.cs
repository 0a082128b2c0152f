/*
 * Checks the Konditionen list and its Kondition items: ID and level numbering, order kept by
 * level, lookup by name, by type and value and by index, the reset of computed values, and the
 * links a condition carries. IdsInListOrder reads the list back through CountKonditionen and
 * GetKondition(i). Each order assertion therefore shows the stored order, not a sorted view.
 */
using System;
using System.Linq;
using PRIDALOR.LANLAVIK;
using Xunit;

namespace LanlavikTests
{
    public class KonditionenTests
    {
        private static int[] IdsInListOrder(Konditionen liste)
        {
            return Enumerable.Range(0, liste.CountKonditionen).Select(i => liste.GetKondition(i).ConditionID).ToArray();
        }

        [Fact]
        public void NewConditionsTakeNextIdAndLevel_AndAreFoundByName()
        {
            var liste = new Konditionen();
            // On an empty list the next ID and the next level both start at 1. After three adds
            // each is one above the highest used, here 4.
            Assert.Equal(1, liste.GetNextID());
            Assert.Equal(1, liste.GetNextLevel());

            foreach (string name in new[] { "Rabatt", "Skonto", "Mehrwertsteuer" })
            {
                liste.AddKondition(new Kondition { ConditionID = liste.GetNextID(), Level = liste.GetNextLevel(), Name = name });
            }

            Assert.Equal(new[] { 1, 2, 3 }, IdsInListOrder(liste));
            Assert.Equal(4, liste.GetNextID());
            Assert.Equal(4, liste.GetNextLevel());
            // Find ignores case: "sKONTO" finds Skonto. The next test shows it also matches part
            // of a name, as "mwst" finds "MWSt 8%".
            Assert.Equal(2, liste.Find("sKONTO").ConditionID);
            // IndexOf matches on ConditionID alone: a new Kondition with only ID 2 set finds the
            // stored one at index 1.
            Assert.Equal(1, liste.IndexOf(new Kondition { ConditionID = 2 }));
        }

        [Fact]
        public void AddKeepsLevelOrder_SortByIdAndSortByLevelReorder()
        {
            var liste = new Konditionen();
            // Added with IDs 1, 2, 3 and levels 3, 1, 2, the items are stored by level, so the IDs
            // read 2, 3, 1. SortByID and SortByLevel switch between the two orders.
            liste.AddKondition(new Kondition { ConditionID = 1, Level = 3, Name = "Mehrwertsteuer" });
            liste.AddKondition(new Kondition { ConditionID = 2, Level = 1, Name = "Rabatt" });
            liste.AddKondition(new Kondition { ConditionID = 3, Level = 2, Name = "Skonto" });
            Assert.Equal(new[] { 2, 3, 1 }, IdsInListOrder(liste));

            liste.SortByID();
            Assert.Equal(new[] { 1, 2, 3 }, IdsInListOrder(liste));

            liste.SortByLevel();
            Assert.Equal(new[] { 2, 3, 1 }, IdsInListOrder(liste));
        }

        [Fact]
        public void Find_ByNamePartOrByTypeAndValue_NullWhenNoneMatches()
        {
            var liste = new Konditionen();
            liste.AddKondition(new Kondition { ConditionID = 1, Level = 1, Name = "Rabatt", ConditionType = eKonditionArt.Rabatt, ConditionValue = 8.00M });
            liste.AddKondition(new Kondition { ConditionID = 2, Level = 2, Name = "MWSt 8%", ConditionType = eKonditionArt.Mehrwertsteuer, ConditionValue = 8.00M });

            Assert.Equal(2, liste.Find("mwst").ConditionID);
            Assert.Null(liste.Find("Skonto"));
            // Lookup by type and value needs both to match. Mehrwertsteuer at 8 is found and at
            // 7.7 it is not, while Rabatt, also worth 8, is never returned for this type.
            Assert.Equal(2, liste.GetKondition(eKonditionArt.Mehrwertsteuer, 8M).ConditionID);
            Assert.Null(liste.GetKondition(eKonditionArt.Mehrwertsteuer, 7.7M));
            // GetKondition with one int is an index, not an ID. Index 2 is one past the last of
            // two items, so it gives null instead of throwing, although ID 2 exists.
            Assert.Null(liste.GetKondition(2));
            Assert.Equal(-1, liste.IndexOf(new Kondition { ConditionID = 9 }));
        }

        [Fact]
        public void RechnenReset_ZeroesEveryComputedValue_KeepsConditionValue()
        {
            var ko = new Kondition { ConditionID = 1, Level = 1, ConditionValue = 5M, NetConditionValue = 100M, ConditionAmount = 5M, GrossConditionValue = 105M, NetConditionValueP = 100M };
            var liste = new Konditionen();
            liste.AddKondition(ko);

            liste.RechnenReset();

            // Every decimal? property of Kondition counts as a computed value. Exactly 16 are
            // expected, so adding or removing one means changing RechnenReset and this count
            // together.
            var computed = typeof(Kondition).GetProperties().Where(p => p.PropertyType == typeof(decimal?)).ToList();
            Assert.Equal(16, computed.Count);
            foreach (var p in computed)
            {
                Assert.True(0M == (decimal?)p.GetValue(ko), p.Name);
            }
            // ConditionValue keeps its 5, which also shows it is not one of the decimal?
            // properties zeroed above.
            Assert.Equal(5M, ko.ConditionValue);
        }

        [Fact]
        public void Links_NoneOrOnlyEmptyLinksApplyEverywhere_CloneSharesLinks()
        {
            var ko = new Kondition { ConditionID = 1, Level = 1, Name = "Rabatt" };
            // With no links, and with only an empty Konditionszuordnung, IsLinkedTo(null, null) is
            // true and IsLinkedToTeilmenge false. GetLink past the end gives null.
            Assert.True(ko.IsLinkedTo(null, null));
            Assert.False(ko.IsLinkedToTeilmenge);
            Assert.Null(ko.GetLink(0));

            var link = new Konditionszuordnung();
            ko.AddLink(link);
            Assert.Equal(1, ko.CountLink);
            Assert.True(ko.IsLinkedTo(null, null));
            Assert.False(ko.IsLinkedToTeilmenge);

            // Clone copies the link list but not the links. The clone holds the same
            // Konditionszuordnung object, and adding to the clone leaves the original's count at
            // 1.
            var clone = (Kondition)ko.Clone();
            Assert.Same(link, clone.GetLink(0));
            clone.AddLink(new Konditionszuordnung());
            Assert.Equal(1, ko.CountLink);
        }
    }
}
