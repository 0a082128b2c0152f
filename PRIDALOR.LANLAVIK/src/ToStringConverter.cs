/*
 * WPF value converter that turns positions, their numbers and their texts into display strings.
 * When the binding supplies a ConverterParameter, it must name an eToStringFormat member and is
 * parsed once. The value's type then decides what formats itself: a number or text directly, the
 * value of a text key/value pair, or, for a whole position, the part that matches the format.
 * Without a parameter each type uses its own default format.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Collections.Generic;

namespace PRIDALOR.LANLAVIK
{
    public class ToStringConverter : IValueConverter
    {
        public object Convert( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            // A null value shows as empty text before any type check runs.
            if ( value == null )
                return "";

            eToStringFormat Format = eToStringFormat.undefiniert;
            if ( parameter != null )
            {
                // A name that is not in the enum makes Enum.Parse throw, and a non-string
                // parameter fails the cast. For example, "Pos_PPP" selects
                // eToStringFormat.Pos_PPP.
                Format = (eToStringFormat)Enum.Parse( typeof( eToStringFormat ), (string)parameter );
            }

            if ( value is IPositionsnummer )
            {
                if ( parameter == null )
                    return ( ( (IPositionsnummer)value ).ToString( eToStringFormat.Pos_PPP ) );
                else
                    return ( ( (IPositionsnummer)value ).ToString( Format ) );
            }
            if ( value is IPositionstext )
            {
                if ( parameter == null )
                    return ( ( (IPositionstext)value ).ToString( eToStringFormat.Txt_Volltext ) );
                else if ( Format == eToStringFormat.Txt_Suchtitel )
                    return ( ( (IPositionstext)value ).ToString( eToStringFormat.Txt_Suchtitel ) );
                else
                    return ( ( (IPositionstext)value ).ToString( Format ) );
            }
            // Handles entries of a search-title list and formats the pair's value, not its key.
            if ( value is KeyValuePair<IPositionstext, IPositionstext> )
            {
                if ( parameter == null )
                {
                    KeyValuePair<IPositionstext, IPositionstext> p = (KeyValuePair<IPositionstext, IPositionstext>)value;
                    return p.Value.ToString( eToStringFormat.Txt_Volltext );
                }
                else if ( Format == eToStringFormat.Txt_Suchtitel )
                {
                    KeyValuePair<IPositionstext, IPositionstext> p = (KeyValuePair<IPositionstext, IPositionstext>)value;
                    return p.Value.ToString( eToStringFormat.Txt_Suchtitel );
                }
                else
                    return ( ( (KeyValuePair<IPositionstext, IPositionstext>)value ).Value.ToString( Format ) );
            }
            if ( value is IPosition )
            {
                if ( parameter == null )
                {
                    return value.ToString();
                }

                // The format picks the part of the position: number formats go to Posnum, the four
                // text formats to Postext, Txt_Suchtitel to Suchtiteltext and Txt_Hinweistext to
                // Hinweistext. For example, "Txt_Kurztext1" returns
                // Postext.ToString(Txt_Kurztext1).
                if ( Format == eToStringFormat.Pos_PPP || Format == eToStringFormat.Pos_PPP000 )
                    return ( ( (IPosition)value ).Posnum.ToString( Format ) );

                if ( Format == eToStringFormat.Txt_Volltext ||
                     Format == eToStringFormat.Txt_Volltext_normalisiert ||
                     Format == eToStringFormat.Txt_Kurztext1 ||
                     Format == eToStringFormat.Txt_Kurztext2 )
                    return ( ( (IPosition)value ).Postext.ToString( Format ) );

                if ( Format == eToStringFormat.Txt_Suchtitel )
                    return ( ( (IPosition)value ).Suchtiteltext.ToString( Format ) );

                if ( Format == eToStringFormat.Txt_Hinweistext )
                {
                    string hinweistext = ( ( (IPosition)value ).Hinweistext.ToString( Format ) );
                    // An empty hint returns null rather than an empty string.
                    if ( hinweistext.Length > 0 )
                        return hinweistext;
                    else
                        return null;
                }
                else
                    return value.ToString();
            }
            // A value of any other type falls back to its own ToString.
            return value.ToString();
        }
        /// <summary>
        /// Conversion is one-way; converting back throws NotImplementedException.
        /// </summary>
        public object ConvertBack( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            throw new NotImplementedException();
        }

    }
}
