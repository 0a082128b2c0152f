using System;
using System.Linq;
using System.Collections.Generic;
using PRIDALOR.LANLAVIK;
using PRIDALOR.LIB;

namespace PRIDALOR.LANLAVIK
{
    /// <summary>
    /// Zusammenstellung der Mengeneinheiten
    /// </summary>
    [Serializable]
    public class Mengeneinheiten : IMengeneinheiten
    {
        /// <summary>
        /// Liste aller vorhandenen Mengeneinheiten
        /// Key=string.Kuerzel
        /// ValueObjekt=Mengeneinheit (einfaches Objekt ohne INPC)
        /// </summary>
        private SortedList<string, IMengeneinheit> mehListe = new SortedList<string, IMengeneinheit>();
        /// <summary>
        /// Second table keyed by XML code, filled by the constructor; it is kept separate from
        /// mehListe, which is keyed by short code.
        /// </summary>
        private SortedList<string, IMengeneinheit> mehListeXML = new SortedList<string, IMengeneinheit>();
        // Kuerzel             Bezeichnung        KuerzelXML
        // hl                  Hektoliter         HLT
        // Kb                  Kübel (bucket)     BJ
        // kg                  Kilogramm          KGM
        // LE                  Leistungseinheit   UserDef              
        // l                   Liter              LTR
        // m                   Meter              MTR
        // m2                  Quadratmeter       MTK
        // kJ                  Kilojoule          KJO
        // m3                  Kubikmeter         MTQ
        // Mt                  Monate             MON
        // Pr                  Paar               PR
        // %                   Prozent            P1
        // %o                  part per thousand  NX
        // Ro                  Rolle              RO
        // S                   Sack               SA
        // St                  Stück              C62
        // h                   Stunden            HUR
        // d                   Tag                DAY
        // t                   Tonne              TNE
        // Wo                  Wochen             WEE

        #region Constructor

        #endregion

        #region Methods

        /// <summary>
        /// Fügt der Liste der vorhandenen Mengeneinheiten einen
        /// neuen Eintrag hinzu.
        /// Das Objekt wird automatisch neu erzeugt.
        /// </summary>
        /// <param name="kuerzel">Kuerzel der neuen Mengeneinheit</param>
        /// <returns>Objektinstanz der neuen Mengeneinheit</returns>
        public IMengeneinheit AddNewMengeneinheit( string kuerzel )
        {
            bool success;
            IMengeneinheit meh;

            meh = new Mengeneinheit( kuerzel );
            success = AddMengeneinheit( meh );
            if ( success == true )
                return meh;
            else
                return null;
        }

