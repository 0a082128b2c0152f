using System;
using System.IO;
using System.Text;

namespace PRIDALOR.LANLAVIK
{
    /// <summary>
    /// Filters unit-of-measure lines by language and creates or overwrites entries keyed by the
    /// two-character code.
    /// </summary>
    public class MEH2510 : NPK2010
    {
        //Mengeneinheitenverzeichnis einlesen
        public void Read(Stream s, NPKKatalog dok)
        {
            string l;

            string ainSprach;
            string ainMeinm;
            string ainText;

            System.Text.Encoding cp850 = System.Text.Encoding.GetEncoding(850);
            StreamReader sr = new StreamReader(s, cp850);
            while ((l = sr.ReadLine()) != null)
            {
                // Short lines are padded with spaces: an empty line matches no language, and a
                // code without text gets an empty text.
                l = l.PadRight(3);
                //Einlesen der einzelnen Dateiabschnitte
                ainSprach = l.Substring(0, 1);
                if (ainSprach.Equals(this.Sprachcode))
                {
                    ainMeinm = l.Substring(1, 2);
                    ainText = l.Substring(3);

                    //Mengeneinheitenverzeichnis updaten/erweitern
                    IMengeneinheit meh = dok.Mengeneinheiten.AddNewMengeneinheit(ainMeinm);
                    // AddNewMengeneinheit returns null for an existing code, so the entry is
                    // fetched instead and its text overwritten by the later line.
                    if (meh == null)
                        meh = dok.Mengeneinheiten.GetMengeneinheit(ainMeinm); 
                    meh.Bezeichnung = ainText;
                    //nach Änderung muss sortiert werden
                    dok.Mengeneinheiten.UpdateMengeneinheit(meh);
                }
            }
        }
    }
}
