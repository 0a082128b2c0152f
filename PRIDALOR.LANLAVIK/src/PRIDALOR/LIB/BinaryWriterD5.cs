// BinaryWriterD5 / BinaryReaderD5: the binary writer and reader that every Serialize and
// Deserialize of the catalogue classes takes. They are System.IO.BinaryWriter/BinaryReader with
// a nullable string (a presence flag, then the string) and the reader option
// BlickfangzeichnungenLaden.
using System;
using System.IO;

namespace PRIDALOR.LIB
{
    /// <summary>
    /// Schreibt die Daten binär in einen Stream.
    /// </summary>
    public class BinaryWriterD5 : BinaryWriter
    {
        public BinaryWriterD5(Stream output)
            : base(output)
        {
        }

        /// <summary>
        /// Writes a bool flag (true = a string follows) and then the string, so null survives the
        /// round trip; BinaryWriter.Write(string) throws on null. Read it back with
        /// BinaryReaderD5.ReadStringNullable.
        /// </summary>
        public void WriteStringNullable(string value)
        {
            if (value != null)
            {
                this.Write(true);
                this.Write(value);
            }
            else
            {
                this.Write(false);
            }
        }
    }

    /// <summary>
    /// Liest die mit BinaryWriterD5 geschriebenen Daten aus einem Stream.
    /// </summary>
    public class BinaryReaderD5 : BinaryReader
    {
        private bool blickfangzeichnungenLaden = true;

        public BinaryReaderD5(Stream input)
            : base(input)
        {
        }

        /// <summary>
        /// When false, KatalogPosition.Deserialize still reads the bytes of a drawing, but then
        /// drops the drawing. True by default, so drawings are loaded.
        /// </summary>
        public bool BlickfangzeichnungenLaden
        {
            get
            {
                return blickfangzeichnungenLaden;
            }
            set
            {
                blickfangzeichnungenLaden = value;
            }
        }

        /// <summary>
        /// Mirror of BinaryWriterD5.WriteStringNullable: reads the flag, and the string only if
        /// the flag is true; otherwise null.
        /// </summary>
        public string ReadStringNullable()
        {
            if (this.ReadBoolean())
            {
                return this.ReadString();
            }
            return null;
        }
    }
}
