using System;
using System.IO;
using System.Text;

namespace PRIDALOR.LANLAVIK
{
    public class NPK251V : NPKDT
    {
        public override void Read(Stream s, IDokument dok)
        {
            string l;

            string ammVariableNr;
            string ammZeileNr;
            string ammPreisNr;
            string ammMengeneinheit;
            string ammKzAlternativ;
            string ammPubCodeKzTheme;
            string ammBeginnEintrag;
            string ammText;

            string ammNextPreisNr = "";
            KatalogPosition pos = null;

            System.Text.Encoding cp850 = System.Text.Encoding.GetEncoding(850);
            // The file is read with code page 850 so that the text fields decode correctly.
            StreamReader sr = new StreamReader(s, cp850);
            while ((l = sr.ReadLine()) != null)
            {
                //Einlesen der einzelnen Dateiabschnitte
                ammPreisNr = l.Substring(0, 12);
                ammVariableNr = l.Substring(12, 2);
                ammZeileNr = l.Substring(14, 2);
                ammKzAlternativ = l.Substring(16, 1);
                ammMengeneinheit = l.Substring(17, 2);
                ammPubCodeKzTheme = l.Substring(19, 2);
                ammBeginnEintrag = l.Substring(21, 2);
                // Every line needs at least 23 characters or Substring throws.
                ammText = l.Substring(23);

                //AMMSatz erzeugen
                ITextzeile amm = new Textzeile();  
                // Same layout as NPK2510: characters 12 and 13 are the variable, 14 and 15 the
                // line number.
                amm.VariableNr = ammVariableNr;
                amm.ZeileNr = ammZeileNr;
                amm.AlternativGruppe = ammKzAlternativ;
                amm.PubCode = ammPubCodeKzTheme;
                amm.BeginnEintrag = ammBeginnEintrag;
                amm.Text = ammText;

                // Lines are grouped by their 12-character price number, so the file must be sorted
                // by it.
                if (ammNextPreisNr != ammPreisNr)
                {
                    //Die Position erzeugen
                    this.PrepareNewPosition(ref ammPreisNr, ref ammNextPreisNr, ref pos, ((NPKKatalog)dok).Anwendung);

                    // The position's unit comes from characters 17 and 18, as in NPK2510, and only
                    // the first line of a group sets it.
                    pos.Mengeneinheit = ammMengeneinheit;
                    pos.Postext.AddTextzeile(amm);
                }
                else
                {
                    //Keine neue Position, den Positionstext updaten
                    pos.Postext.AddTextzeile(amm);
                }
            }
            // Traverse runs only when at least one line was read.
            if (pos != null)
            {
                ((NPKKatalog)dok).Anwendung.UpdatePosition(pos, null);
                ((NPKKatalog)dok).Traverse();
            }
        }
    }
}
