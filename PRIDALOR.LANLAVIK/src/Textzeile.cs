/*
 * Holds one text line: a two-part line number, the text, an alternative group, two start entries,
 * a publication code and an alternative-variant flag. Ordering goes only through the line number,
 * so lines with different text but equal numbers compare as 0. Serialize writes the number first
 * and then the fields in a fixed order, and Deserialize reads them back in that same order, so
 * changing either sequence breaks existing data. Clone and the copy constructor duplicate the line
 * number through its own Clone.
 */
using System;
using PRIDALOR.LIB;

namespace PRIDALOR.LANLAVIK
{
    [Serializable]
	public class Textzeile : ITextzeile
	{
        /// <summary>
        /// VariableNr and ZeileNr read and write through this object, so it must be non-null. The
        /// default constructor and Deserialize create one; the copy constructor and the setter
        /// store whatever they are given.
        /// </summary>
        private IZeilennummer _Zeilennummer;
		private string _AlternativGruppe;
		private string _BeginnEintrag;
		private string _PubCode;
		private string _Text;
		private bool _isAlternVar;
        private string _BeginnEintrag3rdParty;

		/// <summary>
		/// Starts with line number "00"/"00". The string fields stay null, which
		/// WriteStringNullable accepts.
		/// </summary>
		public Textzeile()
		{
            _Zeilennummer = new Zeilennummer();
			Zeilennummer.VariableNr = "00";
			Zeilennummer.ZeileNr = "00";
		}

		/// <summary>
		/// that, and its Zeilennummer, must be non-null. The number is cloned so that setting
		/// VariableNr or ZeileNr on the copy goes to a separate object.
		/// </summary>
		public Textzeile(Textzeile that)
		{
            this.Zeilennummer = (IZeilennummer)(that.Zeilennummer.Clone());
			this.AlternativGruppe = that.AlternativGruppe;
			this.BeginnEintrag = that.BeginnEintrag;
            this.BeginnEintrag3rdParty = that.BeginnEintrag3rdParty;
			this.PubCode = that.PubCode;
			this.IsAlternVar = that.IsAlternVar;
			this.Text = that.Text;
		}

        public IZeilennummer Zeilennummer
        {
            get
            {
                return _Zeilennummer;
            }
            set
            {
                _Zeilennummer = value;
            }
        }

        /// <summary>
        /// Writes into the current line number object, so a number assigned to several lines
        /// through the setter changes for all of them.
        /// </summary>
        public string VariableNr
        {
            get
            {
                return _Zeilennummer.VariableNr;
            }
            set
            {
                _Zeilennummer.VariableNr = value;
            }
        }

        public string ZeileNr
        {
            get
            {
                return _Zeilennummer.ZeileNr;
            }
            set
            {
                _Zeilennummer.ZeileNr = value;
            }
        }

		public string AlternativGruppe
		{
			get
			{
				return _AlternativGruppe;
			}
			set
			{
				_AlternativGruppe = value;
			}
		}

		public string BeginnEintrag
		{
			get
			{
				return _BeginnEintrag;
			}
			set
			{
				_BeginnEintrag = value;
			}
		}

		public bool IsAlternVar
		{
			get
			{
				return _isAlternVar;
			}
			set
			{
				_isAlternVar = value;
			}
		}

        public string BeginnEintrag3rdParty
        {
            get
            {
                return _BeginnEintrag3rdParty;
            }
            set
            {
                _BeginnEintrag3rdParty = value;
            }
        }


		public string PubCode
		{
			get
			{
				return _PubCode;
			}
			set
			{
				_PubCode = value;
			}
		}

		public string Text
		{
			get
			{
				return _Text;
			}
			set
			{
				_Text = value;
			}
		}

		#region ICloneable Members

		public object Clone()
		{
			return new Textzeile(this);
		}

		#endregion

		#region IComparable Members

		/// <summary>
		/// Only Zeilennummer is compared. For example, "01"/"05" sorts before "02"/"01" because
		/// VariableNr decides first.
		/// </summary>
		public int CompareTo(object obj)
		{
			if (obj is ITextzeile)
			{
				ITextzeile other = (ITextzeile)obj;
                return this.Zeilennummer.CompareTo(other.Zeilennummer);
            }
			else
			{
				throw new ArgumentException("Es können nur ITextzeile Objekte verglichen werden");
			}
		}

		#endregion

        #region Object Members

        /// <summary>
        /// Returns null while Text has not been set.
        /// </summary>
        public override string ToString()
        {
            return Text;
        }

        #endregion

        #region IBinarySerializable Members

        public void Serialize(PRIDALOR.LIB.BinaryWriterD5 writer)
        {
            _Zeilennummer.Serialize(writer);
            writer.WriteStringNullable(_AlternativGruppe);
            writer.WriteStringNullable(_BeginnEintrag);
            writer.WriteStringNullable(_PubCode);
            writer.WriteStringNullable(_Text);
            writer.Write(_isAlternVar);
            writer.WriteStringNullable(_BeginnEintrag3rdParty);
        }

        /// <summary>
        /// Creates a fresh Zeilennummer instead of filling the existing one, so an object passed in
        /// earlier through the setter stays unchanged.
        /// </summary>
        public void Deserialize(PRIDALOR.LIB.BinaryReaderD5 reader)
        {
            _Zeilennummer = new Zeilennummer();
            _Zeilennummer.Deserialize(reader);
            _AlternativGruppe = reader.ReadStringNullable();
            _BeginnEintrag = reader.ReadStringNullable();
            _PubCode = reader.ReadStringNullable();
            _Text =  reader.ReadStringNullable();
            _isAlternVar =  reader.ReadBoolean();
            _BeginnEintrag3rdParty = reader.ReadStringNullable();
        }
        #endregion
    }
}
