/*
 * Holds the ordered text lines of a position and turns them into plain strings, search and
 * comparison keys, a binary stream, or WPF inline content. Lines enter through AddTextzeile, which
 * re-sorts the list on every add, or through Deserialize, which appends them in stored order. The
 * string methods all build on GetTextLines and Normalize. ToInline clears a caller-supplied
 * InlineCollection and fills it according to the format. Several formats read context, correction
 * and hint data from the KatalogPosition and add tooltip buttons through the two Add…Control
 * helpers.
 */
using System;
using PRIDALOR.LIB;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Documents;
using System.Collections.Generic;

namespace PRIDALOR.LANLAVIK
{
    [Serializable]
	public partial class Positionstext : IPositionstext, IComparable, ICloneable
	{
        [NonSerialized]
        private readonly static int MaxDisplayTextzeilen = 9900;

		/// <summary>
		/// Holds ITextzeile items; every index-based accessor below reads this list in its current
		/// order.
		/// </summary>
		private ArrayList	txtListe = new ArrayList();

		public Positionstext()
		{
		}

		/// <summary>
		/// Builds a new instance and fills its own list with each line's Clone, so adding or
		/// removing lines on the copy leaves this list unchanged.
		/// </summary>
		public object Clone()
		{
			Positionstext pNeu = new PRIDALOR.LANLAVIK.Positionstext();

			foreach(ITextzeile txZeile in txtListe)
			{
				pNeu.txtListe.Add(txZeile.Clone());
			}

			return pNeu;
		}

		public int CountTextzeilen
		{
			get { return txtListe.Count; }
		}

		public ITextzeile GetTextzeile(int idx)
		{
			return (ITextzeile)txtListe[idx];
		}

		/// <summary>
		/// Joins the first count lines with Environment.NewLine. Count is clamped to the line
		/// total, and zero or less yields "". Example: lines "A", "B", "C" with count 2 give "A" +
		/// NewLine + "B".
		/// </summary>
		private string GetTextLines(int count)
		{
			string txtString = "";
						
			if(count > CountTextzeilen)
			{
				count = CountTextzeilen;
			}

			if(count > 0)
			{
				txtString = GetTextzeile(0).Text.ToString();
			}

			for(int i=1; i<count; i++)
			{
				txtString += System.Environment.NewLine + GetTextzeile(i).Text.ToString();					
			}

			return txtString;
		}

		/// <summary>
		/// Lists each VariableNr where it differs from the line before it, so only changes along
		/// the list are recorded, and a number that reappears later after another number is listed
		/// again. The comparison starts from "00", so leading "00" lines are skipped, and "00"
		/// appears only when b00 prepends it. Example: variables 00, 00, 01, 01, 02 give
		/// ["01","02"], or ["00","01","02"] with b00.
		/// </summary>
		public List<string> GetVariablen(bool b00)
		{
		List<string> sList = new List<string>();
		string var = "00";

			if(b00)
			{
				sList.Add(var);
			}

			if(CountTextzeilen > 0){
				for(int i=0; i<CountTextzeilen; i++){
					Textzeile tz = GetTextzeile(i) as Textzeile;
					if(tz.VariableNr != var){
						sList.Add(tz.VariableNr);
						var = tz.VariableNr;
					}
				}
			}

			return sList;
		}

		public override string ToString()
		{
		    return GetTextLines(CountTextzeilen);
		}

		/// <summary>
		/// Textzeilen zu einer Variablennummer
		/// </summary>
		/// <param name="varNr">Variablennummer</param>
		/// <param name="bNurOffen">nur ab BeginnEintrag nehmen</param>
		/// <returns>Textzeilen</returns>
		public string ToString(string varNr, bool bNurOffen)
		{
		// Concatenates the ToString of every line with the given variable number, with no
		// separator between them.
		string txt = "";
        string tmpTxt = "";

			for(int i=0; i<CountTextzeilen; i++)
			{
				ITextzeile tz = GetTextzeile(i);

				if(tz.VariableNr == varNr)
				{
					tmpTxt = tz.ToString();
					
					if(bNurOffen)
					{
                        // BeginnEintrag is a 1-based start position of the open part. Zero, or a
                        // value past the end, contributes nothing. Example: "Breite 40 cm" with
                        // BeginnEintrag "8" keeps Substring(7) = "40 cm".
                        int be = int.Parse(tz.BeginnEintrag);

                        if (be > tmpTxt.Length)
                        {
                            tmpTxt = "";
                        }
                        else if (be == 0)
                        {
                            tmpTxt = "";
                        }
                        else
                        {
                            tmpTxt = tmpTxt.Substring(be - 1);
                        }
					}

					txt += tmpTxt;
				}
			}

			return txt;
		}

