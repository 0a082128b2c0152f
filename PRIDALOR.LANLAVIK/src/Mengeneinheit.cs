/*
 * Represents a unit of measure identified by its abbreviation, with a display name and a separate
 * XML-side code and name. It renders itself as text or as a WPF inline according to a format enum,
 * and it orders by abbreviation. Its binary form holds only the abbreviation and the display name,
 * in a fixed order.
 */
using System;
using PRIDALOR.LANLAVIK;
using PRIDALOR.LIB;
using System.Windows.Documents;

namespace PRIDALOR.LANLAVIK
{
    [Serializable]
    public class Mengeneinheit : IMengeneinheit, IComparable
    {
        /// <summary>
        /// Kuerzel max 6-stellig
        /// enthaltene Leerstellen sind signifikant (wichtig)
        /// </summary>
        public string Kuerzel { get; set; }
        public string KuerzelXML { get; set; }

        /// <summary>
        /// Klartext
        /// </summary>
        public string Bezeichnung { get; set; }
        public string BezeichnungXML { get; set; }

       public Mengeneinheit( string kuerzel )
        {
            this.Kuerzel = kuerzel;
        }

        /// <summary>
        /// Gibt eine Textdarstellung in normaler Form zurück
        /// </summary>
        /// <returns>this.Kuerzel</returns>
        public override string ToString()
        {
            // Reads Kuerzel without a null check, so the abbreviation must be set; the formatted
            // overload returns "" instead.
            return this.Kuerzel.ToString();
        }
        // zusätzlich eine von der Konfiguration gesteuerte Darstellung
        public string ToString( eToStringFormat Format )
        {
            switch ( Format )
            {
                case eToStringFormat.Meh_ME:
                    if ( this.Kuerzel != null )
                        return this.Kuerzel.ToString();
                    else
                        return "";
                case eToStringFormat.Meh_Bezeichnung:
                    if ( this.Bezeichnung != null )
                        return this.Bezeichnung.ToString();
                    else
                        return "";
                // Any format other than the two unit formats falls back to the plain abbreviation.
                default:
                    return ( ToString() );
            }
        }

        public void ToInline( InlineCollection ilc, eToInlineFormat format )
        {
            Span sp;
            Run r;

            // Only Meh_ME adds anything; for any other format the collection is left unchanged.
            switch ( format )
            {
                case eToInlineFormat.Meh_ME:
                    sp = new Span();
                    r = new Run();
                    r.Text = this.ToString( eToStringFormat.Meh_ME );
                    sp.Inlines.Add( r );
                    ilc.Add( sp );
                    break;
            }
        }

        /// <summary>
        /// Vergleicht die Kuerzel zweier Mengeneinheiten
        /// </summary>
        public int CompareTo( object obj )
        {
            if ( obj is IMengeneinheit )
            {
                IMengeneinheit other = (IMengeneinheit)obj;
                // Uses culture-sensitive string comparison. Another unit with a null Kuerzel sorts
                // first, but a null Kuerzel on this unit throws.
                return this.Kuerzel.CompareTo( other.Kuerzel );
            }
            throw new ArgumentException( "Es können nur IMengeneinheit Objekte verglichen werden" );
        }

        public void Serialize( BinaryWriterD5 writer )
        {
            // Kuerzel is written as a non-nullable string and Bezeichnung as a nullable one, and
            // Deserialize reads them in this order. KuerzelXML and BezeichnungXML are not stored.
            writer.Write( this.Kuerzel );
            writer.WriteStringNullable( this.Bezeichnung );
        }

        public void Deserialize( BinaryReaderD5 reader )
        {
            this.Kuerzel = reader.ReadString();
            this.Bezeichnung = reader.ReadStringNullable();
        }
    }
}
