/*
 * Runs the context-data calls of WebServAccessor over HTTP against the Python server that the
 * ContextDataStub fixture starts once for this class. It checks that each answer lands in the
 * right properties. After the login, every call sends the same session token, chapter, language,
 * version and revision, and a position is given as main position, sub-position and variable, with
 * null for any part not used. Each test opens its own WebServAccessor in a using block, so it is
 * disposed after its calls.
 */
using System.IO;
using PRIDALOR.CRBService;
using PRIDALOR.LANLAVIK;
using Xunit;

namespace LanlavikTests
{
    /// <summary>
    /// The context-data REST calls of WebServAccessor, run against the local stand-in
    /// (stubs/contextdata) that App.config points them at. The stand-in holds chapter 241, German,
    /// version 2020, revision 1: eco data for position 111 variable 2, revision data for 112.100.
    /// </summary>
    public class KontextdatenServiceTests : IClassFixture<ContextDataStub>
    {
        // The stand-in refuses every login, so the data routes are called with a token of our own.
        private const string Session = "test-session";
        /// <summary>
        /// These identify the single data set the server holds; every call below sends all of them.
        /// </summary>
        private const int Chapter = 241, Version = 2020, Revision = 1;
        private const string Language = "de";

        /// <summary>
        /// Kept to find the server's data folder when the downloaded eco file is compared.
        /// </summary>
        private readonly ContextDataStub d_stub;

        /// <summary>
        /// xunit passes the one shared fixture instance. Through IClassFixture the server starts
        /// before the first test of the class and stops after the last.
        /// </summary>
        public KontextdatenServiceTests(ContextDataStub stub)
        {
            d_stub = stub;
        }

        [Fact]
        public void LoginWithLui_IsRefused_GivesNoSessionToken()
        {
            // A refused login gives an empty string, not null and not an exception.
            using (var ws = new WebServAccessor())
                Assert.Equal("", ws.HttpGet_authWithLui("LUI", "SIGNATURE"));
        }

        [Fact]
        public void EcoCalls_ReturnTheChapterAndPositionData()
        {
            using (var ws = new WebServAccessor())
            {
                var chapter = ws.HttpGet_eco_contextDataPositionsForChapter(Session, Chapter, Language, Version, Revision);
                // The first chapter entry has no main position. The second is position 111,
                // variable 2, with no sub-position.
                Assert.Equal(2, chapter.positions.Length);
                Assert.Null(chapter.positions[0].npkHPosition);
                Assert.Equal("Eco-Devis Kennzeichnungen für Kapitel 241", chapter.positions[0].shortDescription);
                Assert.Equal(111, chapter.positions[1].npkHPosition);
                Assert.Null(chapter.positions[1].npkUPosition);
                Assert.Equal(2, chapter.positions[1].npkVariable);
                Assert.Equal("E", chapter.positions[1].mark);
                Assert.Equal("Lösemittelfrei nach Eco-Devis", chapter.positions[1].ecoText);

                // "E_SOLL_" keys fill the E_SOLL_ fields, "e_SOLL_" keys the ee_SOLL_ fields.
                var rating = ws.HttpGet_eco_ecoDataRatingForPosition(Session, Chapter, Language, Version, Revision, 111, null, 2);
                Assert.Equal("m2", rating.Funktionseinheit);
                Assert.Equal("ohne Biozide", rating.E_SOLL_Biozide);
                Assert.Equal("Biozide unter 0.1 %", rating.ee_SOLL_Biozide);
                Assert.Equal("lösemittelfrei", rating.E_SOLL_Loesemittelemission);
                Assert.Equal("lösemittelarm", rating.ee_SOLL_Loesemittelemission);
                Assert.Equal("lösemittelfrei", rating.IST_Loesemittelemission);
                // A field that has no value in the answer stays null.
                Assert.Null(rating.E_SOLL_Graue_Energie);

                // ConvertAll maps the comparisons to their Material names, so the expected array
                // also checks their order.
                var comparison = ws.HttpGet_eco_ecoDataComparisonForPosition(Session, Chapter, Language, Version, Revision, 111, null, 2);
                Assert.Equal(new[] { "Alkydharzgrundierung", "Dispersionsgrundierung" },
                             System.Array.ConvertAll(comparison.comparisons, c => c.Material));
                Assert.Equal(1, comparison.comparisons[0].npkVariable);

                var files = ws.HttpGet_eco_contextFileMetadataForPosition(Session, Chapter, Language, Version, Revision, 111, null, 2);
                Assert.Equal("application/pdf", files.fileMetadata[0].mimeType);
                Assert.Equal("Merkblatt_Grundierung.pdf", files.fileMetadata[0].fileName);
                // This fileUUID is the one EcoFile_IsWrittenToTheGivenFile downloads.
                Assert.Equal("6f1c2a4e-0b7d-4e59-9a3f-2d8e1c5b7a90", files.fileMetadata[0].fileUUID);

                var links = ws.HttpGet_eco_contextDataLinksForPosition(Session, Chapter, Language, Version, Revision, 111, null, 2);
                Assert.Equal("Eco-Devis Merkblatt Grundierungen", links.links[0].description);
                Assert.Equal("https://eco.example/merkblatt/grundierungen", links.links[0].link);
            }
        }