		/// <summary>
		/// Suchtitel and Kurztext2 both return the first two lines and Kurztext1 the first line.
		/// Unlisted formats fall back to the full text.
		/// </summary>
		public string ToString(eToStringFormat Format)
		{
			switch(Format)
			{
				case eToStringFormat.Txt_Volltext:
					return ToString();
				case eToStringFormat.Txt_Volltext_normalisiert:
					return Normalize(ToString());
				case eToStringFormat.Txt_Suchtitel:
					return GetTextLines(2);
				case eToStringFormat.Txt_Kurztext2:
					return GetTextLines(2);
				case eToStringFormat.Txt_Kurztext1:
					return GetTextLines(1);
                case eToStringFormat.Txt_Hinweistext:
                    return LayoutHinweistext();
                default:
					return ToString();
			}
		}

        /// <summary>
        /// Inserts the correction button for one variable, followed by a line break so the
        /// variable's text starts on the next line. The button's DataContext is the
        /// Korrekturinformation, its tooltip shows ShortDescription, and clicks go to the handler
        /// of the position's parent NPKKatalog.
        /// </summary>
        private void AddKorrekturinformationControl(InlineCollection ilc, KatalogPosition pos, Korrekturinformation korrinfo)
        {
            string korrflag = korrinfo.Type;
            string tooltipText = korrinfo.ShortDescription;

            InlineUIContainer uiContainer = new InlineUIContainer();

            // Neues FrameworkElement (Button) generieren:
            FrameworkElement fw = Application.Current.FindResource("D5ControlNPKKorrekturinformation") as FrameworkElement;
            fw.DataContext = korrinfo;

            // Handler, TextBlock
            Button button = fw as Button;
            if (button != null)
            {
                button.Click += ((NPKKatalog)pos.Parent).KorrekturinformationAnzeigenHandler.Invoke;
                fw = button;
            }

            TextBlock textblock = fw.ToolTip as TextBlock;
            if (textblock != null)
            {
                textblock.Text = tooltipText;
            }

            // Container an inlines anhängen
            uiContainer.Child = fw;
            ilc.Add(uiContainer);

            LineBreak lb = new LineBreak();
            ilc.Add(lb);

        }//AddKorrekturinformationControl

        /// <summary>
        /// Adds a line break, then a hint button on its own line. When hinweistext is given, an
        /// invisible "00* " span comes first so the icon lines up under the text column. An empty
        /// hinweistext skips that filler and makes the tooltip show the position-level hint.
        /// </summary>
        private void AddHinweistextControl(InlineCollection ilc, KatalogPosition pos, string hinweistext, SolidColorBrush transparentBrush)
        {
            LineBreak lb = new LineBreak();
            ilc.Add(lb);

            Span sp = null;
            Run run = null;

            // Füller für Plus-Icon (Tab)
            if (!String.IsNullOrEmpty(hinweistext))
            {
                sp = new Span();
                run = new Run("00* ");
                sp.Foreground = transparentBrush;
                sp.Inlines.Add(run);

                ilc.Add(sp);
            }

            InlineUIContainer uiContainer = new InlineUIContainer();

            // Neues FrameworkElement (Button) generieren:
            FrameworkElement fw = Application.Current.FindResource("D5ControlNPKHinweistext") as FrameworkElement;

            // Handler für "MouseEnter" und "MouseLeave" für Tooltip
            fw.MouseEnter += pos.HinweistextControl_MouseEnter;
            fw.MouseLeave += pos.HinweistextControl_MouseLeave;

            // Handler, TextBlock
            Button button = fw as Button;
            if (button != null)
            {
                button.Click += HinweistextButton_Click;
                fw = button;
            }

            TextBlock textblock = fw.ToolTip as TextBlock;
            if (textblock != null)
            {
                string s = hinweistext;
                if (String.IsNullOrEmpty(s))
                {
                    s = pos.Hinweistextdaten.getHinweistextZuPosition();
                }

                textblock.Text = s;
            }

            // Container an inlines anhängen
            uiContainer.Child = fw;
            ilc.Add(uiContainer);

        }//AddHinweistextControl

        /// <summary>
        /// Click handler for the hint button; it has an empty body.
        /// </summary>
        void HinweistextButton_Click(object sender, RoutedEventArgs e)
        {
        }//HinweistextButton_Click

        /// <summary>
        /// False for an empty text. Otherwise walks the lines tracking the current alternative
        /// group and the VariableNr at its first line. A line whose trimmed, non-blank group equals
        /// the previous line's group but carries another VariableNr makes it false. Example:
        /// (01,"A"), (01,"A") is valid; (01,"A"), (02,"A") is not.
        /// </summary>
        public bool IsValid
		{
			get
			{
				bool bres = true;

				if(CountTextzeilen == 0)
				{
					bres = false;
				}
				else
				{
					string lastVarr = "";
					string lastAlt = null;

					for(int i=0; i<CountTextzeilen; i++)
					{
						ITextzeile tz = this.GetTextzeile(i);

						string alt = tz.AlternativGruppe;

						if(lastAlt != null && lastAlt != "" && lastAlt == alt.Trim() && lastVarr != tz.VariableNr)
						{
							bres = false;

							break;
						}

						if(lastAlt != alt)
						{
							lastVarr = tz.VariableNr;
						}

						lastAlt = alt;

						if(lastAlt != null)
							lastAlt = lastAlt.Trim();
					}
				}

				return bres;
			}
		}

