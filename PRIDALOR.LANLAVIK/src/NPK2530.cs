using System.Collections.Generic;
using System.IO;
using System.Text;

namespace PRIDALOR.LANLAVIK
{
    public class NPK2530 : NPKDT
    {
        public override void Read(Stream s, IDokument dok)
        {
            string l;

            string ailtestnr;
            string ailnextnr = "";

            string ailvariablenr;
            string ailzeilenr;
            string ailalternativgruppe;
            string ailpubcode;
            string ailbeginneintrag;
            string ailtext;

            KatalogPosition pos = null;
            // Die Zeilen des Hinweistextes der aktuellen Position, je Variable mit "\n" verbunden
            Dictionary<string, string> hinweise = new Dictionary<string, string>();

            System.Text.Encoding cp850 = System.Text.Encoding.GetEncoding(850);
            // Code page 850 must be requested explicitly, since the StreamReader default is UTF-8
            // and would misread the accented characters.
            StreamReader sr = new StreamReader(s, cp850);
            // Consecutive lines with the same 12-character number belong to one position, so the
            // file must be sorted by that number. Scattered lines would create a new position per
            // run.
            while ((l = sr.ReadLine()) != null)
            {
                //Einlesen der einzelnen Dateiabschnitte
                ailtestnr = l.Substring(0, 12);
                ailvariablenr = l.Substring(12, 2);
                ailzeilenr = l.Substring(14, 2);
                ailalternativgruppe = "";
                ailpubcode = "";
                ailbeginneintrag = "";
                // Every line needs at least 18 characters or Substring throws. Characters 16 and
                // 17 are skipped.
                ailtext = l.Substring(18);

                //AIL-Satz erzeugen
                ITextzeile ail = new Textzeile();
                ail.VariableNr = ailvariablenr;
                ail.ZeileNr = ailzeilenr;
                ail.AlternativGruppe = ailalternativgruppe;
                ail.PubCode = ailpubcode;
                ail.BeginnEintrag = ailbeginneintrag;
                ail.Text = ailtext;

                // A change of number starts a new position. Otherwise the line extends the current
                // hint text.
                if (ailtestnr != ailnextnr)
                {
                    // Die Hinweistexte der vorigen Position setzen, bevor sie gespeichert wird
                    SetHinweistexte(pos, hinweise);
                    //Die Position erzeugen für den Hinweistext
                    this.PrepareNewPosition(ref ailtestnr, ref ailnextnr, ref pos, ((NPKKatalog)dok).Positionen);
                }
                //Die Textzeile dem Hinweistext ihrer Variable hinzufügen
                string bisher;
                hinweise[ail.VariableNr] = hinweise.TryGetValue(ail.VariableNr, out bisher) ? bisher + "\n" + ail.Text : ail.Text;
            }
            // The last position is written here because no later change of number follows it. An
            // empty file leaves pos null and writes nothing.
            if (pos != null)
            {
                SetHinweistexte(pos, hinweise);
                ((NPKKatalog)dok).Positionen.UpdatePosition(pos, null);
            }
        }

        /// <summary>
        /// Stores the collected hint texts in Hinweistextdaten, as the online import does: variable
        /// "00" holds the position's own text, every other variable its own. Then clears the list.
        /// </summary>
        private static void SetHinweistexte(KatalogPosition pos, Dictionary<string, string> hinweise)
        {
            foreach (KeyValuePair<string, string> hinweis in hinweise)
            {
                if (pos.Hinweistextdaten == null)
                    pos.Hinweistextdaten = new Hinweistexte();
                if (hinweis.Key == "00")
                    pos.Hinweistextdaten.setHinweistextZuPosition(hinweis.Value);
                else
                    pos.Hinweistextdaten.setHinweistextZuVariable(hinweis.Key, hinweis.Value);
            }
            hinweise.Clear();
        }
    }
}
