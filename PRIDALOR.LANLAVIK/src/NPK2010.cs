/*
 * Reads fixed-width catalog text lines, read with code page 850, into an NPKKatalog's positions.
 * Each line begins with a 12-character position number, and consecutive lines with the same number
 * belong to one position. When the number changes, PrepareNewPosition commits the open position
 * and fetches or creates the next one. NPK2510 fills position texts and units, and NPK2520 fills
 * search titles. After the last line the open position is committed and the catalog is traversed.
 * dok must be an NPKKatalog or the casts throw.
 */
using System;
using System.Text;
using System.Windows;
using System.IO;
using PRIDALOR.LIB;

namespace PRIDALOR.LANLAVIK
{
    public class NPK2010
    {
        private string sprachcode;
        private IPositionsnummer kapitel;
        public string Sprachcode { get { return sprachcode; } set { sprachcode = value; } }
        public IPositionsnummer Kapitel { get { return kapitel; } set { kapitel = value; } }
    }
    public abstract class NPKDT : NPK2010
    {
        #region read
        /// <summary>
        /// posnumOld == "" means no position is open yet, so the first call commits nothing. A
        /// number already in positionen is opened through EditPosition, which may replace pos
        /// through the ref. A new number is added. The caller must commit the last position itself.
        /// </summary>
        protected void PrepareNewPosition<TPosition>(ref string posnum, ref string posnumOld, ref TPosition pos, IPositionen<TPosition> positionen)
        {
            if (posnumOld != "")
            {
                // update previous position
                positionen.UpdatePosition(pos, null);
            }
            posnumOld = posnum;
            IPositionsnummer p = new Positionsnummer(posnum);
            pos = positionen.GetPosition(p);
            if (pos == null)
            {
                pos = positionen.AddNewPosition(p);
            }
            else
            {
                positionen.EditPosition(ref pos);
            }
        }
        public virtual void Read(Stream s, IDokument dok)
        {
        }
        #endregion

    }
    public class NPK2510 : NPKDT
    {
        public override void Read(Stream s, IDokument dok)
        {
            string line, posnum;
            string posnumOld = "";
            string sprachcode, variable, zeilenNummer, altGruppe, unit, pubCode, beginnEintrag, titel;
            KatalogPosition pos = null;
            Encoding cp850 = Encoding.GetEncoding(850);
            // Every line must be at least 23 characters long, or one of the Substring calls below
            // throws.
            StreamReader sr = new StreamReader(s, cp850);
            while ((line = sr.ReadLine()) != null)
            {
                posnum = line.Substring(0, 12);
                // The language code is the fourth character of the position number. The two-digit
                // year code is characters five and six, the same layout NPKonline builds from
                // number, language and year.
                sprachcode = line.Substring(3, 1);
                // A language code already set on the catalog is kept, so only the first line can
                // set it.
                if (((NPKKatalog)dok).Sprachcode.Length == 0)
                    ((NPKKatalog)dok).Sprachcode = sprachcode;
                variable = line.Substring(12, 2);
                zeilenNummer = line.Substring(14, 2);
                altGruppe = line.Substring(16, 1);
                unit = line.Substring(17, 2);
                pubCode = line.Substring(19, 2);
                beginnEintrag = line.Substring(21, 2);
                titel = line.Substring(23);
                ITextzeile textzeile = new Textzeile();
                textzeile.VariableNr = variable;
                textzeile.ZeileNr = zeilenNummer;
                textzeile.AlternativGruppe = altGruppe;
                textzeile.PubCode = pubCode;
                textzeile.BeginnEintrag = beginnEintrag;
                textzeile.Text = titel;

                // PositionNew: "add position" or "update position"
                if (posnum != posnumOld)
                {
                    // add/update pos
                    PrepareNewPosition(ref posnum, ref posnumOld, ref pos, ((NPKKatalog)dok).Positionen);
                    // The unit comes only from the first line of each position, and later lines
                    // with the same number only add text lines.
                    pos.Mengeneinheit = unit;
                    pos.Postext.AddTextzeile(textzeile);

                    // The year is taken from the first line that opens a position, and only while
                    // the catalog has none yet.
                    if (((NPKKatalog)dok).Versionsjahr.Jahr2.Length == 0)
                    {
                        ((NPKKatalog)dok).Versionsjahr.Jahr2 = line.Substring(4, 2);
                    }
                }
                else
                {
                    pos.Postext.AddTextzeile(textzeile);
                }
            }
            // pos stays null for an empty stream, and then nothing is committed and the catalog is
            // not traversed.
            if (pos != null)
            {
                ((NPKKatalog)dok).Positionen.UpdatePosition(pos, null);
                ((NPKKatalog)dok).Traverse();
            }
        }
    }

    public class NPK2520 : NPKDT
    {
        public override void Read(Stream s, IDokument dok)
        {
            string line, posnum;
            string posnumOld = "";
            string variable, zeilenNummer, titel;
            KatalogPosition pos = null;

            Encoding cp850 = Encoding.GetEncoding(850);
            // Here lines need at least 16 characters.
            StreamReader sr = new StreamReader(s, cp850);
            while ((line = sr.ReadLine()) != null)
            {
                posnum = line.Substring(0, 12);
                variable = line.Substring(12, 2);
                zeilenNummer = line.Substring(14, 2);
                titel = line.Substring(16);
                ITextzeile textzeile = new Textzeile();
                textzeile.VariableNr = variable;
                textzeile.ZeileNr = zeilenNummer;
                textzeile.AlternativGruppe = "";
                textzeile.PubCode = "";
                textzeile.BeginnEintrag = "";
                textzeile.Text = titel;

                // PositionNew: "add position" or "update position"
                if (posnum != posnumOld)
                {
                    // add/update pos
                    PrepareNewPosition(ref posnum, ref posnumOld, ref pos, ((NPKKatalog)dok).Positionen);
                    // Only the first line of each position becomes its search title. Further lines
                    // with the same number are read and then dropped, because there is no else
                    // branch.
                    pos.Suchtiteltext.AddTextzeile(textzeile);
                }
            }
            if (pos != null)
            {
                ((NPKKatalog)dok).Positionen.UpdatePosition(pos, null);
                ((NPKKatalog)dok).Traverse();
            }
        }
    }
}
