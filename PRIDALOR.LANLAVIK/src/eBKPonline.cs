/*
 * Converts a downloaded cost-structure tree into positions of an eBKPKatalog. Read checks the
 * document type and stores the structure type, language, version and titles. It then walks every
 * top-level node through Traverse. Traverse builds a position number from the structure type, the
 * version year and the node's level code. It adds the node's title as search title and its cost
 * definition as text lines, then recurses into the children. Errors are shown per node and skip
 * only that subtree.
 */
using System;
using System.Windows;
using DrareBex.PRIDALOR.CRBProdServer;

namespace PRIDALOR.LANLAVIK
{
    public class eBKPonline
    {
        #region online access

        public void Read(eBKP_Structure bs, int structureType, IDokument dok)
        {
            eBKPKatalog ebkp = dok as eBKPKatalog;
            if (ebkp == null)
                throw new ArgumentException(String.Format("dok vom Typ {0} wird hier erwartet", typeof(eBKPKatalog)));

            // The structure type is kept on the catalog and is also passed to every Traverse call
            // for its position numbers.
            ebkp.LanlavikBkpTyp = structureType;

            //Sprachcode aktualisieren
            string sprachcode = new SPConline().getSprachcode(bs.language);
            // An existing language code is kept, and the downloaded one is used only when the
            // catalog has none.
            if (ebkp.Sprachcode.Length == 0)
                ebkp.Sprachcode = sprachcode;

            //akt. Version/Jahr übernehmen
            ebkp.Versionsjahr.Jahr4 = bs.version.ToString("D4");

            //Header-Daten erstellen
            ebkp.Titel = bs.title;
            ebkp.Kurztitel = bs.abbreviatedTitle;

            for (int i=0; i<bs.subNodes.Length; i++)
            {
                Traverse(bs.subNodes[i], structureType, dok);
            }
            dok = ebkp as IDokument;
        }
        public void Traverse(eBKP_Node node, int structureType, IDokument dok)
        {
            try
            {
                eBKPKatalog ebkp = dok as eBKPKatalog;

                // For structure type 5 the raw number starts with "05", then "01", then the
                // two-character version-year code, then the level code. It is then replaced by the
                // FormatiertToBkpIntern result.
                IPositionsnummer posNum = new Positionsnummer(String.Format("{0:D2}{1}{2}{3}", 
                    structureType,"01", ebkp.Versionsjahr.Jahr2, node.levelCode));
                posNum.Posnum = posNum.FormatiertToBkpIntern();

                eBKPPosition pos = ebkp.eBKPElemente.AddNewPosition(posNum);

                ITextzeile textzeile = new Textzeile();
                textzeile.VariableNr = "00";
                textzeile.ZeileNr = "01";
                textzeile.AlternativGruppe = "";
                textzeile.BeginnEintrag = "";
                textzeile.Text = node.title;
                // The title becomes a single fixed line of the search title. The position text
                // comes only from the cost definition.
                pos.Suchtiteltext.AddTextzeile(textzeile);

                if (node.costDefinition != null)
                {
                    string[] aTeile;
                    string[] sep = new string[] { "\n" };
                    int iZeilenNr = 0;
                    // Each newline-separated part becomes its own numbered line, "01", "02", …,
                    // and no publication code is set on them.
                    aTeile = node.costDefinition.Split(sep, StringSplitOptions.None);
                    foreach (string strZeile in aTeile)
                    {
                        iZeilenNr++;
                        textzeile = new Textzeile();
                        textzeile.Text = strZeile;
                        textzeile.VariableNr = "00";
                        textzeile.ZeileNr = iZeilenNr.ToString("D2");
                        textzeile.AlternativGruppe = "";
                        pos.Postext.AddTextzeile(textzeile);
                    }
                }
                // The node is committed before its children are walked.
                ebkp.eBKPElemente.UpdatePosition(pos);

                if (node.subNodes != null)
                {
                    for (int i = 0; i < node.subNodes.Length; i++)
                        Traverse(node.subNodes[i], structureType, dok);
                }
            }
            catch (Exception e)
            {
                // A failing node and its subtree are skipped, while its siblings are still
                // processed.
                MessageBox.Show(e.StackTrace, e.Message);
            }
        }

        #endregion
    }
}
