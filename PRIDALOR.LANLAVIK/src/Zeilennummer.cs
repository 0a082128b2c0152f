/*
 * Two-part line number, made of a variable number and a line number, that can be copied, ordered
 * and written to or read from a binary stream. Ordering compares VariableNr first and uses ZeileNr
 * only on a tie.
 */
using System;
using PRIDALOR.LIB;

namespace PRIDALOR.LANLAVIK
{
    [Serializable]
    public class Zeilennummer : IZeilennummer
    {
        private string _VariableNr;
        private string _ZeileNr;

        /// <summary>
        /// Leaves both parts null. They must be set before CompareTo is called on this instance.
        /// </summary>
        public Zeilennummer()
        {
        }

        public Zeilennummer(Zeilennummer that)
        {
            this.VariableNr = that.VariableNr;
            this.ZeileNr = that.ZeileNr;
        }

        public string VariableNr
        {
            get
            {
                return _VariableNr;
            }
            set
            {
                _VariableNr = value;
            }
        }

        public string ZeileNr
        {
            get
            {
                return _ZeileNr;
            }
            set
            {
                _ZeileNr = value;
            }
        }

        #region ICloneable Members

        public object Clone()
        {
            return new Zeilennummer(this);
        }

        #endregion

        #region IComparable Members

        /// <summary>
        /// The comparison is string-based, not numeric. "10" sorts before "9", so equal-width
        /// values such as "09" are needed for numeric order.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is IZeilennummer)
            {
                IZeilennummer other = (IZeilennummer)obj;
                int result = this.VariableNr.CompareTo(other.VariableNr);
                if (result == 0)
                {
                    result = this.ZeileNr.CompareTo(other.ZeileNr);
                }
                return result;
            }
            else
            {
                throw new ArgumentException("Es können nur ITextzeile Objekte verglichen werden");
            }
        }

        #endregion

        #region IBinarySerializable Members

        /// <summary>
        /// VariableNr is written before ZeileNr, and Deserialize reads them back in that order.
        /// </summary>
        public void Serialize(BinaryWriterD5 writer)
        {
            writer.WriteStringNullable(_VariableNr);
            writer.WriteStringNullable(_ZeileNr);
        }

        public void Deserialize(BinaryReaderD5 reader)
        {
            _VariableNr = reader.ReadStringNullable();
            _ZeileNr = reader.ReadStringNullable();
        }

        #endregion
    }
}
