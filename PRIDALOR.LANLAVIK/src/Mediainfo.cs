using System;
using DrareBex.PRIDALOR.PRDWebServer;
using PRIDALOR.LANLAVIK;

namespace PRIDALOR.LANLAVIK
{
/// <summary>
/// Stores imformation about a file in the media directory as a
/// knowledge context of this object.
/// Merged class of mediaInfo and Kontextdateninformationsdatei which
/// carries information about a Dokument of the Typ KontextdatenInformationsdatei.
/// </summary>
    [Serializable]
    public class Mediainfo : KontextdatenInformationsdatei
    {

        /// <summary>
        /// constructor
        /// </summary>
        public Mediainfo()
        {
        }

        /// <summary>
        /// Copy contructor
        /// </summary>
        /// <param name="that">Object to copy from</param>
        public Mediainfo( Mediainfo that ) : base(that)
        {
            Name = that.Name;
            FilenameUnique = that.FilenameUnique;
            Id = that.Id;
            IsChecked = that.IsChecked;
            // FileBytes is passed to the FileData copy constructor rather than shared by
            // reference.
            FileBytes = new FileData(that.FileBytes);
        }

        /// <summary>
        /// Compares only Name, FileName and FilenameUnique; Id, MimeType, the UUID and the content
        /// are ignored.
        /// </summary>
        public bool EqualTo( Mediainfo that )
        {
            if ( this.Name != that.Name )
                return false;
            if ( this.FileName != that.FileName )
                return false;
            if ( this.FilenameUnique != that.FilenameUnique )
                return false;
            return true;
        }
        #region Properties

        /// <summary>
        /// Name for labeling this document
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Name of the file to use (as reference)
        /// </summary>
        public string FilenameUnique { get; set; }

        /// <summary>
        /// ID as reference
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Binary File data for transporting from server to client and vice versa
        /// </summary>
        private FileData filebytes = new FileData();
        public FileData FileBytes
        {
            get { return filebytes; }
            set { filebytes = value; }
        }

        /// <summary>
        /// Wert der angibt, ob sie in der UI so dargestellt werden soll,
        /// als sei sie angewählt.
        /// </summary>

        private bool ischecked;
        public bool IsChecked
        {
            get { return ischecked; }
            set { ischecked = value; }
        }

        #endregion

        /// <summary>
        /// Copy all relevant data from the PRDWebServer's mediainfo to this class.
        /// </summary>
        /// <param name="mi">PRDWebServer's mediainfo containing the data.</param>
        /// <returns>true.(uncritical)</returns>
        public bool CopyFrom( mediaInfo mi )
        {
            // Only these four fields come from the server record; FilenameUnique, the UUID and
            // FileBytes keep their current values.
            Name = mi.name;
            Id = mi.id;
            FileName = mi.filename;
            MimeType = mi.mimetype;
            return true;
        }
    }

}