        /// <summary>
        /// Fügt der Liste der vorhandenen Mengeneinheiten einen
        /// neuen Eintrag hinzu (referenzierter Übergabeparameter).
        /// Wenn ein Kuerzel mit der angegebenen Größe bereits existiert ist
        /// das Ergebnis "false".
        /// </summary>
        /// <param name="meh">Neues Mengeneinheitenobjekt</param>
        /// <returns>Erfolg des Vorgangs (true=OK); false=Kuerzel schon vorhanden)</returns>
        private bool AddMengeneinheit( IMengeneinheit meh )
        {
            bool success = true;
            try
            {
                // SortedList.Add throws on a duplicate key, and that exception is the duplicate
                // check here; a null key also ends up as false.
                mehListe.Add( meh.Kuerzel, meh );
            }
            catch(Exception e)
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Aktualisiert ein vorhandenes Objekt
        /// </summary>
        /// <param name="meh">Zu aktualisierendes Mengeneinheitenobjekt</param>
        public bool UpdateMengeneinheit( IMengeneinheit meh )
        {
            // Entries are held by reference, so changes to an object from GetMengeneinheit already
            // show in the list.
            return true;
        }

        public IMengeneinheit GetMengeneinheit( string kuerzel )
        {
            // The indexer throws KeyNotFoundException for unknown codes rather than returning
            // null.
            return mehListe[ kuerzel ];
        }

        /// <summary>
        /// Finda a mengeneinheit given the XML-kuerzel
        /// </summary>
        /// <param name="kuerzelXML">KuerzelXML of the mengeneinheit</param>
        /// <returns>Mengeneinheit or null.</returns>
        public IMengeneinheit GetMengeneinheitXML( string kuerzelXML )
        {
            IMengeneinheit meh;
            mehListeXML.TryGetValue( kuerzelXML, out meh );
            return meh;
        }

        /// <summary>
        /// Get the XML_kuerzel of the mengeneinheit which is identified by "kuerzel".
        /// </summary>
        /// <param name="kuerzel">Kuerzel of the mengeneinheit</param>
        /// <returns>The KuerzelXML or "" if it does not exist in mehListeXML.</returns>
        public string GetKuerzelXML( string kuerzel )
        {
            string xmlKuerzel = "";
            // A linear scan by short code because this table is keyed by XML code; the last match
            // wins, and an unknown code gives "".
            for ( int i = 0; i < mehListeXML.Count; i++ )
            {
                if ( mehListeXML.Values[ i ].Kuerzel.CompareTo( kuerzel ) == 0 )
                {
                    xmlKuerzel = mehListeXML.Values[ i ].KuerzelXML;
                }
            }
            return xmlKuerzel;
        }

        /// <summary>
        /// Calling this a second time throws on the first duplicate key, and so does calling it
        /// after Deserialize filled the list.
        /// </summary>
        public void FillMengeneinheiten()
        {
            IMengeneinheit meh;
            // Single-letter codes are padded with a blank to two characters ("l ", "m ", "S "),
            // and lookups must use the same padding.
            meh = new Mengeneinheit( "hl" );
            meh.Bezeichnung = "Hektoliter";
            mehListe.Add( meh.Kuerzel, meh );

            meh = new Mengeneinheit( "Kb" );
            meh.Bezeichnung = "Kübel";
            mehListe.Add( meh.Kuerzel, meh );

            // Kr, gl and pl exist only here and have no XML code, so GetKuerzelXML returns "" for
            // them.
            meh = new Mengeneinheit( "Kr" );
            meh.Bezeichnung = "Karrette";
            mehListe.Add( meh.Kuerzel, meh );

            meh = new Mengeneinheit( "kg" );
            meh.Bezeichnung = "Kilogramm";
            mehListe.Add( meh.Kuerzel, meh );

            meh = new Mengeneinheit( "LE" );
            meh.Bezeichnung = "Leistungseinheit";
            mehListe.Add( meh.Kuerzel, meh );

            meh = new Mengeneinheit( "l " );
            meh.Bezeichnung = "Liter";
            mehListe.Add( meh.Kuerzel, meh );

            meh = new Mengeneinheit( "m " );
            meh.Bezeichnung = "Meter";
            mehListe.Add( meh.Kuerzel, meh );

            meh = new Mengeneinheit( "m2" );
            meh.Bezeichnung = "Quadratmeter";
            mehListe.Add( meh.Kuerzel, meh );

            meh = new Mengeneinheit( "kJ" );
            meh.Bezeichnung = "Kilojoule";
            mehListe.Add( meh.Kuerzel, meh );

            meh = new Mengeneinheit( "m3" );
            meh.Bezeichnung = "Kubikmeter";
            mehListe.Add( meh.Kuerzel, meh );

            meh = new Mengeneinheit( "Mt" );
            meh.Bezeichnung = "Monate";
            mehListe.Add( meh.Kuerzel, meh );

            meh = new Mengeneinheit( "Pr" );
            meh.Bezeichnung = "Paar";
            mehListe.Add( meh.Kuerzel, meh );

            meh = new Mengeneinheit( "% " );
            meh.Bezeichnung = "Prozent";
            mehListe.Add( meh.Kuerzel, meh );

            meh = new Mengeneinheit( "%o" );
            meh.Bezeichnung = "Promille";
            mehListe.Add( meh.Kuerzel, meh );

            meh = new Mengeneinheit( "Ro" );
            meh.Bezeichnung = "Rolle";
            mehListe.Add( meh.Kuerzel, meh );

            meh = new Mengeneinheit( "S " );
            meh.Bezeichnung = "Sack";
            mehListe.Add( meh.Kuerzel, meh );

            meh = new Mengeneinheit( "St" );
            meh.Bezeichnung = "Stück";
            mehListe.Add( meh.Kuerzel, meh );

            meh = new Mengeneinheit( "gl" );
            meh.Bezeichnung = "Global";
            mehListe.Add( meh.Kuerzel, meh );

            meh = new Mengeneinheit( "pl" );
            meh.Bezeichnung = "Pauschal";
            mehListe.Add( meh.Kuerzel, meh );

            meh = new Mengeneinheit( "h " );
            meh.Bezeichnung = "Stunden";
            mehListe.Add( meh.Kuerzel, meh );

            meh = new Mengeneinheit( "d " );
            meh.Bezeichnung = "Tag";
            mehListe.Add( meh.Kuerzel, meh );

            meh = new Mengeneinheit( "t " );
            meh.Bezeichnung = "Tonne";
            mehListe.Add( meh.Kuerzel, meh );

            meh = new Mengeneinheit( "Wo" );
            meh.Bezeichnung = "Wochen";
            mehListe.Add( meh.Kuerzel, meh );
        }


        /// <summary>
        /// The constructor fills only the XML table; mehListe stays empty until FillMengeneinheiten
        /// or Deserialize runs.
        /// </summary>
        public Mengeneinheiten()
        {
            IMengeneinheit meh;

            meh = new Mengeneinheit( "hl" );
            meh.BezeichnungXML = "Hektoliter";
            meh.KuerzelXML = "HLT";
            // Keys here are XML codes, which must be unique; a second unit sharing a code would
            // throw.
            mehListeXML.Add( meh.KuerzelXML, meh );

            meh = new Mengeneinheit( "Kb" );
            meh.BezeichnungXML = "Kübel (bucket)";
            meh.KuerzelXML = "BJ";
            mehListeXML.Add( meh.KuerzelXML, meh );

            meh = new Mengeneinheit( "kg" );
            meh.BezeichnungXML = "Kilogramm";
            meh.KuerzelXML = "KGM";
            mehListeXML.Add( meh.KuerzelXML, meh );

            meh = new Mengeneinheit( "LE" );
            meh.BezeichnungXML = "Leistungseinheit";
            meh.KuerzelXML = "UserDef";
            mehListeXML.Add( meh.KuerzelXML, meh );

            // The short codes must match the padded keys in mehListe exactly, or GetKuerzelXML
            // will not find them.
            meh = new Mengeneinheit( "l " );
            meh.BezeichnungXML = "Liter";
            meh.KuerzelXML = "LTR";
            mehListeXML.Add( meh.KuerzelXML, meh );

            meh = new Mengeneinheit( "m " );
            meh.BezeichnungXML = "Meter";
            meh.KuerzelXML = "MTR";
            mehListeXML.Add( meh.KuerzelXML, meh );

            meh = new Mengeneinheit( "m2" );
            meh.BezeichnungXML = "Quadratmeter";
            meh.KuerzelXML = "MTK";
            mehListeXML.Add( meh.KuerzelXML, meh );

            meh = new Mengeneinheit( "kJ" );
            meh.BezeichnungXML = "Kilojoule";
            meh.KuerzelXML = "KJO";
            mehListeXML.Add( meh.KuerzelXML, meh );

            meh = new Mengeneinheit( "m3" );
            meh.BezeichnungXML = "Kubikmeter";
            meh.KuerzelXML = "MTQ";
            mehListeXML.Add( meh.KuerzelXML, meh );

            meh = new Mengeneinheit( "Mt" );
            meh.BezeichnungXML = "Monate";
            meh.KuerzelXML = "MON";
            mehListeXML.Add( meh.KuerzelXML, meh );

            meh = new Mengeneinheit( "Pr" );
            meh.BezeichnungXML = "Paar";
            meh.KuerzelXML = "PR";
            mehListeXML.Add( meh.KuerzelXML, meh );

            meh = new Mengeneinheit( "% " );
            meh.BezeichnungXML = "Prozent";
            meh.KuerzelXML = "P1";
            mehListeXML.Add( meh.KuerzelXML, meh );

            meh = new Mengeneinheit( "%o" );
            meh.BezeichnungXML = "part per thousand";
            meh.KuerzelXML = "NX";
            mehListeXML.Add( meh.KuerzelXML, meh );

            meh = new Mengeneinheit( "Ro" );
            meh.BezeichnungXML = "Rolle";
            meh.KuerzelXML = "RO";
            mehListeXML.Add( meh.KuerzelXML, meh );

            meh = new Mengeneinheit( "S " );
            meh.BezeichnungXML = "Sack";
            meh.KuerzelXML = "SA";
            mehListeXML.Add( meh.KuerzelXML, meh );

            meh = new Mengeneinheit( "St" );
            meh.BezeichnungXML = "Stück";
            meh.KuerzelXML = "C62";
            mehListeXML.Add( meh.KuerzelXML, meh );

            meh = new Mengeneinheit( "h " );
            meh.BezeichnungXML = "Stunden";
            meh.KuerzelXML = "HUR";
            mehListeXML.Add( meh.KuerzelXML, meh );

            meh = new Mengeneinheit( "d " );
            meh.BezeichnungXML = "Tag";
            meh.KuerzelXML = "DAY";
            mehListeXML.Add( meh.KuerzelXML, meh );

            meh = new Mengeneinheit( "t " );
            meh.BezeichnungXML = "Tonne";
            meh.KuerzelXML = "TNE";
            mehListeXML.Add( meh.KuerzelXML, meh );

            meh = new Mengeneinheit( "Wo" );
            meh.BezeichnungXML = "Wochen";
            meh.KuerzelXML = "WEE";
            mehListeXML.Add( meh.KuerzelXML, meh );

        }

        #endregion

        /// <summary>
        /// Serializes the list of Mengeneinheiten.
        /// </summary>
        /// <param name="writer">Stores the binary data in a ".kat" file.</param>
        public void Serialize( BinaryWriterD5 writer )
        {
            // save the size of of the Mengeneinheiten-List
            writer.Write( mehListe.Count );
            // The key is written, and then Mengeneinheit.Serialize writes the code again, so each
            // entry stores it twice; Deserialize reads both copies.
            foreach ( KeyValuePair<string, IMengeneinheit> pair in mehListe )
            {
                // write the Kuerzel (key)
                writer.Write( pair.Key );
                // save the Mengeneinheiten
                pair.Value.Serialize( writer );
            }
        }


        /// <summary>
        /// Deserializes the list of Mengeneinheiten
        /// </summary>
        /// <param name="reader">Reads the binary data from a ".kat" file.</param>
        public void Deserialize( BinaryReaderD5 reader )
        {
            // Retrieve the size of the list
            int size = reader.ReadInt32();

            // Only mehListe is restored; the XML table always comes from the constructor.
            for ( int i = 0; i < size; i++ )
            {
                // get the Kuerzel (key)
                string tmpKuerzel = reader.ReadString();

                // create the Mengeneinheit and retrieve its data
                IMengeneinheit mehToAdd = new Mengeneinheit( tmpKuerzel );
                // This reads the Kuerzel a second time along with the Bezeichnung, matching the
                // layout Serialize writes.
                mehToAdd.Deserialize( reader );

                // Throws if the list already holds this code, for example after
                // FillMengeneinheiten.
                this.mehListe.Add( tmpKuerzel, mehToAdd );
            }
        }
    }
}
