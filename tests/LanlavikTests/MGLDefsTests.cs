/*
 * Checks the sorted code lists used for classifications: merging single codes from a source list,
 * marking and removing unused codes, finding codes that clash when case is ignored, and looking up
 * eCode values. A helper builds a source list with codes C01 and C02, carrying a given
 * classification, source and edition. Tests merge from such a source into an empty or prefilled
 * target. One test wraps the target in AllMGLDefs to show that a merged code is visible through
 * its KostenArtDefs member, and the closing theory checks which pairs of type and source count as
 * standard.
 */
using PRIDALOR.LANLAVIK;
using Xunit;

namespace LanlavikTests
{
    public class MGLDefsTests
    {
        /// <summary>
        /// This is the source in the tests where a merge from a second edition is rejected.
        /// </summary>
        private const string EbkpH = "http://resources.lanlavik.ch/classifications/eBKP-H";

        private static MGLDefsSortedList Quelle(string classification, string source, string edition)
        {
            var quelle = new MGLDefsSortedList { Classification = classification, Name = "Gliederung " + edition, Source = source, Edition = edition };
            quelle.Add("C01", new MGLDef { Title = "Baugrube", eCode = "C1", Primary = true });
            quelle.Add("C02", new MGLDef { Title = "Fundament", eCode = "C2" });
            return quelle;
        }

        [Fact]
        public void MergedCodesAreLookedUp_AndUnusedOnesRemoved()
        {
            var quelle = Quelle(cGliederungsart.KostenArt, EbkpH, "2012");
            var ziel = new MGLDefsSortedList { Classification = cGliederungsart.KostenArt };
            var all = new AllMGLDefs(ziel, new MGLDefsSortedList(), new MGLDefsSortedList(), new MGLDefsSortedList(),
                                     new MGLDefsSortedList(), new MGLDefsSortedList(), new MGLDefsSortedList());
            string msg;

            // The first merge into the empty target also takes over the source's Source and
            // Edition.
            Assert.True(ziel.MergeNewItem(quelle, "C02", out msg));
            Assert.True(ziel.MergeNewItem(quelle, "C01", out msg));
            Assert.Equal("", msg);
            Assert.Equal(EbkpH, ziel.Source);
            Assert.Equal("2012", ziel.Edition);
            Assert.Equal("C2", all.KostenArtDefs.GeteCode("C02"));
            // A merged item is a copy: changing its title in the target leaves the source's title
            // unchanged.
            ziel["C02"].Title = "geändert";
            Assert.Equal("Fundament", quelle["C02"].Title);

            // MarkAsUsed(false) clears the flag on every item first, so only C02, which is flagged
            // again, survives RemoveUnusedItems.
            ziel.MarkAsUsed(false);
            ziel["C02"].Used = true;
            ziel.RemoveUnusedItems();
            Assert.Equal(new[] { "C02" }, ziel.Keys);
        }

        [Fact]
        public void MergeNewItem_OtherEditionRejectedOnlyForStandardClassification()
        {
            string msg;
            var standard = new MGLDefsSortedList { Classification = cGliederungsart.KostenArt };
            standard.MergeNewItem(Quelle(cGliederungsart.KostenArt, EbkpH, "2012"), "C01", out msg);

            // Once edition 2012 of the standard source is in the list, a merge from edition 2020
            // fails, names the kept edition in the message and adds nothing.
            Assert.False(standard.MergeNewItem(Quelle(cGliederungsart.KostenArt, EbkpH, "2020"), "C02", out msg));
            Assert.Contains("2012", msg);
            Assert.False(standard.ContainsKey("C02"));
            Assert.Equal("2012", standard.Edition);

            const string eigene = "http://example.org/eigene";
            var parametrisch = new MGLDefsSortedList { Classification = cGliederungsart.KostenArt };
            parametrisch.MergeNewItem(Quelle(cGliederungsart.KostenArt, eigene, "1"), "C01", out msg);

            // With a source that is not the standard one, a newer edition is accepted and replaces
            // the list's edition.
            Assert.True(parametrisch.MergeNewItem(Quelle(cGliederungsart.KostenArt, eigene, "2"), "C02", out msg));
            Assert.Equal("", msg);
            Assert.Equal("2", parametrisch.Edition);
            Assert.True(parametrisch.ContainsKey("C02"));
        }

