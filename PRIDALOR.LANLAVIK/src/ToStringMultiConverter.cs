/*
 * Multi-binding converter that shows a unit of measure for a document. The first bound value is
 * the document and the second is the unit abbreviation. For a catalog it looks the abbreviation up
 * in the catalog's units and returns either the abbreviation or, by default, the display name.
 * Other document types give null, a marker string or an exception.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Threading;
using PRIDALOR.LANLAVIK;

namespace PRIDALOR.LANLAVIK
{
    public class ToStringMultiConverter : IMultiValueConverter
    {
        public object Convert( object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            eToStringFormat Format = eToStringFormat.undefiniert;
            if ( parameter != null )
            {
                Format = (eToStringFormat)Enum.Parse( typeof( eToStringFormat ), (string)parameter );
            }
            // Fewer than two bound values reach the final throw.
            if ( values.Length >= 2 )
            {
                if ( values[ 0 ] is NPKVerzeichnis )
                {
                    return null;
                }
                if ( values[ 0 ] is NPKKatalog )
                {
                    NPKKatalog katalog = values[ 0 ] as NPKKatalog;
                    string mehKuerzel = values[ 1 ] as string;
                    if ( katalog != null )
                    {
                        if ( mehKuerzel == null )
                            return null;
                        // An abbreviation that sorts at or before two spaces, such as "" or " ",
                        // counts as no unit and gives null. GetMengeneinheit indexes the list
                        // directly, so an abbreviation that is not in the catalog throws
                        // KeyNotFoundException.
                        if ( mehKuerzel.CompareTo( "  " ) <= 0 )
                            return null;
                        else if ( Format == eToStringFormat.Meh_ME )
                            return katalog.Mengeneinheiten.GetMengeneinheit( mehKuerzel ).Kuerzel.ToString();
                        else
                            return katalog.Mengeneinheiten.GetMengeneinheit( mehKuerzel ).Bezeichnung.ToString(); // als Voreinstellung
                    }
                    return "??";
                }
                // Any other non-null document shows "##", and a null first value throws.
                if ( values[ 0 ] != null )
                   return "##";
                throw new ArgumentException( "Dokumenttyp wird hier nicht unterstützt" );
            }
            throw new ArgumentException( "MultiBinding für Mengeneinheit benötigt IDokument und string" );
        }
        public object[] ConvertBack( object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture )
        {
            throw new NotImplementedException();
      }
    }
}