		public void ToInline(InlineCollection ilc, eToInlineFormat format, IPosition pos)
		{
			// Every format starts from an empty collection, so callers never see leftover inlines.
			ilc.Clear();

            Color transparentcolor = Color.FromArgb(0x00, 0x00, 0x00, 0x00);
            SolidColorBrush transparentBrush = new SolidColorBrush(transparentcolor);

			switch(format)
			{
				// Shows each line's alternative-group code on its own line. It applies the same
				// rule as IsValid but does not stop at the first breach. For a DevisPosition, each
				// breaching line gets a red background and a trailing space.
				case eToInlineFormat.Txt_AlternativgruppenCode:
					bool alt_bres;

					string lastVarr = "";
					string lastAlt = null;

					int k = CountTextzeilen;

					if(k > MaxDisplayTextzeilen && pos is DevisPosition)
					{
						k = MaxDisplayTextzeilen;
					}

					for(int i=0; i<k; i++)
					{
						ITextzeile tz = this.GetTextzeile(i);

						string alt = tz.AlternativGruppe;

						if(i > 0)
						{
							LineBreak lb = new LineBreak();

							ilc.Add(lb);
						}

						alt_bres = true;
						if(lastAlt != null && lastAlt != "" && lastAlt == alt.Trim() && lastVarr != tz.VariableNr)
						{
							alt_bres = false;
						}

						Span sp = new Span();

						if(!alt_bres && pos is DevisPosition)
						{
							sp.Background = Brushes.Red; 

							Run run = new Run(alt + " ");

							sp.Inlines.Add(run);
						}
						else
						{
							Run run = new Run(alt);

							sp.Inlines.Add(run);
						}

						ilc.Add(sp);

						if(lastAlt != alt)
						{
							lastVarr = tz.VariableNr;
						}

						lastAlt = alt;

						if(lastAlt != null)
							lastAlt = lastAlt.Trim();
					}

					return;
				case eToInlineFormat.Txt_Suchtitel:
				case eToInlineFormat.Txt_Kapitelgruppe:
				case eToInlineFormat.Txt_Kapitel:

					// Without lines, a gray light italic placeholder names what is missing for the
					// chosen format. Otherwise each line becomes one span: bold for Kapitel, and
					// italic for Suchtitel lines of variable "01".
					if(CountTextzeilen == 0)
					{
						string text = "<Text fehlt>";
						switch(format)
						{
							case eToInlineFormat.Txt_Suchtitel: text = "<Suchtitel fehlt>"; break;
							case eToInlineFormat.Txt_Kapitelgruppe: text = "<Titel Kapitelgruppe fehlt>"; break;
							case eToInlineFormat.Txt_Kapitel: text = "<Text fehlt>"; break;
						}

						Span sp = new Span();

						Run run    = new Run(text);
						sp.FontWeight = System.Windows.FontWeights.Light;
						sp.FontStyle = System.Windows.FontStyles.Italic;
						sp.Foreground = Brushes.Gray;

						sp.Inlines.Add(run);
						ilc.Add(sp);
					}
					else
					{
						for(int i=0; i<CountTextzeilen; i++)
						{
							ITextzeile tz = this.GetTextzeile(i);

							if(i>0)
							{
								LineBreak lb = new LineBreak();

								ilc.Add(lb);
							}

							Span sp = new Span();
							
							Run run = new Run(tz.Text);
							
							if(format == eToInlineFormat.Txt_Kapitel)
							{
								sp.FontWeight = System.Windows.FontWeights.Bold;
							}
							
							if(format == eToInlineFormat.Txt_Suchtitel && tz.VariableNr == "01")
							{
								sp.FontStyle = System.Windows.FontStyles.Italic;
							}

							sp.Inlines.Add(run);
							ilc.Add(sp);
						}
					}

					return;
				// Builds the marker column that sits beside the text. normal stays true until an
				// E, e, i or 99 marker is added. If it is still true at the end, the collection is
				// cleared, which also removes any PRD mark, "S" marker or line breaks added on the
				// way.
				case eToInlineFormat.Num_Praefix_Kontext:

					KontextdatenZuPosition kd = null;
					EcoDevis ec_Existenz = null;
					EcoDevis ec_EckickeMark = null;
					EcoDevis ec_EckickeConnected = null;
					bool normal = true;

					KatalogPosition kp = pos as KatalogPosition;
					DevisPosition dp = pos as DevisPosition;

					if(kp != null)
					{
						kd = kp.Kontextdaten;
					}

					if(CountTextzeilen == 0 ){
						normal= false;
					}

					if(normal)
					{
						int k1 = CountTextzeilen;

						if(k1 > MaxDisplayTextzeilen && pos is DevisPosition)
						{
							k1 = MaxDisplayTextzeilen;
						}

						for(int i=0; i<k1; i++)
						{
							ITextzeile tz = this.GetTextzeile(i);

							ITextzeile prevTz = null;
							if(i == 0)
							{
								if(dp == null && kp.Kontextdaten != null)
								{
									// Before the first line, the PRD entry for variable "00"
									// contributes its Mark in blue.
									PRDEintrag prd = kp.Kontextdaten.getPRDEintragZuVariable("00");
									if(prd != null)
									{
										Span spPrd = new Span();

										Run runPrd = new Run(prd.Mark);

										spPrd.Foreground = Brushes.Blue;

										spPrd.Inlines.Add(runPrd);

										ilc.Add(spPrd);
									}
								}
							}
							else
							{
								LineBreak lb = new LineBreak();

								ilc.Add(lb);

								prevTz = this.GetTextzeile(i-1);
							}

							if(kd != null)
							{
								// Markers are evaluated only on the first line of each variable,
								// so continuation lines get just a line break.
								if(prevTz == null || prevTz.VariableNr.CompareTo(tz.VariableNr) != 0)
								{
									ec_Existenz = kd.getEcoDevisZuVariable(tz.VariableNr, "E");
									ec_EckickeMark = kd.getEcoDevisZuVariable(tz.VariableNr, "e");
									ec_EckickeConnected = kd.getEcoDevisZuVariable(tz.VariableNr, "i");

									bool new_ec_Existenz = ec_Existenz != null;
									bool new_ec_EckickeMark = ec_EckickeMark != null; 
									bool new_ec_EckickeConnected = ec_EckickeConnected != null; 

									// For a DevisPosition, each marker is dropped when its EcoText
									// is non-empty and differs from the open part of that
									// variable's text, as built by ToString(varNr, true).
									if(pos is DevisPosition)
									{
										string eco1 = "";
										string eco2 = "";

										if(new_ec_Existenz)
										{
											eco1 = ec_Existenz.EcoText;

											if(!String.IsNullOrEmpty(eco1))
											{
												eco2 = this.ToString(tz.VariableNr, true);

												if(eco1.CompareTo(eco2) != 0)
												{
													new_ec_Existenz = false;
												}
											}
										}

										if(new_ec_EckickeMark)
										{
											eco1 = ec_EckickeMark.EcoText;

											if(!String.IsNullOrEmpty(eco1))
											{
												eco2 = this.ToString(tz.VariableNr, true);

												if(eco1.CompareTo(eco2) != 0)
												{
													new_ec_EckickeMark = false;
												}
											}
										}

										if(new_ec_EckickeConnected)
										{
											eco1 = ec_EckickeConnected.EcoText;

											if(!String.IsNullOrEmpty(eco1))
											{
												eco2 = this.ToString(tz.VariableNr, true);

												if(eco1.CompareTo(eco2) != 0)
												{
													new_ec_EckickeConnected = false;
												}
											}
										}
									}

									if(new_ec_Existenz)
									{

										Span spEc = new Span();

										Run runEc = new Run("E");

										// The Run's Tag carries the matching EcoDevis, so whoever
										// handles the inline can reach the underlying entry.
										runEc.Tag = ec_Existenz;

										spEc.Foreground = Brushes.Green;

										spEc.Inlines.Add(runEc);

										ilc.Add(spEc);

										normal = false;
									}

									if (new_ec_EckickeMark)
									{
										Span spEc = new Span();

										Run runEc = new Run("e");

										runEc.Tag = ec_EckickeMark;

										spEc.Foreground = Brushes.Green;

										spEc.Inlines.Add(runEc);

										ilc.Add(spEc);

										normal = false;
									}

									if(new_ec_EckickeConnected)
									{
										Span spEc = new Span();

										Run runEc = new Run("i");

										runEc.Tag = ec_EckickeConnected;

										spEc.Foreground = Brushes.Green;

										spEc.FontStyle = System.Windows.FontStyles.Italic;

										spEc.Inlines.Add(runEc);

										ilc.Add(spEc);

										normal = false;
									}

									if(tz.VariableNr == "99")
									{
										Span spEc = new Span();

										Run runEc = new Run("99");

										runEc.Tag = pos;

										spEc.Foreground = Brushes.Black;

										spEc.Inlines.Add(runEc);

										ilc.Add(spEc);

										normal = false;
									}
								}

							}
							else{
								// Without context data, an "S" marks the first line when
								// IsSpezialposition holds, and variable 99 gets a "99" marker
								// unless the position number is a reserve window.
								if(i==0){
									if(this.IsSpezialposition)
									{
										Span spEc = new Span();

										Run runEc = new Run("S");

										spEc.Inlines.Add(runEc);

										ilc.Add(spEc);
									}
								}
								if(prevTz == null || prevTz.VariableNr.CompareTo(tz.VariableNr) != 0)
								{
									if(tz.VariableNr == "99")
									{
										if(!pos.Posnum.IsReservefenster())
										{
											Span spEc = new Span();

											Run runEc = new Run("99");

											runEc.Tag = pos;

											spEc.Foreground = Brushes.Black;

											spEc.Inlines.Add(runEc);

											ilc.Add(spEc);

											normal = false;
										}
									}
								}
							}
						}
					}

					if(normal)
					{
						ilc.Clear();
					}
					return;
				// Renders the full text with variable numbers. Each line shows, in order: the
				// number column, a "*"/"+" marker, the fixed text, then the italic open part. The
				// _HWT variant also adds hint buttons.
				case eToInlineFormat.Txt_Volltext_VarNr:
				case eToInlineFormat.Txt_Volltext_VarNr_HWT:

					KontextdatenZuPosition kd2 = null;
					EcoDevis ec_Existenz2 = null;
					EcoDevis ec_EckickeMark2 = null;
					EcoDevis ec_EckickeConnected2 = null;

					KatalogPosition kp2 = pos as KatalogPosition;

					if(kp2 != null)
					{
						kd2 = kp2.Kontextdaten;
					}

					// An empty text returns immediately with a red placeholder, so no hint buttons
					// are added in that case.
					if(CountTextzeilen == 0){
						string text = "<Text fehlt>";

						Span sp = new Span();
						
						Run run    = new Run(text);
						sp.FontWeight = System.Windows.FontWeights.Light;
						sp.FontStyle = System.Windows.FontStyles.Italic;
						sp.Background = Brushes.Red; 

						sp.Inlines.Add(run);
						ilc.Add(sp);

						return;
					}

					int k2 = CountTextzeilen;

					if(k2 > MaxDisplayTextzeilen && pos is DevisPosition)
					{
						k2 = MaxDisplayTextzeilen;
					}

					for(int i=0; i<k2; i++)
					{
						ITextzeile tz = this.GetTextzeile(i);

						ITextzeile prevTz = null;
						ITextzeile nextTz = null;

						if(i>0)
						{
							LineBreak lb = new LineBreak();

							ilc.Add(lb);

							prevTz = this.GetTextzeile(i-1);
						}

						if(kd2 != null)
						{
							// Correction info and the three EcoDevis lookups are refreshed only
							// when a new variable starts. The looked-up values then carry over and
							// colour every continuation line of that variable green.
							if(prevTz == null || prevTz.VariableNr.CompareTo(tz.VariableNr) != 0)
							{
								Korrekturinformation korrinfo = kd2.getKorrekturinformationZuVariable(tz.VariableNr);
								if (korrinfo != null)
                                {
                                    AddKorrekturinformationControl(ilc, kp2, korrinfo);
                                }
                                
								ec_Existenz2 = kd2.getEcoDevisZuVariable(tz.VariableNr, "E");
								ec_EckickeMark2 = kd2.getEcoDevisZuVariable(tz.VariableNr, "e");
								ec_EckickeConnected2 = kd2.getEcoDevisZuVariable(tz.VariableNr, "i");
							}
						}
		
						// Variables above "00" show "NN " in front. On continuation lines it is
						// drawn transparent, so the columns stay aligned without repeating the
						// number.
						if(tz.VariableNr.CompareTo("00") > 0)
						{
							Span sp1 = new Span();

                            Run run1 = new Run(tz.VariableNr + " ");

							if (prevTz != null && prevTz.VariableNr.CompareTo(tz.VariableNr) == 0)
							{
								sp1.Foreground = transparentBrush;
							}

							sp1.Inlines.Add(run1);
							ilc.Add(sp1);
						}

						int intEckVarrStart2 = 0;
						if(tz.BeginnEintrag3rdParty != null)
						{
							// An unparsable BeginnEintrag3rdParty leaves 0 here, so the "*" stays
							// visible and is inserted at the start of the open part.
							int.TryParse(tz.BeginnEintrag3rdParty,out intEckVarrStart2);
						}

						if(tz.VariableNr.CompareTo("00") > 0 )
						{
							Span sp = new Span();

							Run run = new Run("*");

							Run run_alt = new Run("+");

							// "+" marks an alternative variable. Otherwise a "*" is shown, but it
							// is transparent when no third-party start is set or that start is
							// negative.
							if(tz.BeginnEintrag3rdParty == null || intEckVarrStart2 < 0)
							{
								if(!tz.IsAlternVar)
								{
									sp.Foreground = transparentBrush;
								}
							}

							if(tz.IsAlternVar)
							{
								sp.Inlines.Add(run_alt);
							}
							else
							{
								sp.Inlines.Add(run);
							}

							ilc.Add(sp);
						}

						int intAt = 0;
						int.TryParse(tz.BeginnEintrag, out intAt);

						int iAt=0;
						// With BeginnEintrag zero, negative or unparsable, the whole line counts
						// as fixed text and no open-part span follows.
						if(intAt <= 0)
						{
							iAt = tz.Text.Length;
						}
						else
						{
							// A start past the end of Text shows the whole line as fixed text.
							iAt = Math.Min(intAt-1, tz.Text.Length);
						}

						string text1 = tz.Text.Substring(0,iAt);

						Span sp2 = new Span();
						
						Run run2 = new Run(text1);

						if(tz.VariableNr.CompareTo("00") == 0)
						{
							sp2.FontWeight = System.Windows.FontWeights.DemiBold;
						}

						if(ec_EckickeConnected2 != null
							|| ec_EckickeMark2 != null
							|| ec_Existenz2 != null)
						{
							sp2.Foreground = Brushes.Green;
						}

						sp2.Inlines.Add(run2);
						ilc.Add(sp2);


						// Example: "Breite 40 cm" with BeginnEintrag "8" gives iAt 7, fixed
						// "Breite " and open "40 cm". A third-party start of 2 turns the open part
						// into "40* cm". When the start is beyond the open part's length, the "*"
						// is appended at the end instead.
						if(intAt > 0)
						{
							string text2 = tz.Text.Remove(0,iAt);


							if(tz.BeginnEintrag3rdParty != null && intEckVarrStart2 >= 0)
							{
								if(text2.Length < intEckVarrStart2)
								{
									text2 += "*";
								}
								else
								{
									text2 = text2.Insert(intEckVarrStart2,"*");
								}
							}

							Span sp3 = new Span();

							Run run3 = new Run(text2);

							sp3.Inlines.Add(run3);

							sp3.FontStyle = System.Windows.FontStyles.Italic;

							if(ec_EckickeConnected2 != null
								|| ec_EckickeMark2 != null
								|| ec_Existenz2 != null)
							{
								sp3.Foreground = Brushes.Green;
							}

							ilc.Add(sp3);
						}

                        if (format == eToInlineFormat.Txt_Volltext_VarNr_HWT)
                        {
                            if (kp2 != null && kp2.Hinweistextdaten != null)
                            {
                                string ht = kp2.Hinweistextdaten.getHinweistextZuVariable(tz.VariableNr);
                                if (!String.IsNullOrEmpty(ht))
                                {
                                    bool addControl = true;
                                    // Each variable's hint button is added only after that
                                    // variable's last displayed line, so a variable spread over
                                    // several lines gets a single button.
                                    if (i + 1 < k2)
                                    {
                                        nextTz = this.GetTextzeile(i + 1);
                                        if(nextTz != null && nextTz.VariableNr == tz.VariableNr)
                                        {
                                            addControl = false;
                                        }
                                    }

                                    if (addControl)
                                    {
                                        AddHinweistextControl(ilc, kp2, ht, transparentBrush);
                                    }
                                }
                            }
                        }


					}

					// When the line cap cut the list short, a final "..." line signals the hidden
					// rest.
					if(this.CountTextzeilen > k2)
					{
						LineBreak lb = new LineBreak();
						ilc.Add(lb);

						Span spW = new Span();

						Run runW = new Run("...");

						spW.Inlines.Add(runW);

						ilc.Add(spW);
					}

                    if (format == eToInlineFormat.Txt_Volltext_VarNr_HWT)
                    {
                        if (kp2 != null && kp2.Hinweistextdaten != null)
                        {
                            string ht = kp2.Hinweistextdaten.getHinweistextZuPosition();
                            if (!String.IsNullOrEmpty(ht))
                            {
                                // The empty text here makes AddHinweistextControl use the
                                // position-level hint for the tooltip and skip the filler span.
                                AddHinweistextControl(ilc, kp2, "", transparentBrush);
                            }
                        }
                    }

					return;
				// Merges lines into flowing text. A trailing "-" is removed and the next line is
				// joined without a space; other lines are joined with a space. A later line made
				// only of dashes is not added as text: it ends the current block, which is emitted
				// underlined. Blocks follow each other without line breaks. Example: "Allgemeine
				// Bestim-", "mungen", "-----" give one underlined span "Allgemeine Bestimmungen".
				case eToInlineFormat.Anw_Dokumenttitel:
				case eToInlineFormat.Anw_Haupttitel:
				case eToInlineFormat.Anw_Titel:
				case eToInlineFormat.Anw_Absatz:
					string allTextString = "";
					for(int i=0; i<CountTextzeilen; i++)
					{
						ITextzeile tz = this.GetTextzeile(i);

						string text = tz.Text;

						bool bUnterstreichen = false;

						if(i>0 && text == "-".PadRight(text.Length, '-'))
						{
							bUnterstreichen = true;
						}

						int alteLaenge = allTextString.Length;
						if(alteLaenge > 0 && !bUnterstreichen)
						{
							string letztesZeichen = allTextString[alteLaenge-1].ToString();
							
							if(letztesZeichen == "-") 
							{
								allTextString = allTextString.Remove(alteLaenge -1);
								allTextString += text;
							}
							else
							{
                                allTextString += " " + text;
							}
						}
						else if(alteLaenge <= 0)
						{
							allTextString = text;
						}

						if(i==CountTextzeilen-1 || bUnterstreichen)
						{
							Span sp = new Span();

							Run run = new Run(allTextString);

							sp.Inlines.Add(run);

							if(bUnterstreichen)
							{
								sp.TextDecorations = System.Windows.TextDecorations.Underline;
							}

							switch(format)
							{
								case eToInlineFormat.Anw_Dokumenttitel:
									sp.FontStyle = System.Windows.FontStyles.Italic;
									sp.FontWeight = System.Windows.FontWeights.Bold;
									break;
								case eToInlineFormat.Anw_Haupttitel:
									sp.FontWeight = System.Windows.FontWeights.Bold;
									break;
								case eToInlineFormat.Anw_Titel:
									break;
								case eToInlineFormat.Anw_Absatz:
									break;
							}

							ilc.Add(sp);
							allTextString = "";
						}
					}

					return;

				case eToInlineFormat.Bkp_Dokumenttitel:
				case eToInlineFormat.Bkp_maingroupTitel:
				case eToInlineFormat.Bkp_elementgroupTitel:
				case eToInlineFormat.Bkp_elementTitel:
				case eToInlineFormat.Bkp_subelementTitel:
				case eToInlineFormat.Bkp_maingroupText:
				case eToInlineFormat.Bkp_elementgroupText:
				case eToInlineFormat.Bkp_elementText:
				case eToInlineFormat.Bkp_subelementText:

					// One span per line, separated by line breaks. maingroupText is bold italic,
					// Dokumenttitel and elementgroupText are bold, and the other formats stay
					// plain.
					for(int i=0; i<CountTextzeilen; i++)
					{
						ITextzeile tz = this.GetTextzeile(i);

						if(i>0)
						{
							LineBreak lb = new LineBreak();

							ilc.Add(lb);
						}

						string text = tz.Text;
						Span sp = new Span();

						Run run = new Run(text);

						sp.Inlines.Add(run);
						switch(format)
						{
							case eToInlineFormat.Bkp_maingroupText:
								sp.FontStyle = System.Windows.FontStyles.Italic;
								sp.FontWeight = System.Windows.FontWeights.Bold;
								break;
							case eToInlineFormat.Bkp_Dokumenttitel:
							case eToInlineFormat.Bkp_elementgroupText:
								sp.FontWeight = System.Windows.FontWeights.Bold;
								break;
							case eToInlineFormat.Bkp_elementText:
								break;
							case eToInlineFormat.Bkp_subelementText:
								break;
						}
						ilc.Add(sp);
					}
					return;
				// Anw_Praefix is the only case that leaves the switch, so only it reaches the icon
				// code below, starting from the cleared collection.
				case eToInlineFormat.Anw_Praefix:
					break;
				case eToInlineFormat.Anw_HT:
				case eToInlineFormat.Bkp_Text: 
				case eToInlineFormat.Bkp_Titel: 
				case eToInlineFormat.Bkp_M_GpE:
				case eToInlineFormat.Meh_ME:
				case eToInlineFormat.Num_Praefix:
				case eToInlineFormat.Num_PPP:
				case eToInlineFormat.Num_PPP000:
				case eToInlineFormat.Num_KapPPP:
				case eToInlineFormat.Num_KapSJJPPP:
					return;
                default: return;
            }

			// Spezialpositionsicon anzeigen
			bool spezialposition = false;
			// Uses PubCode "04" here, not the codes that IsSpezialposition checks; the result is a
			// single "*" when any line has it.
			for(int i=0; i<CountTextzeilen; i++)
			{
				ITextzeile tz = this.GetTextzeile(i);
				if(tz.PubCode.CompareTo("04") == 0)	spezialposition = true;
			}

			if(spezialposition)
			{
				Span spEc = new Span();

				Run runEc = new Run("*");

				spEc.Inlines.Add(runEc);

				ilc.Add(spEc);
			}
 		}

