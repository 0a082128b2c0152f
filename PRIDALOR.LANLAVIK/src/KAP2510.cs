/*
 * Reads search-title records from a stream decoded as code page 850 and attaches their text to
 * positions in the Kapitelverzeichnis of an NPKKatalog or NPKVerzeichnis. Lines are filtered by
 * their language character against Sprachcode and, for a catalogue, by their chapter code. A
 * position is prepared when the six-character key changes, and the last one is written back after
 * the loop. Any other document type reads the stream without effect and then throws
 * ArgumentException.
 */
using System;
using System.IO;
using System.Text;

namespace PRIDALOR.LANLAVIK
{
    public class KAP2510 : NPKDT
    {
        public override void Read(Stream s, IDokument dok)
        {
            string l, aisSlc, aisSprach, aisSltext;

            // These stay null unless the document is an NPKKatalog, the only case in which they
            // are compared.
            string ksuchtitel12 = null;
            string ksuchtitel34 = null;
            string ksuchtitel45 = null;
            // Empty, so the first matching line's six-character key always differs and opens a
            // position.
            string aisPosnumOld = "";

            if (dok is NPKKatalog)
            {
                //ein Kapitel hat bis zu 3 Ebenen zum Üaberschreiben
                ksuchtitel12 = this.Kapitel.ToString().Substring(0, 1) + "00";
                // For Kapitel 241 the codes are "200", "240" and "241", so lines of all three
                // levels are taken; Kapitel must print with at least three characters or Substring
                // throws.
                ksuchtitel34 = this.Kapitel.ToString().Substring(0, 2) + "0";
                ksuchtitel45 = this.Kapitel.ToString().Substring(0, 3);
            }

            ITextzeile ais;
            ITextzeile ais2;

            string aisSltext1;
            string aisSltext2;

            KatalogPosition reference = null;
            KapitelPosition reference2 = null;

            System.Text.Encoding cp850 = System.Text.Encoding.GetEncoding(850);
            StreamReader sr = new StreamReader(s, cp850);
            while ((l = sr.ReadLine()) != null)
            {
                //Einlesen der einzelnen Dateiabschnitte
                aisSlc = l.Substring(0, 3);
                // A line shorter than six characters makes these Substring calls throw
                // ArgumentOutOfRangeException.
                aisSprach = l.Substring(3, 1);
                // This is the line's own 6-character key, which is used to group lines.
                string aisPosnum = l.Substring(0, 6);

                bool isStichwort = false;
                if (dok is NPKKatalog)
                    isStichwort = aisSlc.CompareTo(ksuchtitel12) == 0 || aisSlc.CompareTo(ksuchtitel34) == 0 ||
                                   aisSlc.CompareTo(ksuchtitel45) == 0;
                else
                {
                    // In a directory every line counts; for any other document type none does, so
                    // the throw after the loop is reached.
                    if (dok is NPKVerzeichnis)
                        isStichwort = true;
                }

                // Lines in other languages are skipped entirely, so they neither open a position
                // nor interrupt a key group.
                if (aisSprach.CompareTo(this.Sprachcode) == 0)
                {
                    if (isStichwort)
                    {
                        ais = new Textzeile();
                        ais2 = new Textzeile();

                        aisSltext = l.Substring(6);
                        if (aisSltext.Length > 30)
                        {
                            aisSltext1 = l.Substring(6, 30).TrimEnd(' ');
                            aisSltext2 = l.Substring(36);
                            ais.Text = aisSltext1;
                            ais.ZeileNr = "01";
                            ais2.Text = aisSltext2;
                            ais2.ZeileNr = "02";
                        }
                        else
                        {
                            aisSltext2 = "";
                            ais.Text = aisSltext;
                            ais.ZeileNr = "01";
                        }

                        // Only the first matching line of each key adds text; later lines with the
                        // same key are read but add nothing.
                        if (aisPosnum != aisPosnumOld)
                        {
                            // The keys and the position go by reference, so PrepareNewPosition can
                            // replace the current position.
                            if (dok is NPKKatalog)
                            {
                                //Die Position erzeugen
                                this.PrepareNewPosition(ref aisPosnum, ref aisPosnumOld, ref reference,
                                    ((NPKKatalog)dok).Kapitelverzeichnis);

                                reference.Postext.AddTextzeile(ais);
                                reference.Suchtiteltext.AddTextzeile(ais);

                                if (aisSltext2.Length > 0)
                                {
                                    reference.Postext.AddTextzeile(ais2);
                                    reference.Suchtiteltext.AddTextzeile(ais2);
                                }
                            }
                            else
                            {
                                if (dok is NPKVerzeichnis)
                                {
                                    this.PrepareNewPosition(ref aisPosnum, ref aisPosnumOld, ref reference2,
                                        ((NPKVerzeichnis)dok).Kapitelverzeichnis);

                                    reference2.Postext.AddTextzeile(ais);
                                    reference2.Suchtiteltext.AddTextzeile(ais);

                                    if (aisSltext2.Length > 0)
                                    {
                                        reference2.Postext.AddTextzeile(ais2);
                                        reference2.Suchtiteltext.AddTextzeile(ais2);
                                    }
                                }
                                else
                                {
                                    throw (new ArgumentException(
                                            "Dokumenttyp für NPK2510 muss NPKVerzeichnis oder NPKKatalog sein"));
                                }
                            }
                        }
                    }
                }
            }
            // The last position is not followed by a key change inside the loop, so it is written
            // back here; nothing is written when no line matched.
            if (dok is NPKKatalog)
            {
                if (reference != null)
                {
                    ((NPKKatalog)dok).Kapitelverzeichnis.UpdatePosition(reference, null);
                    ((NPKKatalog)dok).Traverse();
                }
            }
            else
            {
                if (dok is NPKVerzeichnis)
                {
                    if (reference2 != null)
                    {
                        ((NPKVerzeichnis)dok).Kapitelverzeichnis.UpdatePosition(reference2, null);
                    }
                }
                else
                {
                    throw (new ArgumentException("Dokumenttyp für NPK2510 muss NPKVerzeichnis oder NPKKatalog sein"));
                }
            }
        }
    }
}
