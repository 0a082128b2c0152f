using System;
using System.Windows;
using System.Windows.Data;
using DrareBex.PRIDALOR.CRBProdServer;
using System.Windows.Media.Imaging;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;

namespace PRIDALOR.LANLAVIK
{
    /// <summary>
    /// WPF binding converter that turns a Drawing's image bytes into a BitmapImage; anything else
    /// yields an empty BitmapImage rather than null.
    /// </summary>
    public class ToImageConverter : IValueConverter
{

    object IValueConverter.Convert( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
    {
        Image srcImage = null;
        BitmapImage bitmap = new BitmapImage();

        MemoryStream stream = null;
        if ( value != null )
        {
            Drawing zeichnung = value as Drawing;
            if ( zeichnung != null )
            {
                stream = new System.IO.MemoryStream( zeichnung.imgData );

                // Only TIFF and JPG drawings are decoded; any other mime type returns the
                // uninitialised bitmap.
                if ( ( zeichnung.mimeType == "image/tiff" ) || ( zeichnung.mimeType == "image/jpg" ) )
                {
                    srcImage = Image.FromStream( stream );

                    // The source image needs its stream open until it is copied; the new Bitmap is
                    // no longer tied to the stream, so both can be released afterwards.
                    Bitmap copyBitmap = new Bitmap( srcImage );
                    srcImage.Dispose();
                    stream.Close();
                    stream.Dispose();

                    // Convierto el bitmap en un flujo de memoria
                    MemoryStream ms = new MemoryStream();
                    // The copy is re-encoded as TIFF into a fresh stream, so the BitmapImage
                    // always decodes TIFF whatever the source format was.
                    copyBitmap.Save( ms, ImageFormat.Tiff );
                    // The stream must be rewound after Save, otherwise BitmapImage would read from
                    // the end and find no data.
                    ms.Position = 0;
                    copyBitmap.Dispose();
                    copyBitmap = null;
                    // Almaceno el flujo de memoria en el bitmap

                    try
                    {
                        bitmap.BeginInit();
                        bitmap.StreamSource = ms;
                        // Decoding at a width of 1000 pixels limits memory use for large drawings;
                        // the height scales to keep the aspect ratio.
                        bitmap.DecodePixelWidth=1000;
                        bitmap.EndInit();
                    }
                    catch(Exception )
                    {}

                    stream.Close();
                    stream.Dispose();
                }
            }
        }
        // A decoding failure is swallowed, so callers may get a bitmap that never finished
        // initialisation.
        return bitmap;
    }

    object IValueConverter.ConvertBack( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
    {
        throw new NotImplementedException();
    }

}
}