		/// <summary>
		/// True as soon as any line has PubCode "02", "03" or "07". Lines with a null PubCode are
		/// skipped, and an empty text gives false.
		/// </summary>
		public bool IsSpezialposition
		{
			get
			{
				if(CountTextzeilen == 0)
				{
					return false;
				}

				for(int i=0; i<CountTextzeilen; i++)
				{
					ITextzeile tz = this.GetTextzeile(i);

					if(tz.PubCode != null)
					{
						if(tz.PubCode.Equals("02") ||
							tz.PubCode.Equals("03") ||
							tz.PubCode.Equals("07"))
						{
							return true;
						}
					}
				}

                return false;
			}
		}
		/// <summary>
		/// Orders texts by their normalized full text using string.CompareTo. Anything that is not
		/// an IPositionstext, null included, throws ArgumentException.
		/// </summary>
		public int CompareTo(object obj)
		{
			if(obj is IPositionstext)
			{
				IPositionstext ipt = (IPositionstext)obj;
				return this.ToString(eToStringFormat.Txt_Volltext_normalisiert).CompareTo(ipt.ToString(eToStringFormat.Txt_Volltext_normalisiert));
			}
			else
			{
				throw new ArgumentException("Es können nur IPositionstext Objekte verglichen werden");
			}
		}