        [Fact]
        public void RevisionCalls_ReturnTheChapterAndPositionData()
        {
            using (var ws = new WebServAccessor())
            {
                var chapter = ws.HttpGet_revision_contextDataPositionsForChapter(Session, Chapter, Language, Version, Revision);
                // Assert.Single also checks that there is exactly one position.
                var position = Assert.Single(chapter.positions);
                Assert.Equal(112, position.npkHPosition);
                Assert.Equal(100, position.npkUPosition);
                Assert.Null(position.npkVariable);
                Assert.Equal("K", position.mark);

                // The revision data sits on sub-position 112.100 with no variable, so the calls
                // pass 112, 100 and null.
                var details = ws.HttpGet_revision_revisionDetailsForPosition(Session, Chapter, Language, Version, Revision, 112, 100, null);
                Assert.Equal("Die Masseinheit der Unterposition 112.100 lautet m2, nicht m.", details.longDescription);
                Assert.Equal("Grundierung auf Beton, Fläche in m2.", details.replacementText);

                var files = ws.HttpGet_revision_contextFileMetadataForPosition(Session, Chapter, Language, Version, Revision, 112, 100, null);
                Assert.Equal("0d93b7c2-58e1-4a6f-b214-7c6e9f3a1d55", files.fileMetadata[0].fileUUID);
                Assert.Equal("Korrektur_241_112.pdf", files.fileMetadata[0].fileName);

                var links = ws.HttpGet_revision_contextDataLinksForPosition(Session, Chapter, Language, Version, Revision, 112, 100, null);
                Assert.Equal("https://revision.example/npk/241", links.links[0].link);
            }
        }

        [Fact]
        public void UnknownPosition_GivesNull()
        {
            // An unknown position, 999, gives null rather than throwing.
            using (var ws = new WebServAccessor())
                Assert.Null(ws.HttpGet_eco_ecoDataRatingForPosition(Session, Chapter, Language, Version, Revision, 999, null, null));
        }

        [Fact]
        public void EcoFile_IsWrittenToTheGivenFile()
        {
            // GetTempFileName creates an empty file that the download must fill with the served
            // bytes.
            string target = Path.GetTempFileName();
            try
            {
                // FileName is the target path on disk; FileUUID selects the file on the server.
                var datei = new KontextdatenInformationsdatei
                {
                    MimeType = "application/pdf",
                    FileName = target,
                    FileUUID = "6f1c2a4e-0b7d-4e59-9a3f-2d8e1c5b7a90",
                };
                using (var ws = new WebServAccessor())
                    ws.HttpGet_eco_file(Session, datei);
                // The server keeps the eco file as FileUUID plus ".pdf" under data/eco/files, and
                // the written file must match it byte for byte.
                Assert.Equal(File.ReadAllBytes(Path.Combine(d_stub.DataFolder, "eco", "files", datei.FileUUID + ".pdf")),
                             File.ReadAllBytes(target));
            }
            finally
            {
                // The temp file is removed even when an assert fails.
                File.Delete(target);
            }
        }
    }
}
