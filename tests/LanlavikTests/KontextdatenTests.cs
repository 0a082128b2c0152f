/*
 * Exercises the per-variable context store of a catalogue position: eco marks, corrections, PRD
 * entries and details, and attached position files, each kept under a variable key string such as
 * "03". Each test builds a fresh store, fills it through set or add calls and reads it back
 * through the matching get calls, then checks what Clone, CopyFrom, AppendFrom and EqualTo carry
 * over. Two helpers build the shared fixtures: Eco makes one eco record, and MitAnhang makes a
 * store holding one picture and one document. The last two tests turn web service records into
 * PRDProdukt and PRDDetail through their CopyFrom methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DrareBex.PRIDALOR.PRDWebServer;
using PRIDALOR.LANLAVIK;
using Xunit;

namespace LanlavikTests
{
    public class KontextdatenTests
    {
        /// <summary>
        /// Fixes both position numbers at 100 and 20, so tests vary only the variable, the mark and
        /// the text. A null text is allowed and is used to exercise the text filter of the position
        /// list.
        /// </summary>
        private static EcoDevis Eco(int variable, string mark, string ecoText)
        {
            return new EcoDevis { npkHPosition = 100, npkUPosition = 20, npkVariable = variable, Mark = mark, EcoText = ecoText };
        }

        /// <summary>
        /// Builds a store whose only content is one picture and one document under variable "01".
        /// The picture's unique file name and the document name are the two values the EqualTo
        /// tests vary; every other field stays the same between calls.
        /// </summary>
        private static KontextdatenZuPosition MitAnhang(string bild, string dokument)
        {
            var kd = new KontextdatenZuPosition();
            kd.addPosDateiZuVariable("01",
                new PictureData { Id = 1, Filename = "bild.jpg", FilenameUnique = bild },
                new Mediainfo { Name = dokument, FileName = "doc.pdf", FilenameUnique = "u-doc" });
            return kd;
        }

        /// <summary>
        /// The mark is handed over separately from the record, and lookup by mark is
        /// case-sensitive, so "e" finds nothing where only "E" was stored.
        /// </summary>
        [Fact]
        public void ContextData_AsTheCatalogueSetsThem_AndAsACopiedPositionKeepsThem()
        {
            // As NPKKatalog fills them: an eco mark and a correction of variable 03, a PRD entry of
            // the position (variable 00).
            var kd = new KontextdatenZuPosition();
            EcoDevis eco = Eco(3, "E", "Holz aus der Region");
            kd.setEcoDevisZuVariable("03", eco.Mark, eco);
            var korr = new Korrekturinformation { npkVariable = 3, Mark = "!", ShortDescription = "Menge korrigiert" };
            kd.setKorrekturinformationZuVariable("03", korr);
            kd.setPRDEintragZuVariable("00", new PRDEintrag { Mark = "P" });

            Assert.Same(eco, kd.getEcoDevisZuVariable("03", "E"));
            Assert.Null(kd.getEcoDevisZuVariable("03", "e"));
            Assert.Same(korr, kd.getKorrekturinformationZuVariable("03"));
            Assert.Equal("P", kd.getPRDEintragZuVariable("00").Mark);
            Assert.Equal("E", kd.getEcoKennzeichnungZuVariable("03"));
            // Each position list entry joins the variable key and the mark, so variable "03" with
            // mark "E" gives "03E".
            Assert.Equal(new[] { "03E" }, kd.getListOfEcoDevisKennzeichnungenZuPosition(false));

            // KatalogPosition's copy takes the eco data as new objects, not the correction or PRD.
            KontextdatenZuPosition kopie = kd.Clone();
            // The copy holds a different eco record with the same text and mark, so the original
            // and the copy share no eco object.
            Assert.NotSame(eco, kopie.getEcoDevisZuVariable("03", "E"));
            Assert.Equal(new[] { "03E" }, kopie.getListOfEcoDevisKennzeichnungenZuPosition(false));
            Assert.Equal("Holz aus der Region", kopie.getEcoTextZuVariable("03"));
            Assert.Null(kopie.getKorrekturinformationZuVariable("03"));
            Assert.Null(kopie.getPRDEintragZuVariable("00"));
        }

        /// <summary>
        /// An empty store answers every lookup with null or an empty result and accepts removes on
        /// keys it never held without throwing.
        /// </summary>
        [Fact]
        public void NoContextData_GivesNothing()
        {
            var kd = new KontextdatenZuPosition();
            Assert.Null(kd.getPRDEintragZuVariable("00"));
            Assert.Null(kd.getPRDDetailZuVariable("00"));
            Assert.Null(kd.getPosDateienZuVariable("00"));
            Assert.Null(kd.getEcoDevisZuVariable("00", "E"));
            Assert.Null(kd.getKorrekturinformationZuVariable("00"));
            Assert.Empty(kd.getPRDDetailsZuPosition());
            // The mark getters give an empty string rather than null when nothing is stored.
            Assert.Equal("", kd.getEcoKennzeichnungZuVariable("00"));
            Assert.Equal("", kd.getEcoDevisKennzeichnungenZuPosition());
            Assert.Empty(kd.getListOfEcoDevisKennzeichnungenZuPosition(false));
            kd.removePRDDetailZuVariable("00");
            kd.removePosDateienZuVariable("00");
            // Clone of an empty store yields null rather than an empty store, so a caller of Clone
            // has to handle null.
            Assert.Null(kd.Clone());
        }

        /// <summary>
        /// With both "E" and "e" stored for variable "03", the test expects "e" as that variable's
        /// mark. The position string lists each distinct mark once: "E" comes from 03 and 04 and
        /// "e" from 03, which gives "Ee".
        /// </summary>
        [Fact]
        public void EcoMarks_LowerCaseWinsPerVariable_PositionListsEachMarkOnce_TextFilterSkipsEmpty()
        {
            var kd = new KontextdatenZuPosition();
            kd.setEcoDevisZuVariable("03", "E", Eco(3, "E", "Existenz"));
            kd.setEcoDevisZuVariable("03", "e", Eco(3, "e", "Eckwert"));
            kd.setEcoDevisZuVariable("04", "E", Eco(4, "E", null));

            Assert.Equal("e", kd.getEcoKennzeichnungZuVariable("03"));
            Assert.Equal("E", kd.getEcoKennzeichnungZuVariable("04"));
            Assert.Equal("", kd.getEcoKennzeichnungZuVariable("05"));
            Assert.Equal("Ee", kd.getEcoDevisKennzeichnungenZuPosition());
            // The result is sorted ordinally before comparing, so only its content is checked and
            // not its order; in ordinal order "03E" comes before "03e".
            Assert.Equal(new[] { "03E", "03e", "04E" }, kd.getListOfEcoDevisKennzeichnungenZuPosition(false).OrderBy(s => s, StringComparer.Ordinal));
            // Passing true drops the entries whose eco record has no text, so "04E", built with a
            // null text, falls out.
            Assert.Equal(new[] { "03E", "03e" }, kd.getListOfEcoDevisKennzeichnungenZuPosition(true).OrderBy(s => s, StringComparer.Ordinal));
        }

        /// <summary>
        /// Keys "1" and "12" share a prefix. Looking up "1" must return only the text stored for
        /// "1" and must not match "12", and the absent key "2" gives an empty string.
        /// </summary>
        [Fact]
        public void EcoText_IsTheOneOfTheRequestedVariable_NotOfAVariableWhoseNumberContainsIt()
        {
            var kd = new KontextdatenZuPosition();
            kd.setEcoDevisZuVariable("1", "E", Eco(1, "E", "Variable 1"));
            kd.setEcoDevisZuVariable("12", "E", Eco(12, "E", "Variable 12"));

            Assert.Equal("Variable 1", kd.getEcoTextZuVariable("1"));
            Assert.Equal("Variable 12", kd.getEcoTextZuVariable("12"));
            Assert.Equal("", kd.getEcoTextZuVariable("2"));
        }

        [Fact]
        public void EcoDevis_CloneAndCopy_KeepEveryField_AndOwnTheirLists()
        {
            EcoDevis eco = Eco(3, "E", "Holz aus der Region");
            eco.Type = "T"; eco.ShortDescription = "kurz"; eco.Note = "Hinweis";
            eco.Funktionseinheit = "m2"; eco.Bemerkungen = "Bemerkung";
            eco.Rating.Add(new EcoDevisKriterien { Material = "Holz" });
            eco.Comparisons.Add(new EcoDevisKriterien { Material = "Beton" });

            // The Clone method and the copy constructor go through the same checks, one after the
            // other.
            foreach (EcoDevis kopie in new[] { eco.Clone(), new EcoDevis(eco) })
            {
                Assert.Equal(new object[] { 3, "T", "E", "kurz", "Holz aus der Region", "Hinweis", "m2", "Bemerkung" },
                    new object[] { kopie.npkVariable, kopie.Type, kopie.Mark, kopie.ShortDescription, kopie.EcoText,
                        kopie.Note, kopie.Funktionseinheit, kopie.Bemerkungen });
                Assert.Equal(new[] { "Holz" }, kopie.Rating.Select(k => k.Material));
                Assert.Equal(new[] { "Beton" }, kopie.Comparisons.Select(k => k.Material));
                // NPKKatalog clears and refills the lists in place.
                kopie.Rating.Clear();
                kopie.Comparisons.Clear();
                Assert.Single(eco.Rating);
                Assert.Single(eco.Comparisons);
            }
        }

        /// <summary>
        /// A detail and an entry are kept under the same variable key.
        /// </summary>
        [Fact]
        public void PRDEntryAndDetail_ShareTheVariableKey_AndRemoveDropsIt()
        {
            var kd = new KontextdatenZuPosition();
            var detail = new PRDDetail { Id = "4711" };
            kd.setPRDDetailZuVariable("02", detail);

            Assert.Same(detail, kd.getPRDDetailZuVariable("02"));
            Assert.Null(kd.getPRDEintragZuVariable("02"));
            Assert.Equal(new[] { detail }, kd.getPRDDetailsZuPosition());
            // Once a detail sits under "02", setting an entry under that key is expected to throw
            // ArgumentException, even though reading the entry there gives null.
            Assert.Throws<ArgumentException>(() => kd.setPRDEintragZuVariable("02", new PRDEintrag()));

            // Removing the key is expected to clear the detail both from the single lookup and
            // from the position-wide list.
            kd.removePRDDetailZuVariable("02");
            Assert.Null(kd.getPRDDetailZuVariable("02"));
            Assert.Empty(kd.getPRDDetailsZuPosition());
        }

        [Fact]
        public void PositionFiles_AccumulatePerVariable_AndRemoveDropsThem()
        {
            var kd = new KontextdatenZuPosition();
            kd.addPosDateiZuVariable("01", new PictureData { Filename = "a.jpg" }, null);
            // Each add call appends to the variable's file set. Either argument may be null, and a
            // null argument adds nothing, so these two calls leave exactly one picture and one
            // document.
            kd.addPosDateiZuVariable("01", null, new Mediainfo { Name = "Datenblatt" });

            PosDateien dateien = kd.getPosDateienZuVariable("01");
            Assert.Equal("a.jpg", dateien.PosPictures.Single().Filename);
            Assert.Equal("Datenblatt", dateien.PosDocuments.Single().Name);

            kd.removePosDateienZuVariable("01");
            Assert.Null(kd.getPosDateienZuVariable("01"));
        }

        [Fact]
        public void Clone_CopiesFilesDeeply_AndOnlyTheTickedProductDetails()
        {
            KontextdatenZuPosition kd = MitAnhang("u-bild", "Datenblatt");
            var detail = new PRDDetail { Id = "4711", NpkPos = new[] { "241.100" } };
            // Only the checked text module is expected to survive Clone; the unchecked one is
            // dropped.
            detail.Textmodules.Add(new Textmodule { Title = "gewählt", IsChecked = true });
            detail.Textmodules.Add(new Textmodule { Title = "nicht gewählt" });
            kd.setPRDDetailZuVariable("01", detail);

            KontextdatenZuPosition kopie = kd.Clone();

            PosDateien dateien = kopie.getPosDateienZuVariable("01");
            // The copied picture is a new object that keeps the same unique file name.
            Assert.NotSame(kd.getPosDateienZuVariable("01").PosPictures[0], dateien.PosPictures[0]);
            Assert.Equal("u-bild", dateien.PosPictures[0].FilenameUnique);
            Assert.Equal("Datenblatt", dateien.PosDocuments[0].Name);
            PRDDetail detailKopie = kopie.getPRDDetailZuVariable("01");
            Assert.NotSame(detail, detailKopie);
            Assert.Equal("4711", detailKopie.Id);
            Assert.Equal(new[] { "241.100" }, detailKopie.NpkPos);
            Assert.Equal(new[] { "gewählt" }, detailKopie.Textmodules.Select(t => t.Title));
        }

        [Fact]
        public void CopyFrom_CopiesTheChosenKinds_AppendFrom_SharesThem()
        {
            var quelle = new KontextdatenZuPosition();
            EcoDevis eco = Eco(3, "E", "Existenz");
            eco.WebLinks.Add(new KontextdatenWeblink { Link = "http://eco.example" });
            quelle.setEcoDevisZuVariable("03", "E", eco);
            var korr = new Korrekturinformation { npkVariable = 3, Mark = "!", ShortDescription = "kurz", LongDescription = "lang", ReplacementText = "neu" };
            quelle.setKorrekturinformationZuVariable("03", korr);
            var eintrag = new PRDEintrag { Mark = "P" };
            quelle.setPRDEintragZuVariable("00", eintrag);

            var kopie = new KontextdatenZuPosition();
            // With the flags true, false, false, true, the test expects the eco data and the
            // correction to come across as new objects, the eco web links in a list of their own,
            // and no PRD entry.
            kopie.CopyFrom(quelle, true, false, false, true);
            EcoDevis ecoKopie = kopie.getEcoDevisZuVariable("03", "E");
            Assert.NotSame(eco, ecoKopie);
            Assert.Equal(new[] { "03E" }, kopie.getListOfEcoDevisKennzeichnungenZuPosition(false));
            Assert.Equal("http://eco.example", ecoKopie.WebLinks.Single().Link);
            Assert.NotSame(eco.WebLinks, ecoKopie.WebLinks);
            Korrekturinformation korrKopie = kopie.getKorrekturinformationZuVariable("03");
            Assert.NotSame(korr, korrKopie);
            Assert.Equal(new object[] { 3, "!", "kurz", "lang", "neu" },
                new object[] { korrKopie.npkVariable, korrKopie.Mark, korrKopie.ShortDescription, korrKopie.LongDescription, korrKopie.ReplacementText });
            Assert.Null(kopie.getPRDEintragZuVariable("00"));

            var nichts = new KontextdatenZuPosition();
            // With only the third flag set and a source that holds no files or details, the
            // target's Verzeichnis is expected to stay null.
            nichts.CopyFrom(quelle, false, false, true, false);
            Assert.Null(nichts.Verzeichnis);

            var angehaengt = new KontextdatenZuPosition();
            // AppendFrom with only the second flag set is expected to hand over the same PRD entry
            // object, not a copy, and no eco data.
            angehaengt.AppendFrom(quelle, false, true, false, false, false);
            Assert.Same(eintrag, angehaengt.getPRDEintragZuVariable("00"));
            Assert.Null(angehaengt.getEcoDevisZuVariable("03", "E"));
        }

        [Fact]
        public void EqualTo_ComparesPositionFilesBothWays_AndProductDetailsNeverEqual()
        {
            // The picture's unique file name and the document name must both match. The two
            // one-sided cases against an empty store show that the comparison fails whichever side
            // is empty.
            Assert.True(MitAnhang("u-bild", "Datenblatt").EqualTo(MitAnhang("u-bild", "Datenblatt")));
            Assert.False(MitAnhang("u-bild", "Datenblatt").EqualTo(MitAnhang("u-anders", "Datenblatt")));
            Assert.False(MitAnhang("u-bild", "Datenblatt").EqualTo(MitAnhang("u-bild", "Prospekt")));
            Assert.False(MitAnhang("u-bild", "Datenblatt").EqualTo(new KontextdatenZuPosition()));
            Assert.False(new KontextdatenZuPosition().EqualTo(MitAnhang("u-bild", "Datenblatt")));

            KontextdatenZuPosition mitDetail = MitAnhang("u-bild", "Datenblatt");
            // Once the store holds a product detail, it is not equal even to itself.
            mitDetail.setPRDDetailZuVariable("02", new PRDDetail());
            Assert.False(mitDetail.EqualTo(mitDetail));
        }

        [Fact]
        public void ServiceProduct_CopiesIntoPRDProdukt_WithShortNpkNumbersAndLinks()
        {
            var produkt = new PRDProdukt();
            produkt.CopyFrom(new prd
            {
                id = "p1", name = "Dämmplatte", npkPos = new[] { "241000", "241045" }, infoAddCert = true,
                productPictureId = 7, supplierId = "s9", supplierName = "Lieferant", supplierPictureId = 8
            });

            // The test expects the numbers to come back regrouped: "241000" becomes "241" and
            // "241045" becomes "241.045".
            Assert.Equal(new[] { "241", "241.045" }, produkt.NpkPos);
            Assert.Equal(new object[] { "p1", "Dämmplatte", true, 7, "s9", "Lieferant", 8 },
                new object[] { produkt.Id, produkt.Name, produkt.InfoAddCert, produkt.ProductPictureId,
                    produkt.SupplierId, produkt.SupplierName, produkt.SupplierPictureId });
            // The name link and the supplier link are expected to be built from the product id and
            // the supplier id, each with a language query.
            Assert.Equal("http://prd.catalog.example/product_detail/p1?language=de", produkt.NameLink);
            Assert.Equal("http://prd.catalog.example/company_detail/s9?language=de", produkt.SupplierLink);

            var ohneNummern = new PRDProdukt();
            // A record without an npkPos array gives an empty NpkPos, not null.
            ohneNummern.CopyFrom(new prd { id = "p2" });
            Assert.Empty(ohneNummern.NpkPos);
        }

        [Fact]
        public void ServiceDetail_CopiesOnlyTheChosenGroups_IntoPRDDetail()
        {
            var det = new prdDetail
            {
                id = "p1", name = "Dämmplatte", description = "Beschreibung", supplierId = "s9", supplierName = "Lieferant",
                supplierTown = "Zürich", textmodules = new[] { new textmodule { title = "T", text = "Text" } },
                prevPictures = new[] { 11 }, pictures = new[] { 12 },
                infoAddDescriptionList = new[] { new mediaInfo { name = "Beschrieb", id = 1, filename = "b.pdf", mimetype = "application/pdf" } },
                infoAddCADList = new[] { new mediaInfo { name = "CAD" } },
                infoAddMLVList = new[] { new mediaInfo { name = "MLV" } },
                infoAddMoreList = new[] { new mediaInfo { name = "Mehr" } },
                infoAddCertList = new[] { new mediaInfo { name = "Zertifikat" } }
            };

            var basis = new PRDDetail();
            // The five flags pick the groups to copy. With true, false, true, false, true the test
            // expects the base data, the text modules and all info lists, but no supplier data and
            // no full pictures.
            basis.CopyFrom(det, true, false, true, false, true);
            Assert.Equal(new object[] { "p1", "Dämmplatte", "Beschreibung", null },
                new object[] { basis.Id, basis.Name, basis.Description, basis.SupplierName });
            Textmodule tm = basis.Textmodules.Single();
            // Copied text modules start unchecked.
            Assert.Equal(new object[] { "T", "Text", false }, new object[] { tm.Title, tm.Text, tm.IsChecked });
            Assert.Empty(basis.FullPictures);
            Mediainfo mi = basis.InfoAddDescriptionList.Single();
            Assert.Equal(new object[] { "Beschrieb", 1, "b.pdf", "application/pdf" }, new object[] { mi.Name, mi.Id, mi.FileName, mi.MimeType });
            Assert.Equal(new[] { "CAD", "MLV", "Mehr", "Zertifikat" },
                new[] { basis.InfoAddCADList, basis.InfoAddMLVList, basis.InfoAddMoreList, basis.InfoAddCertList }.Select(l => l.Single().Name));
            Assert.Equal("http://prd.catalog.example/product_detail/p1?language=de", basis.NameLink);

            var lieferant = new PRDDetail();
            // The opposite flags bring in the supplier data and both picture arrays, with each
            // full picture id turned into a picture object. They leave out the id, the text
            // modules, the description list and the name link.
            lieferant.CopyFrom(det, false, true, false, true, false);
            Assert.Equal(new object[] { null, "s9", "Lieferant", "Zürich" },
                new object[] { lieferant.Id, lieferant.SupplierId, lieferant.SupplierName, lieferant.SupplierTown });
            Assert.Empty(lieferant.Textmodules);
            Assert.Empty(lieferant.InfoAddDescriptionList);
            Assert.Equal(new[] { 11 }, lieferant.PrevPictures);
            Assert.Equal(new[] { 12 }, lieferant.FullPictures.Select(p => p.Id));
            Assert.Null(lieferant.NameLink);
        }
    }
}
