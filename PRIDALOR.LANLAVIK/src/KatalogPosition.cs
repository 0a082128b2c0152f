/*
 * Catalogue entry built on Position: it adds a quantity unit, three unit prices, a list of switch
 * variables, template and until position numbers, an optional eye-catcher drawing, hint data and
 * context data. Setters of the bindable values raise PropertyChanged through the base class, and
 * the Visibility properties derive WPF display states from the unit and the prices. Serialize and
 * Deserialize extend the base stream format by appending these fields in a fixed order, so the two
 * must stay in step field by field. Serialize, Deserialize, ToInline and Clone are declared new,
 * so the base versions run when called through a Position reference.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace PRIDALOR.LANLAVIK
{
	[Serializable]
	public class KatalogPosition : Position
	{
		private bool textpositionsast = true;
		private string mengeneinheit = null;
		private decimal einheitspreis1 = 0;
		private decimal einheitspreis = 0;
		private decimal einheitspreis3 = 0;
		/// <summary>
		/// Created on first access through SwitchListe; Serialize casts every entry to
		/// SwitchVariable.
		/// </summary>
		private ArrayList switchliste = null;
		private IPositionsnummer templateposnum = null;
		private IPositionsnummer untilposnum = null;
		private DrareBex.PRIDALOR.CRBProdServer.Drawing blickfangzeichnung = null;

		private Hinweistexte hinweistextdaten = null;
		private KontextdatenZuPosition kontextdaten = null;

		public KatalogPosition()
			: base()
		{
		}

		/// <summary>
		/// Copies through the property setters, so PropertyChanged fires for each value set.
		/// ArrayList.Clone is a shallow copy, so the switch variables themselves are shared with
		/// the source; the drawing and the hint data are not carried over.
		/// </summary>
		public KatalogPosition(KatalogPosition that)
			: base(that)
		{
			this.Textpositionsast = that.Textpositionsast;
			if (that.Mengeneinheit != null)
			{
				this.Mengeneinheit = (string)that.Mengeneinheit.Clone();
			}
			this.Einheitspreis1 = that.Einheitspreis1;
			this.Einheitspreis2 = that.Einheitspreis2;
			this.Einheitspreis3 = that.Einheitspreis3;
			if (that.switchliste != null)
			{
				this.switchliste = (ArrayList)that.switchliste.Clone();
			}
			if (that.TemplatePosnum != null)
			{
				this.TemplatePosnum = (IPositionsnummer)that.TemplatePosnum.Clone();
			}
			if (that.UntilPosnum != null)
			{
				this.UntilPosnum = (IPositionsnummer)that.UntilPosnum.Clone();
			}
			if (that.Kontextdaten != null)
			{
				this.Kontextdaten = that.Kontextdaten.Clone();
			}
		}

		public Boolean Textpositionsast
		{
			get
			{
				return this.textpositionsast;
			}
			set
			{
				this.textpositionsast = value;
				this.OnPropertyChanged("Textpositionsast");
			}
		}

		public Visibility MengeneinheitVisibility
		{
			get
			{
				// Visible only for a non-null unit that is not blank after trimming; a unit of "
				// " gives Collapsed.
				if ((this.mengeneinheit != null) && (this.mengeneinheit.Trim() != ""))
				{
					return Visibility.Visible;
				}
				return Visibility.Collapsed;
			}
		}

		public String Mengeneinheit
		{
			get
			{
				return this.mengeneinheit;
			}
			set
			{
				this.mengeneinheit = value;
				this.OnPropertyChanged("Mengeneinheit");
			}
		}

		public Decimal Einheitspreis1
		{
			get
			{
				return this.einheitspreis1;
			}
			set
			{
				this.einheitspreis1 = value;
				this.OnPropertyChanged("Einheitspreis1");
			}
		}

		/// <summary>
		/// Backed by the field einheitspreis, which is written and read as the second price in the
		/// stream.
		/// </summary>
		public Decimal Einheitspreis2
		{
			get
			{
				return this.einheitspreis;
			}
			set
			{
				this.einheitspreis = value;
				this.OnPropertyChanged("Einheitspreis2");
			}
		}

		public Decimal Einheitspreis3
		{
			get
			{
				return this.einheitspreis3;
			}
			set
			{
				this.einheitspreis3 = value;
				this.OnPropertyChanged("Einheitspreis3");
			}
		}

		/// <summary>
		/// Hidden rather than Collapsed, so the price keeps its layout space when the unit is
		/// missing or the price is 0; unit "m2" with price 0 gives Hidden.
		/// </summary>
		public Visibility Einheitspreis1Visibility
		{
			get
			{
				if (this.MengeneinheitVisibility == Visibility.Visible && this.Einheitspreis1 != 0)
				{
					return Visibility.Visible;
				}
				return Visibility.Hidden;
			}
		}

		public Visibility Einheitspreis2Visibility
		{
			get
			{
				if (this.MengeneinheitVisibility == Visibility.Visible && this.Einheitspreis2 != 0)
				{
					return Visibility.Visible;
				}
				return Visibility.Hidden;
			}
		}

		public Visibility Einheitspreis3Visibility
		{
			get
			{
				if (this.MengeneinheitVisibility == Visibility.Visible && this.Einheitspreis3 != 0)
				{
					return Visibility.Visible;
				}
				return Visibility.Hidden;
			}
		}

		/// <summary>
		/// Lazily creates an empty list, so callers never get null; Serialize calling it also
		/// leaves an empty list behind.
		/// </summary>
		public ArrayList SwitchListe
		{
			get
			{
				if (this.switchliste == null)
				{
					this.switchliste = new ArrayList();
				}
				return this.switchliste;
			}
		}

		public IPositionsnummer TemplatePosnum
		{
			get
			{
				return this.templateposnum;
			}
			set
			{
				this.templateposnum = value;
			}
		}

		public IPositionsnummer UntilPosnum
		{
			get
			{
				return this.untilposnum;
			}
			set
			{
				this.untilposnum = value;
			}
		}

		public DrareBex.PRIDALOR.CRBProdServer.Drawing Blickfangzeichnung
		{
			get
			{
				return blickfangzeichnung;
			}
			set
			{
				this.blickfangzeichnung = value;
			}
		}

		public Hinweistexte Hinweistextdaten
		{
			get
			{
				return this.hinweistextdaten;
			}
			set
			{
				this.hinweistextdaten = value;
			}
		}

		public KontextdatenZuPosition Kontextdaten
		{
			get
			{
				return this.kontextdaten;
			}
			set
			{
				this.kontextdaten = value;
				this.OnPropertyChanged("Kontextdaten");
			}
		}

		#region ICloneable Members

		/// <summary>
		/// Hides Position.Clone; only a call through a KatalogPosition reference reaches this copy
		/// constructor.
		/// </summary>
		public new object Clone()
		{
			return new KatalogPosition(this);
		}

		#endregion

		/// <summary>
		/// A null unit is concatenated as empty text, giving "[]" on the last line.
		/// </summary>
		public override string ToString()
		{
			return this.Posnum.ToString() + "\n" + this.Postext.ToString() + "\n" + "[" + this.Mengeneinheit + "]\n";
		}

		/// <summary>
		/// Meh_ME wraps the unit string in a Mengeneinheit and lets it render; every other format
		/// goes to Position.ToInline, which clears the collection first.
		/// </summary>
		public new void ToInline(InlineCollection ilc, eToInlineFormat format)
		{
			switch (format)
			{
				case eToInlineFormat.Meh_ME:
					{
						IMengeneinheit meh = new Mengeneinheit(this.Mengeneinheit);
						meh.ToInline(ilc,format);
					}
					break;
				default:
					base.ToInline(ilc, format);
					break;
			}
		}

		public void HinweistextControl_MouseEnter(Object sender, MouseEventArgs e)
		{
		}

		public void HinweistextControl_MouseLeave(Object sender, MouseEventArgs e)
		{
		}

		/// <summary>
		/// Runs after the base fields, in this order: text flag, unit, the three prices, switch
		/// count and entries, template and until numbers, drawing block, hint block. Kontextdaten
		/// is not written.
		/// </summary>
		public new void Serialize(PRIDALOR.LIB.BinaryWriterD5 writer)
		{
			base.Serialize(writer);

			writer.Write(this.textpositionsast);
			writer.WriteStringNullable(this.mengeneinheit);

			writer.Write(this.einheitspreis1);
			writer.Write(this.einheitspreis);
			writer.Write(this.einheitspreis3);
			writer.Write(this.SwitchListe.Count);

			for (int i = 0; i < this.SwitchListe.Count; i++)
			{
				SwitchVariable sw = (SwitchVariable)this.SwitchListe[i];
				sw.Serialize(writer);
			}

			// Null numbers are written as null strings and come back as null in Deserialize.
			string tempTemplatePosnum = this.templateposnum == null ? null : this.templateposnum.Posnum;
			string tempUntilPosnum = this.untilposnum == null ? null : this.untilposnum.Posnum;

			writer.WriteStringNullable(tempTemplatePosnum);
			writer.WriteStringNullable(tempUntilPosnum);

			// A leading flag marks whether a drawing follows; an image length of -1 stands for no
			// image data and tells Deserialize to read no bytes.
			if (this.blickfangzeichnung != null)
			{
				writer.Write(true);

				writer.WriteStringNullable(this.blickfangzeichnung.number);
				writer.WriteStringNullable(this.blickfangzeichnung.mimeType);
				writer.Write((this.blickfangzeichnung.imgData!=null) ? this.blickfangzeichnung.imgData.Length : -1);
				if (this.blickfangzeichnung.imgData!=null) writer.Write(this.blickfangzeichnung.imgData);
			}
			else
			{
				writer.Write(false);
			}
			// Same flag pattern for the hint data.
			if (this.hinweistextdaten != null)
			{
				writer.Write(true);

				this.hinweistextdaten.Serialize(writer);
			}
			else
			{
				writer.Write(false);
			}
		}

		/// <summary>
		/// Must read exactly what Serialize wrote, in the same order; switch variables are appended
		/// to whatever SwitchListe already holds.
		/// </summary>
		public new void Deserialize(PRIDALOR.LIB.BinaryReaderD5 reader)
		{
			base.Deserialize(reader);

			this.textpositionsast = reader.ReadBoolean();
			this.mengeneinheit = reader.ReadStringNullable();

			this.einheitspreis1 = reader.ReadDecimal();
			this.einheitspreis = reader.ReadDecimal();
			this.einheitspreis3 = reader.ReadDecimal();

			int count = reader.ReadInt32();

			for (int i = 0; i < count; i++)
			{
				SwitchVariable sw = new SwitchVariable();
				sw.Deserialize(reader);
				this.SwitchListe.Add(sw);
			}

			string tempTemplatePosnum = reader.ReadStringNullable();
			string tempUntilPosnum = reader.ReadStringNullable();

			if (tempTemplatePosnum != null)
			{
				this.templateposnum = new Positionsnummer(tempTemplatePosnum);
			}
			if (tempUntilPosnum != null)
			{
				this.untilposnum = new Positionsnummer(tempUntilPosnum);
			}

			bool existsBlickfangzeichnung = reader.ReadBoolean();
			if (existsBlickfangzeichnung)
			{
				this.blickfangzeichnung = new DrareBex.PRIDALOR.CRBProdServer.Drawing();
				this.blickfangzeichnung.number = reader.ReadStringNullable();
				this.blickfangzeichnung.mimeType = reader.ReadStringNullable();
				int len = reader.ReadInt32();
				// The bytes are read even when drawings are not wanted, so the stream stays
				// positioned for the hint block; only afterwards is the drawing dropped. With a
				// length of -1 no bytes are read and the drawing is kept with null image data,
				// whatever the loading flag says.
				if (len>=0)
				{
					this.blickfangzeichnung.imgData = reader.ReadBytes(len);
					if (!reader.BlickfangzeichnungenLaden)
					{
						this.blickfangzeichnung.imgData = null;
						this.blickfangzeichnung = null;
					}
				}
			}

			bool existsHinweistext = reader.ReadBoolean();
			if (existsHinweistext)
			{
				this.hinweistextdaten = new Hinweistexte();
				this.hinweistextdaten.Deserialize(reader);
			}
		}
	}
}
