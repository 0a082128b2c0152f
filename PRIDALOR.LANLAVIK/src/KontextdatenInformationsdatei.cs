/*
 * Holds the MIME type, file name and UUID string of an information file, and its copy constructor
 * copies those three properties into a new instance.
 */
using System;

namespace PRIDALOR.LANLAVIK
{
    [Serializable]
    public class KontextdatenInformationsdatei
    {
        public KontextdatenInformationsdatei()
        { }
        public KontextdatenInformationsdatei( KontextdatenInformationsdatei that )
        {
            this.MimeType = that.MimeType;
            this.FileName = that.FileName;
            this.FileUUID = that.FileUUID;
        }
        public string MimeType { get; set; }
        public string FileName { get; set; }
        public string FileUUID { get; set; }
    }
}
