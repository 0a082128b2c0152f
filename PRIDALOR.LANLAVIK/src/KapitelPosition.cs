/*
 * A chapter-level Position that adds a chapter number and a version year, both written after the
 * base fields in the binary stream and read back in the same order.
 */
using System;

namespace PRIDALOR.LANLAVIK
{
	[Serializable]
	public class KapitelPosition : Position
	{
		private IPositionsnummer kapnum = null;
		private Jahreszahl versionsjahr = new Jahreszahl();

		public KapitelPosition() : base()
		{
		}

		public Jahreszahl Versionsjahr
		{
			get {return this.versionsjahr;}
			set {this.versionsjahr = value;}
		}

		public IPositionsnummer Kapnum
		{
			get {return this.kapnum;}
			set {this.kapnum = value;}
		}

		public System.String Mengeneinheit
		{
			get
			{
				return null;
			}
		}

		public new void Serialize(PRIDALOR.LIB.BinaryWriterD5 writer)
		{
			base.Serialize(writer);
			versionsjahr.Serialize(writer);
			// Kapnum has to be set before writing, because its Posnum string is written directly.
			writer.Write(this.kapnum.Posnum);
		}

		public new void Deserialize(PRIDALOR.LIB.BinaryReaderD5 reader)
		{
			base.Deserialize(reader);
			this.versionsjahr = Jahreszahl.Deserialize(reader);
			this.kapnum = new Positionsnummer(reader.ReadString());
		}
	}
}