		/// <summary>
		/// Re-sorts the whole list after each add, using the lines' own comparison. If the sort
		/// throws, false is returned, but the line stays in the list.
		/// </summary>
		public bool AddTextzeile(ITextzeile tz)
		{
			bool bres = true;

			try
			{
				txtListe.Add(tz);

				txtListe.Sort();
			}
			catch(Exception)
			{
				bres = false;
			}

			return bres;
		}

		/// <summary>
		/// The hyphen-plus-newline pair must be removed before the remaining newlines become
		/// spaces. In the other order, "Bestim-" NewLine "mungen" would become "Bestim- mungen"
		/// instead of "Bestimmungen".
		/// </summary>
		private string Normalize(string text)
		{
			string norm = text;

			norm = norm.Replace("-"+Environment.NewLine,"");
			norm = norm.Replace(Environment.NewLine," ");

			return norm;
		}

		/// <summary>
		/// Copies all "00" lines and every line whose PubCode occurs as a substring of pubcodeliste
		/// into a new text. If that text ends up empty, the first non-matching line alone is
		/// returned, or an empty text when there was none.
		/// </summary>
		public IPositionstext FilterByPubcode(string pubcodeliste)
		{
			IPositionstext nue = new Positionstext();
			IPositionstext other = new Positionstext();

			for(int i=0; i<this.CountTextzeilen; i++)
			{
				ITextzeile tz = this.GetTextzeile(i);

				if(tz.VariableNr == "00")
				{
					ITextzeile tznue = new Textzeile((Textzeile)tz);
					nue.AddTextzeile(tznue);
				}
				else if(pubcodeliste.Contains(tz.PubCode))
				{
					ITextzeile tznue = new Textzeile((Textzeile)tz);
					nue.AddTextzeile(tznue);
				}
				else if(other.CountTextzeilen == 0)
				{
					ITextzeile tznue = new Textzeile((Textzeile)tz);
					other.AddTextzeile(tznue);
				}
			}
			if(nue.CountTextzeilen > 0)
				return nue;

			return other;
		}

