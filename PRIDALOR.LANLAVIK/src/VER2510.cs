/*
 * Reads chapter edition records from a stream decoded as code page 850. For an NPKKatalog it only
 * checks the expected line against the last Kapitelverzeichnis entry. For an NPKVerzeichnis, a
 * target position with an earlier year takes the line's year and chapter key, and the years
 * applied must all agree with one document year.
 */
using System;
using System.IO;
using System.Text;

namespace PRIDALOR.LANLAVIK
{
    public class VER2510 : NPKDT
    {
        public override void Read(Stream s, IDokument dok)
        {
            string l, aisNum, aisSprach, aisAusgjahre, aisSlc, aisNumNext;
            string nextAisSlc = "";

            if (dok is NPKKatalog)
            {
                // The expected key is laid out like a line's first six characters: chapter, first
                // character of Sprachcode, then Jahr2.
                nextAisSlc = this.Kapitel.ToString().Substring(0, 3) + this.Sprachcode.Substring(0, 1) +
                                 ((NPKKatalog)dok).Versionsjahr.Jahr2;
            }

            KapitelPosition reference = null;
            // nextVerz holds the previous found target key, and aktuellerAusgjahr the last applied
            // year not yet checked.
            string nextVerz = "";
            string aktuellerAusgjahr = "";

            System.Text.Encoding cp850 = System.Text.Encoding.GetEncoding(850);
            StreamReader sr = new StreamReader(s, cp850);
            while ((l = sr.ReadLine()) != null)
            {
                //Einlesen der einzelnen Dateiabschnitte
                aisNum = l.Substring(0, 3);
                aisSprach = l.Substring(3, 1);

                //Sprache einmalig im Verzeichnis speichern
                if (dok is NPKVerzeichnis)
                    if (((NPKVerzeichnis)dok).Sprachcode.Length == 0)
                        ((NPKVerzeichnis)dok).Sprachcode = aisSprach;

                // Each line needs at least twelve characters, since characters 6 to 11 are read
                // below.
                aisAusgjahre = l.Substring(4, 2);
                aisNumNext = l.Substring(10, 2);
                aisSlc = l.Substring(0, 6);
                string aisNextSlc = l.Substring(6, 6);

                // A catalogue ignores every other line; this one's target key must equal the last
                // entry's Posnum, or reading stops.
                if (nextAisSlc.Length > 0 && nextAisSlc.CompareTo(aisSlc) == 0)
                {
                    //Kapitel ist ein Kapitelverzeichnis
                    IPosition verz = ((NPKKatalog)dok).Kapitelverzeichnis.GetPosition(((NPKKatalog)dok).Kapitelverzeichnis.Count - 1);
                    if (verz.Posnum.Posnum.CompareTo(aisNextSlc) != 0)
                        throw (new InvalidDataException("Kapitelausgabe nicht (mehr) gültig?"));
                }
                else if (nextAisSlc.Length == 0)
                {
                    // This branch casts to NPKVerzeichnis; lines whose target is not in the
                    // directory are skipped and leave nextVerz unchanged.
                    IPositionsnummer nextposnum = new Positionsnummer(aisNextSlc);
                    IPositionsnummer kpositionsnummer = new Positionsnummer(aisSlc);
                    reference = ((NPKVerzeichnis)dok).Kapitelverzeichnis.GetPosition(nextposnum);
                    if (reference != null)
                    {
                        // When the target key changes, the year collected for the previous chapter
                        // is checked, if one was collected. The first collected year becomes the
                        // document year, and any other year throws.
                        if (nextVerz.Length > 0 && nextVerz.CompareTo(aisNextSlc) != 0 && aktuellerAusgjahr.Length > 0)
                        {
                            //neu hinzugekommenes Kapitel,
                            //das aktuelle Versionsjahr speichern
                            if (((NPKVerzeichnis)dok).Versionsjahr.Jahr2.Length == 0)
                                ((NPKVerzeichnis)dok).Versionsjahr.Jahr2 = aktuellerAusgjahr;

                            // The document year was just set if it was empty, so this only throws
                            // when two chapters bring different years.
                            if (((NPKVerzeichnis)dok).Versionsjahr.Jahr2.CompareTo(aktuellerAusgjahr) != 0)
                            {
                                throw (new ArgumentException("Versionsjahr muss für alle Kapitel gleich sein"));
                            }
                            aktuellerAusgjahr = "";
                        }

                        Jahreszahl ausgabe = new Jahreszahl();
                        ausgabe.Jahr2 = aisAusgjahre;

                        // Only a strictly later edition updates the position; an equal or later
                        // stored year records no year.
                        if (reference.Versionsjahr.Jahr4.CompareTo(ausgabe.Jahr4) < 0)
                        {
                            // Changes are made to the position EditPosition hands back by
                            // reference, and a false result aborts the read.
                            if (((NPKVerzeichnis)dok).Kapitelverzeichnis.EditPosition(ref reference))  //weil nach EditPosition die Position neu erzeugt wird
                            {
                                reference.Versionsjahr.Jahr2 = aisAusgjahre;
                                reference.Kapnum = kpositionsnummer;
                                ((NPKVerzeichnis)dok).Kapitelverzeichnis.UpdatePosition(reference, null);
                            }
                            else
                                throw new OperationCanceledException("Kapitel kann nicht editiert werden");

                            aktuellerAusgjahr = aisAusgjahre;
                        }
                        nextVerz = aisNextSlc;
                    }
                }
            }
            // The last target's year gets the same check here; a catalogue collects no year and
            // skips this block.
            if (aktuellerAusgjahr.Length > 0)
            {
                //neu hinzugekommenes Kapitel,
                //das aktuelle Versionsjahr speichern
                if (((NPKVerzeichnis)dok).Versionsjahr.Jahr2.Length == 0)
                    ((NPKVerzeichnis)dok).Versionsjahr.Jahr2 = aktuellerAusgjahr;

                if (((NPKVerzeichnis)dok).Versionsjahr.Jahr2.CompareTo(aktuellerAusgjahr) != 0)
                {
                    throw (new ArgumentException("Versionsjahr muss für alle Kapitel gleich sein"));
                }
            }
        }
    }
}
