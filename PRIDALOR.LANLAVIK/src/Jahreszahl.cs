/*
 * Holds a year as two normalized strings, two-digit and four-digit, inside the window 1980 to
 * 2079. Each setter checks its input, fills the other field and rewrites its own in padded form,
 * so both views agree after any set. The copy constructor and Deserialize assign the fields
 * directly and skip that check.
 */
using System;
using PRIDALOR.LIB;

namespace PRIDALOR.LANLAVIK
{
    /// <summary>
    /// Jahreszahl als Text mit mindestens zwei Ziffern (JJ)
    /// oder 4 Ziffern (JJJJ)
    /// </summary>
    [Serializable]
    public class Jahreszahl
    {

        #region Properties

        private string _JJ;
        public string Jahr2
        {
            get { return _JJ; }
            set
            {
                int iVal;
                // Text that fails to parse, or null, throws like a value out of range.
                if ( int.TryParse( value, out iVal ) && iVal >= 0 && iVal <= 99 )
                {
                    // 0..79 -> 2000 ... 2079
                    // 80..99 -> 1980 ... 1999
                    if ( iVal >= 80 )
                    {
                        _JJJJ = ( 1900 + iVal ).ToString( "D4" );
                    }
                    else
                    {
                        // Example: "7" parses to 7, so Jahr4 becomes "2007" and Jahr2 is stored as
                        // "07".
                        _JJJJ = ( 2000 + iVal ).ToString( "D4" );
                    }
                    // wir wollen immer normalisierte Werte, also auch 2-stellige Strings
                    _JJ = iVal.ToString( "D2" );
                }
                else
                {
                    throw new ArgumentException( "Jahr2 muss zwischen '00' und '99' liegen" );
                }
            }
        }

        #region Jahr4 Member
        private string _JJJJ;
        public string Jahr4
        {
            get { return _JJJJ; }
            set
            {
                int iVal;
                // A failed parse, including null, leaves iVal at 0, which is outside the range and
                // throws below.
                int.TryParse( value, out iVal );
                if ( iVal >= 1980 && iVal <= 2079 )
                {
                    if ( iVal >= 2000 )
                    {
                        // Example: "2005" stores Jahr2 "05", while "1999" takes the other branch
                        // and stores "99".
                        _JJ = ( iVal - 2000 ).ToString( "D2" );
                    }
                    else
                    {
                        _JJ = ( iVal - 1900 ).ToString( "D2" );
                    }
                    // wir wollen immer normalisierte Werte, also auch 4-stellige Strings
                    _JJJJ = iVal.ToString( "D4" );
                }
                else
                {
                    throw new ArgumentException( "Jahr4 muss zwischen '1980' und '2079' liegen" );
                }
            }
        }
        #endregion
        #endregion

        #region Constructor
        public Jahreszahl(){
            // Both views start as empty strings, not null, until a setter runs.
            _JJ = "";
            _JJJJ = "";
        }

        /// <summary>
        /// Copy Constructor.
        /// </summary>
        /// <param name="that"></param>
        public Jahreszahl( Jahreszahl that )
        {
            this._JJ = that._JJ;
            this._JJJJ = that._JJJJ;
        }

        #endregion

        #region Serialize and Deserialize

        public void Serialize( PRIDALOR.LIB.BinaryWriterD5 writer )
        {
            // The two-digit form is written first, and Deserialize reads the fields back in this
            // same order.
            writer.WriteStringNullable( _JJ );
            writer.WriteStringNullable( _JJJJ );
        }

        public static Jahreszahl Deserialize( PRIDALOR.LIB.BinaryReaderD5 reader )
        {
            Jahreszahl jz = new Jahreszahl();
            // Values read here are neither range-checked nor normalized, because the setters are
            // bypassed.
            jz._JJ = reader.ReadStringNullable();
            jz._JJJJ = reader.ReadStringNullable();
            return jz;
        }

        #endregion
    }
}