        [Fact]
        public void MergeNewItem_ExistingCodeTakesTitleAndPrimary_CodeMissingInSourceAddsNothing()
        {
            string msg;
            var ziel = new MGLDefsSortedList { Classification = cGliederungsart.ObjPos };
            ziel.Add("C01", new MGLDef { Title = "alt", eCode = "X" });
            var quelle = Quelle(cGliederungsart.ObjPos, "", "");

            // A code that already exists keeps its own eCode but takes the source's title and
            // Primary flag.
            Assert.True(ziel.MergeNewItem(quelle, "C01", out msg));
            Assert.Equal("Baugrube", ziel["C01"].Title);
            Assert.True(ziel["C01"].Primary);
            Assert.Equal("X", ziel.GeteCode("C01"));

            // A code missing from the source still returns true but adds nothing.
            Assert.True(ziel.MergeNewItem(quelle, "C99", out msg));
            Assert.False(ziel.ContainsKey("C99"));
        }

        [Fact]
        public void DuplicatesIgnoringCase_InCodesAndAfterRenames()
        {
            var liste = new MGLDefsSortedList();
            liste.Add("A1", new MGLDef { eCode = "E1" });
            liste.Add("B1", new MGLDef { eCode = "E2" });
            string oldCode, newCode, oldeCode, neweCode;

            Assert.False(liste.IsDuplicateNoCase("A1"));
            Assert.False(liste.HasDuplicatesNoCase(new MGLDefsRenameList(), out oldCode, out newCode, out oldeCode, out neweCode));

            var rename = new MGLDefsRenameList { new MGLDefRename { Code = "B1", NewCode = "a1" } };
            // Renaming B1 to "a1" clashes with A1 when case is ignored. The out values name the
            // two clashing codes and leave the eCode pair empty.
            Assert.True(liste.HasDuplicatesNoCase(rename, out oldCode, out newCode, out oldeCode, out neweCode));
            Assert.Equal(new[] { "A1", "a1", "", "" }, new[] { oldCode, newCode, oldeCode, neweCode });

            liste["B1"].eCode = "e1";
            // The clashing eCodes E1 and e1 fill only the eCode pair of the out values.
            Assert.True(liste.HasDuplicatesNoCase(new MGLDefsRenameList(), out oldCode, out newCode, out oldeCode, out neweCode));
            Assert.Equal(new[] { "", "", "E1", "e1" }, new[] { oldCode, newCode, oldeCode, neweCode });

            liste.Add("a1", new MGLDef());
            Assert.True(liste.IsDuplicateNoCase("A1"));
            // The empty code is not reported as a duplicate.
            Assert.False(liste.IsDuplicateNoCase(""));
        }

        [Fact]
        public void GeteCode_EmptyForUnknownEmptyCodeOrNullECode()
        {
            var liste = new MGLDefsSortedList();
            liste.Add("A1", new MGLDef { eCode = null });
            // Each of these cases returns an empty string rather than null: a null eCode, an
            // unknown code and a null code.
            Assert.Equal("", liste.GeteCode("A1"));
            Assert.Equal("", liste.GeteCode("B1"));
            Assert.Equal("", liste.GeteCode(null));
        }

        /// <summary>
        /// The same EKG source counts as standard for ElementArt but not for KostenArt, so the
        /// result depends on the type and the source together.
        /// </summary>
        [Theory]
        [InlineData(cGliederungsart.KostenArt, "https://resources.lanlavik.ch/classifications/eBKP-T/2012", true)]
        [InlineData(cGliederungsart.KostenArt, "https://resources.lanlavik.ch/classifications/EKG", false)]
        [InlineData(cGliederungsart.ElementArt, "https://resources.lanlavik.ch/classifications/EKG", true)]
        [InlineData(cGliederungsart.EinrTyp, "https://resources.lanlavik.ch/classifications/BKP", false)]
        public void IsStandardGliederungLANLAVIK_ByTypeAndSource(string art, string source, bool expected)
        {
            Assert.Equal(expected, cGliederungsart.IsStandardGliederungLANLAVIK(art, source));
        }
    }
}