        /// <summary>
        /// Sucht nach einem bestimmten Text.
        /// Die Normalisierung entfernt Trennzeichen am Zeilenende, so dass getrennte
        /// Wörter wieder miteinander verbunden werden.
        /// </summary>
		public bool Find(string text)
		{
			int iF;

			// Both strings are upper-cased before IndexOf, so the search ignores case. An empty
			// search text always matches, because IndexOf("") is 0.
			string volltext = this.ToString(eToStringFormat.Txt_Volltext_normalisiert);
			
			iF = volltext.ToUpper().IndexOf(text.ToUpper());

			return (iF >= 0);
		}


		/// <summary>
		/// Writes an Int32 line count followed by each line's own record; Deserialize reads the
		/// same layout.
		/// </summary>
		public void Serialize(BinaryWriterD5 writer)
		{
			writer.Write(this.txtListe.Count);

			foreach(Textzeile tz in this.txtListe)
			{
				tz.Serialize(writer);
			}
		}

		/// <summary>
		/// Appends to whatever lines the instance already holds and bypasses AddTextzeile, so the
		/// stored order is kept without re-sorting.
		/// </summary>
		public void Deserialize(BinaryReaderD5 reader)
		{
			int count = reader.ReadInt32();

			for(int i=0; i<count; i++)
			{
				Textzeile tz = new Textzeile();

				tz.Deserialize(reader);

				this.txtListe.Add(tz);
			}
		}
	}
}
