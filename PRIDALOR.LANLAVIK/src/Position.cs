/*
 * Base position of a document: it holds a position number, a position text, a search title text
 * and a link to the owning document, and renders these into WPF inline collections by format.
 * EqualTo compares two positions step by step and returns the first difference found as an
 * eEquality code. Property setters raise PropertyChanged through OnPropertyChanged, which a
 * counter shared by all instances can suspend and which also raises TeilmengenChanged for
 * subset-related names. Serialize and Deserialize handle the base fields of the binary stream that
 * subclasses extend.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Documents;
using System.Runtime.Serialization;

namespace PRIDALOR.LANLAVIK
{
	[Serializable]
	public class Position : PRIDALOR.LANLAVIK.IPosition, ICloneable, INotifyPropertyChanged, IDeserializationCallback
	{
		private IDokument parent;
		private IPositionsnummer posnum = null;
		private IPositionstext postext = null;
		private IPositionstext suchtiteltext = null;

		[NonSerialized]
		private int iLANLAVIKLizenzNutzen = 0; //0=undefiniert, 1=nein, 2=ja

		[NonSerialized]
		private NotificationPos teilmengenChanged;
		[NonSerialized]
		private PropertyChangedEventHandler propertyChanged;

		/// <summary>
		/// Static, so suspending through any instance silences notifications of every Position
		/// until the matching Resume calls.
		/// </summary>
		[NonSerialized]
		private static int iSuspendPropertyChanged = 0;

		/// <summary>
		/// A NonSerialized field gets its default false after binary deserialization, since
		/// initializers do not run; OnDeserialization sets it back to true.
		/// </summary>
		[NonSerialized]
		private bool _IsFiltered = true;

		/// <summary>
		/// Result codes of EqualTo; undef also covers pairs that are not both KatalogPosition.
		/// </summary>
		public enum eEquality {undef=-1,equal=0,
			txt_diff,
			unterpos_diff,
			me_diff,
			equalprice_diff, teilmengenref_diff, teilmengencount_diff,
			teilmengencode_diff, teilmengenvalue_diff,
			teilmengecount_gt2, teilmenge_notempty,
			prd_list_diff};

		/// <summary>
		/// Fresh empty number and texts, so Serialize and Deserialize, which use these objects
		/// directly, find them set.
		/// </summary>
		public Position()
		{
			this.Posnum = new Positionsnummer("");
			this.Postext = new Positionstext();
			this.Suchtiteltext = new Positionstext();
		}

		/// <summary>
		/// The owning document is shared; number and texts are cloned.
		/// </summary>
		public Position(Position that)
		{
			this.parent = that.parent;
			this.Posnum = (IPositionsnummer)that.Posnum.Clone();
			this.Postext = (IPositionstext)that.Postext.Clone();
			this.Suchtiteltext = (IPositionstext)that.Suchtiteltext.Clone();
		}

		/// <summary>
		/// Deserialize writes into the given number object, so num has to be non-null there.
		/// </summary>
		public Position(IPositionsnummer num)
		{
			this.Posnum = num;
			this.Postext = new Positionstext();
			this.Suchtiteltext = new Positionstext();
		}

		public override string ToString()
		{
			return this.Posnum.ToString() + "\n" + this.Postext.ToString() + "\n";
		}

		/// <summary>
		/// Only Txt_Hinweistext on a KatalogPosition is handled; an empty hint text gives null, and
		/// any other format or type throws ArgumentException.
		/// </summary>
		public string ToString(eToStringFormat format)
		{
			switch (format)
			{
				case eToStringFormat.Txt_Hinweistext:
					if (this is KatalogPosition)
					{
						string str = this.Hinweistext.ToString(format);
						if (str.Length > 0)
							return str;
						else
							return null;
					}
					else
						throw new ArgumentException("format wird nur für KatalogPosition unterstützt");
				default:
					throw new ArgumentException("format wird hier nicht unterstützt");
			}
		}

		/// <summary>
		/// Wird in NPK Rendern verwendet um bei Suche + Filter nicht passende Positionen nicht anzuzeigen.
		/// </summary>
		public bool IsFiltered
		{
			get { return _IsFiltered; }
			set
			{
				var bChanged = _IsFiltered != value;
				_IsFiltered = value;
				if (bChanged) this.OnPropertyChanged("IsFiltered");
			}
		}

		public Visibility IsFilteredVisibility
		{
			get
			{
				if (_IsFiltered)
					return Visibility.Visible;
				return Visibility.Collapsed;
			}
		}

		/// <summary>
		/// Caches the parent's answer in iLANLAVIKLizenzNutzen after the first query; without an
		/// INPKDevis parent it returns false without caching, so a later call with a parent set
		/// still asks.
		/// </summary>
		public Boolean IsLANLAVIKLizenzNutzen
		{
			get
			{
				if (iLANLAVIKLizenzNutzen == 2) return true;
				if (iLANLAVIKLizenzNutzen == 1) return false;

				if (this.Parent is INPKDevis)
				{
					if (((INPKDevis)this.Parent).CallDelegate_IsLANLAVIKLizenzNutzen(this.Posnum))
					{
						iLANLAVIKLizenzNutzen = 2;
						return true;
					}
					iLANLAVIKLizenzNutzen = 1;
					return false;
				}
				return false;
			}
		}

		public IDokument Parent
		{
			get
			{
				return parent;
			}
			set
			{
				parent = value;
			}
		}

		public IPositionsnummer Posnum
		{
			get
			{
				return posnum;
			}
			set
			{
				posnum = value;
				this.OnPropertyChanged("Posnum");
			}
		}

		public IPositionstext Postext
		{
			get
			{
				return postext;
			}
			set
			{
				postext = value;
				this.OnPropertyChanged("Postext");
			}
		}

		public IPositionstext Suchtiteltext
		{
			get
			{
				return suchtiteltext;
			}
			set
			{
				suchtiteltext = value;
				this.OnPropertyChanged("Suchtiteltext");
			}
		}

		public IPositionstext Hinweistext
		{
			get
			{
				string sHinweis = "";
				if (this is KatalogPosition && ((KatalogPosition)this).Hinweistextdaten != null)
				{
					sHinweis = ((KatalogPosition)this).Hinweistextdaten.getHinweistextZuPosition();
				}

				if (!string.IsNullOrEmpty(sHinweis))
				{
					IPositionstext textliste = new Positionstext();

					string[] stringSeparators = new string[] { "\n" };
					string[] lines = sHinweis.Split(stringSeparators, StringSplitOptions.None);

					ITextzeile zeile = new Textzeile();
					int index = 0;
					foreach (string str in lines)
					{
						index++;
						zeile = new Textzeile();
						zeile.Text = str;
						zeile.VariableNr = "00";
						zeile.ZeileNr = index.ToString("D2");
						zeile.AlternativGruppe = "";
						zeile.PubCode = "";
						zeile.BeginnEintrag = "";

						textliste.AddTextzeile(zeile);
					}

					return textliste;
				}
				else
				{
					return new Positionstext();
				}

			}
		}


		/// <summary>
		/// Through an ICloneable or Position reference this runs even for subclasses and yields a
		/// plain Position.
		/// </summary>
		public object Clone()
		{
			return new Position(this);
		}

		/// <summary>
		/// Checks run in a fixed order and the first difference wins: text (skipped with
		/// bExceptPostext), then, only when both are KatalogPosition, unit presence and value, then
		/// subset and price details for DevisPosition. Null gives undef, a non-Position throws
		/// ArgumentException, and a pair that is not both KatalogPosition gives undef even with
		/// equal texts.
		/// </summary>
		public Position.eEquality EqualTo(object obj, bool bExceptPostext)
		{
			if (obj == null) return Position.eEquality.undef;

			if (obj is Position)
			{
				Position pos = obj as Position;

				KatalogPosition kat1 = obj as KatalogPosition;
				DevisPosition dev1 = obj as DevisPosition;

				KatalogPosition kat2 = this as KatalogPosition;
				DevisPosition dev2 = this as DevisPosition;

				if (this.Postext.CompareTo(pos.Postext) != 0)
				{
					if (!bExceptPostext)
						return Position.eEquality.txt_diff;
				}
				if (kat2 != null && kat1 != null)
				{
					if ((kat2.Mengeneinheit == null) != (kat1.Mengeneinheit == null))
					{
						return Position.eEquality.unterpos_diff;
					}

					if ((kat2.Mengeneinheit != null) && (kat1.Mengeneinheit != null))
						if (!kat2.Mengeneinheit.Equals(kat1.Mengeneinheit))
						{
							return Position.eEquality.me_diff;
						}

					// Only the other is a DevisPosition: it passes only with exactly one subset
					// whose key matches a subset newly built from it, so counts of 0 and 3 both
					// give teilmengecount_gt2. If only this is a DevisPosition, no subset check
					// runs.
					if (dev2 == null && dev1 != null)
					{
						if (dev1.Teilmengen != null)
						{
							if (dev1.Teilmengen.CountTeilmengen != 1)
							{
								return Position.eEquality.teilmengecount_gt2;
							}
							else
							{
								Teilmenge teilmNeu = new Teilmenge(dev1);
								Teilmenge teilmErste = dev1.Teilmengen.GetTeilmenge(0) as Teilmenge;
								if (teilmNeu.KeyCompareTo(teilmErste) != 0)
								{
									return Position.eEquality.teilmenge_notempty;
								}
							}
						}
					}
					else if (dev2 != null && dev1 != null)
					{
						if (dev2.GleicherPreis != dev1.GleicherPreis)
						{
							return Position.eEquality.equalprice_diff;
						}

						if ((dev2.Teilmengen == null) != (dev1.Teilmengen == null))
						{
							return Position.eEquality.teilmengenref_diff;
						}

						if (dev2.Teilmengen != null && dev1.Teilmengen != null)
						{
							if (dev2.Teilmengen.CountTeilmengen != dev1.Teilmengen.CountTeilmengen)
							{
								return Position.eEquality.teilmengencount_diff;
							}
							else
							{
								// Subsets are compared pairwise by index, key before values.
								for (int i = 0; i < dev2.Teilmengen.CountTeilmengen; i++)
								{
									Teilmenge t1 = dev1.Teilmengen.GetTeilmenge(i) as Teilmenge;
									Teilmenge t2 = dev2.Teilmengen.GetTeilmenge(i) as Teilmenge;
									if (t2.KeyCompareTo(t1) != 0)
										return Position.eEquality.teilmengencode_diff;
									if (!t2.IsValuesEqualTo(t1))
										return Position.eEquality.teilmengenvalue_diff;
								}
							}
						}

						// Context data counts only when texts are compared too.
						if (!bExceptPostext)
						{
							if ((dev2.Kontextdaten == null) != (dev1.Kontextdaten == null))
							{
								return Position.eEquality.prd_list_diff;
							}

							if (dev2.Kontextdaten != null && dev1.Kontextdaten != null)
							{
								if (!dev2.Kontextdaten.EqualTo(dev1.Kontextdaten))
								{
									return Position.eEquality.prd_list_diff;
								}
							}
						}
					}
				}
				else
				{
					return Position.eEquality.undef;
				}
			}
			else
			{
				throw new System.ArgumentException("Es können nur Position Objekte verglichen werden");
			}
			return Position.eEquality.equal;
		}

		/// <summary>
		/// The collection is always cleared first, even for a format that then throws; a level not
		/// matched inside a case leaves it empty.
		/// </summary>
		public void ToInline(InlineCollection ilc, eToInlineFormat format)
		{
			ilc.Clear();
			switch (format)
			{
				case eToInlineFormat.Num_Praefix:
					{
						// A reserve window gets "R", otherwise a special position gets "S",
						// otherwise nothing is added.
						if (this.Posnum.IsReservefenster())
						{
							Span span = new Span();
							Run run = new Run("R");
							span.Inlines.Add(run);
							ilc.Add(span);
						}
						else if (this.Postext.IsSpezialposition)
						{
							Span span = new Span();
							Run run = new Run("S");
							span.Inlines.Add(run);
							ilc.Add(span);
						}
					}
					break;
				case eToInlineFormat.Num_Praefix_Kontext:
					if (this is PRIDALOR.LANLAVIK.KatalogPosition)
					{
						KatalogPosition kpos = (KatalogPosition)this;
						kpos.Postext.ToInline(ilc, PRIDALOR.LANLAVIK.eToInlineFormat.Num_Praefix_Kontext, kpos);
					}

					{
						if (this.Posnum.IsReservefenster())
						{
							Span span = new Span();
							Run run = new Run("R");
							span.Inlines.Add(run);
							ilc.Add(span);
						}
					}
					break;
				case eToInlineFormat.Anw_Praefix:
					this.Postext.ToInline(ilc, format, this);
					break;
				case eToInlineFormat.Anw_Text:
					{
						eAnwLevel anwlevel = this.Posnum.AnwLevel();
						switch (anwlevel)
						{
							case eAnwLevel.Dokumenttitel:
								Postext.ToInline(ilc, PRIDALOR.LANLAVIK.eToInlineFormat.Anw_Dokumenttitel, this);
								break;
							case eAnwLevel.Haupttitel:
								Postext.ToInline(ilc, PRIDALOR.LANLAVIK.eToInlineFormat.Anw_Haupttitel, this);
								break;
							case eAnwLevel.Titel:
								Postext.ToInline(ilc, PRIDALOR.LANLAVIK.eToInlineFormat.Anw_Titel, this);
								break;
							case eAnwLevel.Absatz:
								Postext.ToInline(ilc, PRIDALOR.LANLAVIK.eToInlineFormat.Anw_Absatz, this);
								break;
						}
						break;
					}
				case eToInlineFormat.Bkp_M_GpE:
					Posnum.ToInline(ilc, format);
					break;
				case eToInlineFormat.Anw_HT:
					Posnum.ToInline(ilc, format);
					break;
				case eToInlineFormat.Bkp_Titel:
					{
						eBkpLevel bkplevel = this.Posnum.BkpLevel();
						switch (bkplevel)
						{
							case eBkpLevel.Dokumenttitel:
								Suchtiteltext.ToInline(ilc, PRIDALOR.LANLAVIK.eToInlineFormat.Bkp_Dokumenttitel, this);
								break;
							case eBkpLevel.maingroup:
								Suchtiteltext.ToInline(ilc, PRIDALOR.LANLAVIK.eToInlineFormat.Bkp_maingroupTitel, this);
								break;
							case eBkpLevel.elementgroup:
								Suchtiteltext.ToInline(ilc, PRIDALOR.LANLAVIK.eToInlineFormat.Bkp_elementgroupTitel, this);
								break;
							case eBkpLevel.element:
								Suchtiteltext.ToInline(ilc, PRIDALOR.LANLAVIK.eToInlineFormat.Bkp_elementTitel, this);
								break;
							case eBkpLevel.subelement:
								Suchtiteltext.ToInline(ilc, PRIDALOR.LANLAVIK.eToInlineFormat.Bkp_subelementTitel, this);
								break;
						}
						break;
					}
				case eToInlineFormat.Bkp_Text:
					{
						eBkpLevel bkplevel = this.Posnum.BkpLevel();
						switch (bkplevel)
						{
							case eBkpLevel.Dokumenttitel:
								Postext.ToInline(ilc, PRIDALOR.LANLAVIK.eToInlineFormat.Bkp_Dokumenttitel, this);
								break;
							case eBkpLevel.maingroup:
								Postext.ToInline(ilc, PRIDALOR.LANLAVIK.eToInlineFormat.Bkp_maingroupText, this);
								break;
							case eBkpLevel.elementgroup:
								Postext.ToInline(ilc, PRIDALOR.LANLAVIK.eToInlineFormat.Bkp_elementgroupText, this);
								break;
							case eBkpLevel.element:
								Postext.ToInline(ilc, PRIDALOR.LANLAVIK.eToInlineFormat.Bkp_elementText, this);
								break;
							case eBkpLevel.subelement:
								Postext.ToInline(ilc, PRIDALOR.LANLAVIK.eToInlineFormat.Bkp_subelementText, this);
								break;
						}
						break;
					}
				case eToInlineFormat.Txt_AlternativgruppenCode:
					this.Postext.ToInline(ilc, format, this);
					break;
				case eToInlineFormat.Txt_Volltext_VarNr:
				case eToInlineFormat.Txt_Volltext_VarNr_HWT:
					{
						PRIDALOR.LANLAVIK.ePosLevel poslevel = this.Posnum.Level();
						if (poslevel < ePosLevel.Kapitel)
						{
							Postext.ToInline(ilc, PRIDALOR.LANLAVIK.eToInlineFormat.Txt_Kapitelgruppe, this);
						}
						else if (poslevel == PRIDALOR.LANLAVIK.ePosLevel.Kapitel)
						{
							// For a DevisPosition at chapter level a second line follows the text:
							// the KKK chapter form, a language sign looked up from the fourth
							// character of the number, "/", the four-digit issue year, " V'" and
							// characters five and six. With number "1234567" the sign comes from
							// "4" and the version from "56"; the number needs at least six
							// characters here.
							LineBreak lb = new LineBreak();
							this.Postext.ToInline(ilc, format, this);
							if (this is PRIDALOR.LANLAVIK.DevisPosition)
							{
								ilc.Add(lb);
								string sKapitelzeile = "";
								sKapitelzeile += this.Posnum.ToString(eToStringFormat.Kap_KKK);
								SPConline spc = new SPConline();
								sKapitelzeile += spc.getSprachzeichen(this.Posnum.Posnum.Substring(3, 1));
								sKapitelzeile += "/";
								if (this is PRIDALOR.LANLAVIK.DevisPosition)
								{
									sKapitelzeile += ((PRIDALOR.LANLAVIK.DevisPosition)this).Ausgabejahr.Jahr4;
									sKapitelzeile += " V'";
									sKapitelzeile += this.Posnum.Posnum.Substring(4, 2);
								}
								Span span = new Span();
								Run run = new Run(sKapitelzeile);
								span.Inlines.Add(run);
								ilc.Add(span);
							}
						}
						else
						{
							this.Postext.ToInline(ilc, format, this);
						}
						break;
					}
				case eToInlineFormat.Txt_Suchtitel:
					{
						PRIDALOR.LANLAVIK.ePosLevel poslevel = this.Posnum.Level();
						if (poslevel < ePosLevel.Kapitel)
						{
							Suchtiteltext.ToInline(ilc, PRIDALOR.LANLAVIK.eToInlineFormat.Txt_Kapitelgruppe, this);
						}
						else if (poslevel == PRIDALOR.LANLAVIK.ePosLevel.Kapitel)
						{
							Suchtiteltext.ToInline(ilc, PRIDALOR.LANLAVIK.eToInlineFormat.Txt_Kapitel, this);
						}
						else
						{
							this.Suchtiteltext.ToInline(ilc, format, this);
						}
						break;
					}
				case eToInlineFormat.Num_PPP:
				case eToInlineFormat.Num_KapSJJPPP:
					this.Posnum.ToInline(ilc, format);
					break;
				case eToInlineFormat.Num_KapPPP:
					this.Posnum.ToInline(ilc, format);
					break;
				case eToInlineFormat.Meh_ME:
					// The cast selects KatalogPosition.ToInline, which is declared new; other
					// types leave the collection empty.
					if (this is PRIDALOR.LANLAVIK.KatalogPosition)
						((PRIDALOR.LANLAVIK.KatalogPosition)this).ToInline(ilc, format);
					break;
				default:
					throw new System.ArgumentException("format wird hier nicht unterstützt");
			}
		}

		#region Notification
		/// <summary>
		/// Lock-free add and remove: the combined delegate is stored only if the field still holds
		/// the value read, otherwise the loop retries with the current one.
		/// </summary>
		public event NotificationPos TeilmengenChanged
		{
			add
			{
				NotificationPos hCurrent = this.teilmengenChanged;
				NotificationPos hExpected;
				do
				{
					hExpected = hCurrent;
					NotificationPos hNew = (NotificationPos)System.Delegate.Combine(hExpected, value);
					hCurrent = System.Threading.Interlocked.CompareExchange<NotificationPos>(ref this.teilmengenChanged, hNew, hExpected);
				}
				while (hCurrent != hExpected);
			}
			remove
			{
				NotificationPos hCurrent = this.teilmengenChanged;
				NotificationPos hExpected;
				do
				{
					hExpected = hCurrent;
					NotificationPos hNew = (NotificationPos)System.Delegate.Remove(hExpected, value);
					hCurrent = System.Threading.Interlocked.CompareExchange<NotificationPos>(ref this.teilmengenChanged, hNew, hExpected);
				}
				while (hCurrent != hExpected);
			}
		}
		#endregion

		#region INotifyPropertyChanged Members

		/// <summary>
		/// Same compare-and-swap pattern as TeilmengenChanged.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				PropertyChangedEventHandler hCurrent = this.propertyChanged;
				PropertyChangedEventHandler hExpected;
				do
				{
					hExpected = hCurrent;
					PropertyChangedEventHandler hNew = (PropertyChangedEventHandler)System.Delegate.Combine(hExpected, value);
					hCurrent = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, hNew, hExpected);
				}
				while (hCurrent != hExpected);
			}
			remove
			{
				PropertyChangedEventHandler hCurrent = this.propertyChanged;
				PropertyChangedEventHandler hExpected;
				do
				{
					hExpected = hCurrent;
					PropertyChangedEventHandler hNew = (PropertyChangedEventHandler)System.Delegate.Remove(hExpected, value);
					hCurrent = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, hNew, hExpected);
				}
				while (hCurrent != hExpected);
			}
		}

		public void SuspendPropertyChanged()
		{
			iSuspendPropertyChanged++;
		}
		/// <summary>
		/// Never goes below zero, so an extra Resume has no effect; events raised while suspended
		/// are dropped, not replayed.
		/// </summary>
		public void ResumePropertyChanged()
		{
			if (iSuspendPropertyChanged > 0)
				iSuspendPropertyChanged--;
		}


		public void OnPropertyChanged(String propertyName)
		{
			if (iSuspendPropertyChanged==0)
			{
				if (this.propertyChanged != null)
				{
					PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);

					this.propertyChanged(this, e);

				}


				// Subset-related names additionally notify TeilmengenChanged listeners.
				if (propertyName == "Teilmengen" || propertyName == "Teilmenge" || propertyName == "Ausmasszeilen")
				{
					if (this.teilmengenChanged != null) this.teilmengenChanged(this, propertyName);
				}

			}
		}


		#endregion

		public void OnDeserialization(Object sender)
		{
			this._IsFiltered = true;
		}

		/// <summary>
		/// Writes a false flag, the number string, then text and search title; subclasses call this
		/// first and append their own fields.
		/// </summary>
		public void Serialize(PRIDALOR.LIB.BinaryWriterD5 writer)
		{
			writer.Write(false);
			writer.Write(this.posnum.Posnum);

			this.postext.Serialize(writer);

			this.suchtiteltext.Serialize(writer);
		}

		public void Deserialize(PRIDALOR.LIB.BinaryReaderD5 reader)
		{
			// The leading flag is read and discarded; Parent is reset because the owning document
			// is not part of the stream, and the number goes into the existing posnum object.
			reader.ReadBoolean();
			this.Parent = null;
			this.posnum.Posnum = reader.ReadString();

			this.postext.Deserialize(reader);

			this.suchtiteltext.Deserialize(reader);
		}
	}
}
