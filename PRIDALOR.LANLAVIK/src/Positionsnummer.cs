using System;
using System.Windows.Documents;

namespace PRIDALOR.LANLAVIK
{
    /// <summary>
    /// Darstellung einer Positionsnummer
    /// </summary>
    [Serializable]
    public class Positionsnummer : IPositionsnummer
    {
        #region public Members

        /// <summary>
        /// Überschriebenes ToString, gibt Sprachzeichen formatiert zurück
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Characters 0–5 are the chapter part and are always printed; a string shorter than
            // six characters throws here.
            string ret = posnum.Substring(0, 6);
            int length = posnum.Length;
            // Seven to nine characters give a position with no sub-part, e.g. "0591001" becomes
            // "059100/1".
            if (length > 6 && length <= 9)
            {
                ret += "/" + posnum.Substring(6, length - 6);
            }
            else if (posnum.Length > 9)
            {
                // Longer numbers split the tail after three digits, e.g. "059100123045" becomes
                // "059100/123.045".
                ret += "/" + posnum.Substring(6, 3) + "." + posnum.Substring(9);
            }
            return ret;
        }
        
		public string ToString(eToStringFormat Format)
		{
            switch (Format)
            {
                case eToStringFormat.Anw_HT :
                    // Characters 6 and 7 are the two-digit main title of an application number;
                    // Anw_HT needs at least eight characters.
                    return posnum.Substring(6, 2);
                case eToStringFormat.Bkp_M_GpE :
                    return this.ToBkpExternFormatiert();
                case eToStringFormat.Pos_PPP000:
                    // Pos_PPP000 always prints the sub-part even when it is "000", unlike Pos_PPP.
                    return posnum.Substring(6, 3) + "." + posnum.Substring(9);

                case eToStringFormat.Pos_PPP:
                    // "*" and "" are passed through before any Substring call, so they do not
                    // throw here.
                    if (posnum == "*")
                        return "*";
                    if (posnum == "")
                        return "";

                    ePosLevel level = Level();
                    // From Hauptposition onward the number has a tail after character 6, so the
                    // three-digit position and the sub-part are printed, e.g. "123" or "123.045";
                    // a missing or "000" sub-part prints the position alone.
                    if (level >= ePosLevel.Hauptposition)
                    {
                        string pPP = posnum.Substring(6, 3);
                        string unterpos = posnum.Substring(9);
                        if (unterpos == "000" || unterpos == "")
                        {
                            return pPP;
                        }
                        return pPP + "." + unterpos;

                    }
                    else if (level < ePosLevel.Abschnitt)
                    {
                        // Levels above Abschnitt are chapter levels, so only the chapter digits
                        // are shown.
                        return posnum.Substring(0, 3);

                    }
                    else
                    {
                        // Section levels print the chapter, the letter "D" and the two digits at
                        // 4–5, e.g. "059D/14" for "059x14...".
                        return posnum.Substring(0, 3) + "D/" + posnum.Substring(4, 2);
                    }
                
                case eToStringFormat.Kap_KKK :
                    return posnum.Substring(0, 3);

                case eToStringFormat.Kap_KKK_S_JJ :
                    SPConline spc = new SPConline();
                    // Character 3 is passed to SPConline to get the text shown between chapter and
                    // the two digits at 4–5.
                    string sprachzeichen = spc.getSprachzeichen(posnum.Substring(3, 1));
                    return posnum.Substring(0,3) + " " + sprachzeichen + "/" + posnum.Substring(4,2);
                    

                default :
                    return this.ToString();
            }
        }

        /// <summary>
        /// Liefert Kapitelnummer als Int zurück
        /// </summary>
        /// <returns></returns>
        public int KapToInt()
        {
            // -1 is returned when the number is shorter than six characters; a non-numeric chapter
            // makes int.Parse throw.
            int ret = -1;
            if (posnum.Length >= 6)
                ret = int.Parse(posnum.Substring(0, 3));

            return ret;
        }

        /// <summary>
        /// Liefert Versionsnummer als Int zurück
        /// </summary>
        /// <returns></returns>
        public int VersionToInt()
        {
            int ret = -1;
            if (posnum.Length >= 6)
            {
                // The two digits at 4–5 are turned into a four-digit year by Jahreszahl, and that
                // year is returned as the version number.
                Jahreszahl j = new Jahreszahl();
                j.Jahr2 = posnum.Substring(4, 2);
                ret = int.Parse(j.Jahr4);
            }

          return ret;
       }
        
        public void ToInline(InlineCollection ilc, eToInlineFormat format)
        {
            switch (format)
            {
                case eToInlineFormat.Num_PPP :
                    Span span1 = new Span();
                    Run run1 = new Run();
                    run1.Text = ToString(eToStringFormat.Pos_PPP);
                    span1.Inlines.Add(run1);
                    ilc.Add(span1);
                    break;
                
                case eToInlineFormat.Num_KapPPP :
                case eToInlineFormat.Num_KapSJJPPP :
                    Span span3 = new Span();
                    Run run3 = new Run();
                    // For chapter levels only the chapter text is written; below that the chapter
                    // and position are joined with "/ ".
                    if(this.Level() <= ePosLevel.Kapitel)
                    {
                        if(format == eToInlineFormat.Num_KapSJJPPP)
                            run3.Text = ToString(eToStringFormat.Kap_KKK_S_JJ);
                        else
                            run3.Text = ToString(eToStringFormat.Kap_KKK);
                    }
                    else
                    {
                        if (format == eToInlineFormat.Num_KapSJJPPP)
                            run3.Text = ToString(eToStringFormat.Kap_KKK_S_JJ) + "/ " + ToString(eToStringFormat.Pos_PPP);
                        else
                            run3.Text = ToString(eToStringFormat.Kap_KKK) + "/ " + ToString(eToStringFormat.Pos_PPP);
                     }
                    span3.Inlines.Add(run3);
                    ilc.Add(span3);
                    break;
                
                case eToInlineFormat.Anw_HT:
                    // The main-title number is only added when the number is itself a Haupttitel;
                    // other levels add nothing.
                    if (this.AnwLevel() == eAnwLevel.Haupttitel )
                    {
                        Span span = new Span();
                        Run run = new Run();
                        run.Text = ToString(eToStringFormat.Anw_HT);
                        span.Inlines.Add(run);
                        ilc.Add(span);
                    }
                    break;

                case eToInlineFormat.Bkp_M_GpE:
                    Span span2 = new Span();
                    Run run2 = new Run();
                    run2.Text = this.ToString(eToStringFormat.Bkp_M_GpE);
                    span2.Inlines.Add(run2);
                    ilc.Add(span2);
                    break;

                // Num_PPP000 adds nothing to the collection.
                case eToInlineFormat.Num_PPP000 :
                    break;
            
            }
        }
        
        #endregion

        #region IComparable

        public int CompareTo(object obj)
        {
            if (obj is IPositionsnummer)
            {
                IPositionsnummer num = (IPositionsnummer)obj;
                // Ordering is plain string ordering of Posnum, so "0591" sorts before "059100".
                return this.Posnum.CompareTo(num.Posnum);
            }
            else
            {
                // A non-position argument throws rather than returning a sort value.
                throw new ArgumentException("Es können nur IPositionsnummer Objekte verglichen werden");
            }
        }
        #endregion
        #region Object-Members

        /// <summary>
        /// The hash matches Equals: equal Posnum strings give equal hashes, and null or empty
        /// Posnum gives 0.
        /// </summary>
        public override int GetHashCode()
        {
            // Overriden, weil wir Equals überschreiben
            if (!String.IsNullOrEmpty(this.Posnum))
                return this.Posnum.GetHashCode();
            else
                return 0;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            // Equality is the same as CompareTo returning 0; any object that is not an
            // IPositionsnummer throws instead of returning false.
            if (obj is IPositionsnummer)
            {
                return (this.CompareTo(obj) == 0);
            }
            else
            {
                throw new ArgumentException("Es können nur IPositionsnummer Objekte verglichen werden");
            }

        }
        #endregion

        #region Constructor

        public Positionsnummer(string num)
        {
            Posnum = num;
        }

        public Positionsnummer(NPKKatalog npk, int? npkHPosition, int? npkUPosition)
        {
            // The six-character chapter part is taken from the first position of the catalogue, so
            // an empty list throws.
            this.Posnum = npk.PositionenListe[0].Posnum.Posnum.Substring(0, 6);
            string tmpHNum = "000";
            if (npkHPosition.HasValue)
            {
                // Each missing part is filled with "000", so the result is always twelve
                // characters, e.g. 12 and null give "...012000".
                tmpHNum = String.Format("{0:D3}", npkHPosition);
    
            }
            string tmpUNum = "000";
            if (npkUPosition.HasValue)
            {
                tmpUNum = String.Format("{0:D3}", npkUPosition);
            }
            this.Posnum += tmpHNum + tmpUNum;
        }

        #endregion

        #region Properties
        /// <summary>
        /// Die Positionsnummer als String
        /// </summary>
		public string Posnum
        {
            get
            {
                return posnum;
            }
            set
            {
                posnum = value;
            }

        }
        #endregion

        #region Funktions

        public object Clone()
        {
            return new Positionsnummer(this.Posnum);
        }
        
        public string ToBkpExternFormatiert()
        {
            // The first six characters are dropped, and separators are put into the cost-plan
            // code, e.g. "H412" becomes "H 4.1.2".
            string ret = this.Posnum.Substring(6);
            if (ret.Length >= 2)
                ret = ret.Insert(1, " ");
            if (ret.Length >= 4)
                ret = ret.Insert(3, ".");
            if (ret.Length >= 6)
                ret = ret.Insert(5, ".");
            // "a" stands for 10 in the internal form and is expanded after the separators are
            // inserted, so the longer text does not shift their places.
            if (ret.Length >= 2)
                ret = ret.Replace("a", "10");
            return ret;
        }

        public string ToBkpExtern()
        {
            return ToBkpExtern(posnum.Substring(6));
        }

        public string ToBkpExtern(string code)
        {
            string ret = code;
            // Codes of one or two characters are returned unchanged; only longer codes have "a"
            // replaced by "10".
            if (ret.Length > 2)
                ret = ret.Replace("a", "10");
            
            return ret;
            
        }

        public string ToBkpIntern()
        {
            string ret = this.Posnum.Substring(6);
            // This is the reverse of ToBkpExtern: "10" is packed into the one character "a" so
            // that each level stays one character wide.
            if (ret.Length > 2)
                ret = ret.Replace("10", "a");
            return this.Posnum.Substring(0, 6) + ret;
        }


        public string FormatiertToBkpIntern()
        {
            string ret = this.Posnum.Substring(6);
            // ".10" must become ".a" before the dots are removed; otherwise "1.10" and "11.0"
            // would both collapse to "110".
            return this.Posnum.Substring(0, 6) + ret.Replace(".10", ".a").Replace(" ", "").Replace(".", "");

        }

        public int MaxCodeLenghtBkp()
        {
            // The length of this sample code, five, is the longest cost-plan code allowed.
            return "H4102".Length; 
        }

        public eBkpLevel BkpLevel() // Positionsnummer vom Typ Baukostenplan
        {
            if (this.Posnum.Length < 6)
                return eBkpLevel.ungueltig;

            // The level is the number of characters after the first six: none, one, two, three, or
            // more.
            string bkpCode = this.Posnum.Substring(6);
            if (bkpCode.Length == 0)
                return eBkpLevel.Dokumenttitel;
            else if (bkpCode.Length == 1)
                return eBkpLevel.maingroup;
            else if (bkpCode.Length <= 2)
                return eBkpLevel.elementgroup;
            else if (bkpCode.Length <= 3)
                return eBkpLevel.element;
            else if (bkpCode.Length > 3)
                return eBkpLevel.subelement;
            else 
                return eBkpLevel.ungueltig;
        }

        public eAnwLevel AnwLevel() // Positionsnummer vom Typ Anwendung
        {
            string anwNum = this.Posnum.Substring(6);
            // The application number is read as three two-digit pairs after character 6; a tail
            // shorter than six characters throws.
            if (anwNum.Substring(0,6).Equals("000000"))
                return eAnwLevel.Dokumenttitel;
            else if (anwNum.Substring(2,4).Equals("0000"))
                return eAnwLevel.Haupttitel;
            else if (anwNum.Substring(4, 2).Equals("00"))
                return eAnwLevel.Titel;
            return eAnwLevel.Absatz;
        }

        // Positionsnummer vom Typ Katalog

        /// <summary>
        /// Ermittelt den Level der Kapitelpositionsnummer (Pos[0..2], z.b. 059)
        /// </summary>
        /// <returns></returns>
        private ePosLevel KapLevel()
        {
            // Numbers shorter than three characters are partial chapters: one character is a
            // group, two a subgroup.
            if (this.Posnum.Length < 3)
            {
                if (this.Posnum.Length == 0)
                    return ePosLevel.ungueltig;
                else if (this.Posnum.Length == 1)
                    return ePosLevel.Kapitelgruppe;
                else
                    return ePosLevel.Kapiteluntergruppe;
            }
            string kapNum = this.Posnum.Substring(0, 3); // nur die Kapitelnummer

            // teste ob vollständig
            if (kapNum.Substring(1, 2).Equals("00"))
                return ePosLevel.Kapitelgruppe;
            else if (kapNum.Substring(2, 1).Equals("0"))
                return ePosLevel.Kapiteluntergruppe;
            else
                return ePosLevel.Kapitel;
        }

        /// <summary>
        /// Ermittelt den Level der Positionsnummer
        /// </summary>
        /// <returns></returns>
        public ePosLevel Level()
        {
            // Numbers of six characters or fewer carry only the chapter part, so the level comes
            // from the chapter digits alone.
            if (this.Posnum.Length <= 6) // nur die Kapitelnummer
                return KapLevel();

            string posTeil = Posnum.Substring(6);
            return Level(ref posTeil, null);
        }

        /// <summary>
        /// Ermittelt den Level der Nummer im jeweiligen Dokument 
        /// </summary>
        /// <param name="text">Die zu prüfende Nummer</param>
        /// <param name="dok">Das zugehörige Dokument</param>
        /// <returns>Der ermittelte Level</returns>
        public ePosLevel Level(ref string text, IDokument dok)
        {
            uint position;
            if (dok is NPKVerzeichnis)
            {
                // A dot at index 3 is taken out before parsing, so "123.4" is read as "1234"; text
                // is changed for the caller through ref.
                if (text.IndexOf(".") == 3)
                    text = text.Remove(3, 1);

                // Any non-digit, or an empty tail, falls through to ungueltig.
                if (text.Length > 0 && (uint.TryParse(text, out position)))
                {
                    if (text.Length == 1)
                        return ePosLevel.Kapitelgruppe;
                    else if (text.Length == 2)
                    {
                        if (text.Substring(1, 1) == "0")
                            return ePosLevel.Kapitelgruppe;
                        else
                            return ePosLevel.Kapiteluntergruppe;
                    }
                    else if (text.Length == 3)
                    {
                        if (text.Substring(1, 2) == "00")
                            return ePosLevel.Kapitelgruppe;
                        else if (text.Substring(2, 1) == "0")
                            return ePosLevel.Kapiteluntergruppe;
                        else
                            return ePosLevel.Kapitel;
                    }
                }
            }
            else if (dok is NPKKatalog || dok == null)
            {
                // The dot in "PPP.UUU" is removed first so the length rules below see plain
                // digits.
                if (text.IndexOf(".") == 3)
                    text = text.Remove(3, 1);

                // A sub-part of "000" is cut away, so "123000" gets the same level as "123".
                if (text.Length == 6 && text.Substring(3, 3) == "000")
                    text = text.Substring(0, 3);

                if (text.Length > 0 && (uint.TryParse(text, out position)))
                {
                    if (text.Length == 1)
                        return ePosLevel.Abschnitt;
                    else if (text.Length == 2)
                    {
                        if (text.Substring(1, 1) == "0")
                            return ePosLevel.Abschnitt;
                        else
                            return ePosLevel.Unterabschnitt;
                    }
                    else if (text.Length == 3)
                    {
                        // "000" on its own is the preliminary-remark entry of the section and has
                        // its own level.
                        if (text.Substring(0, 3) == "000") // Position 00.000 isoliert steht für Vorbemerkungen
                            return ePosLevel.Abschnitt000;
                        else if (text.Substring(1, 2) == "00")
                            return ePosLevel.Abschnitt;
                        else if (text.Substring(2, 1) == "0")
                            return ePosLevel.Unterabschnitt;
                        else
                            return ePosLevel.Hauptposition;
                    }
                    else if (text.Length == 4)
                    {
                        // Four digits are always treated as a sub-position group, whatever the
                        // last digit is.
                        return ePosLevel.Unterpositionsgruppe; //PPP PU was vermutlich NIE vorkommt
                    }
                    else if (text.Length == 5)
                    {
                        if (text.Substring(3, 2) == "00")
                            return ePosLevel.Unterposition; //PPP PUU was vermutlich NIE vorkommt
                        else if (text.Substring(4, 1) == "0")
                            return ePosLevel.Unterpositionsgruppe; // PPP PU0
                        else
                            return ePosLevel.Unterpositionsuntergruppe; // PPP PUP
                    }
                    else if (text.Length == 6)
                    {
                        if (text.Substring(4, 2) == "00")
                            return ePosLevel.Unterpositionsgruppe; // PPP PU00
                        else if (text.Substring(5, 1) == "0")
                            return ePosLevel.Unterpositionsuntergruppe; // PPP PUP0
                        else
                        {
                            return ePosLevel.Unterposition; // PPP PUUU
                        }
                    }
                }
            } 
            else
            {
                    // Only NPKVerzeichnis, NPKKatalog or null are accepted; other document types
                    // throw.
                    throw new ArgumentException("Dokumenttyp wird hier nicht unterstützt");
            }
            // Tails longer than six digits or with non-digits end here as ungueltig.
            return ePosLevel.ungueltig;
        }

        /// <summary>
        /// Konvertiert auf den übergebbaren BauKostenPlan Level
        /// </summary>
        /// <param name="levelTarget"> der gewunschte Level</param>
        /// <returns>Die konvertierte Nummer, oder null</returns>
        public IPositionsnummer ToBkpLevel(eBkpLevel levelTarget)
        {
            IPositionsnummer tmpPosNum = null;
            string ret = Posnum;
            if (ret.Length > 6)
            {
                int pos1 = 6; // beginn
                // The numeric value of the enum gives the length of the cost-plan code to keep; a
                // value longer than the tail makes Substring throw.
                int pos2 = (int)levelTarget + 6; // ende

                // Numbers without a cost-plan part, six characters or fewer, give null.
                ret = ret.Substring(pos1, pos2 - pos1);
                tmpPosNum = new Positionsnummer((Posnum.Substring(0, pos1)) + ret);
            }
			return tmpPosNum;
        }

        /// <summary>
        /// Konvertiert auf den übergebbaren Level
        /// </summary>
        /// <param name="levelTarget">der gewunschte Level</param>
        /// <param name="padWith">Zeichen mit dem aufgefüllt werden soll</param>
        /// <param name="mandatoryLevel">MUSS der Levle zum Ende behalten werden</param>
        /// <returns>Die konvertierte Nummer, oder null. 
        /// Null wird NUR zurückgegeben, wenn mandatoryLevel == true wenn nämlich das einkürzen dazu führte, dass der resultierende NKPPos
        /// nicht mehr groß genug ist um dem gewünschten levelTarget gerecht zu werden. 
        /// ZB: 200 vorhanden und levelTarget 201</returns>
        public IPositionsnummer ToLevel(ePosLevel levelTarget, char padWith, bool mandatoryLevel)
        {
            IPositionsnummer tmpPosNum = null;
            string ret = Posnum;
            if (ret.Length <= 6) // keinen Unterposition
            {
                int pos1 = 0; // beginn immer
                int pos2;
                // With a space as padding the whole six-character chapter part is kept for the
                // Kapitel level, so ToLevel(Kapitel, ' ') compares whole chapters.
                if ((levelTarget == ePosLevel.Kapitel) && padWith == ' ')
                {
                    pos2 = 6;
                }
                else
                {
                    // Otherwise the enum value plus one is the number of chapter characters to
                    // keep.
                    pos2 = ((int)levelTarget + 1);
                }

                if (pos2 - pos1 <= 6)
                    ret = ret.Substring(pos1, pos2 - pos1);

                // A padding char of 0 copies characters 3–5 back from the number instead of
                // padding.
                if (padWith == 0)
                    ret += Posnum.Substring(3, 3);
                else
                    ret = ret.PadRight(6, padWith);

                tmpPosNum = new Positionsnummer(ret);
            }
            else
            {
                // The enum value minus three is the length of the position tail to keep; below six
                // characters the target is a chapter-level one.
                int pos2 = (int)levelTarget - 3 + 6;
                // mit Unterstufe, abschnitt
                if (pos2 < 6) // ins Kapitel kürzen.
                {
                    int pos1 = 0;
                    // For Abschnitt, pos2 becomes 8, so six characters are kept, which is the
                    // whole chapter part.
                    if (pos2 == 5) // in fall von abscchnitt
                        pos2 = 8;// A-Nummer dran lassen

                    ret = ret.Substring(pos1, pos2 - 2);
                    ret = ret.PadRight(6, padWith);
                    tmpPosNum = new Positionsnummer((Posnum.Substring(0, pos1)) + ret);
                }
                else // Unterposition Kurzformen
                {
                    // The six chapter characters are always kept, then the tail is cut to the
                    // target length and padded to six.
                    int kapLaenge = 6;
                    ret = ret.Substring(kapLaenge, pos2 - kapLaenge);
                    ret = ret.PadRight(6, padWith);
                    tmpPosNum = new Positionsnummer((Posnum.Substring(0, kapLaenge)) + ret);

                    // Cutting can drop below the wanted level, for example "200" when the target
                    // needs "201"; only with mandatoryLevel is null returned then.
                    if (mandatoryLevel && tmpPosNum.Level() != levelTarget)
                    {
                       
                        tmpPosNum = null; // konnte nicht ziel erreicht werden obwohl notwendig!
                    }
                }

            }
            return tmpPosNum;
        }

        /// <summary>
        /// Konvertiert auf den übergebbaren Level
        /// </summary>
        /// <param name="levelTarget">der gewunschte Level</param>
        /// <param name="padWith">Zeichen mit dem aufgefüllt werden soll</param>
        /// <returns>Die konvertierte Nummer, oder null </returns>
        public IPositionsnummer ToLevel(ePosLevel levelTarget, char padWith)
        {
            return ToLevel(levelTarget, padWith, false);
        }

        /// <summary>
        /// Prüft ob das als Positionsnummer präsentierte Objekt für ein Reservefenster ist oder nicht
        /// </summary>
        /// <returns>
        /// TRUE    gibt an, dass es sich um ein Reservefenster handelt
        /// FALSE   ansonsten
        /// </returns>
        public bool IsReservefenster()
        {
            // A reserve window is found by a 9 in chapter digits with a non-zero third digit, or a
            // 9 at indexes 7 to 10.
            string nummer = Posnum;

            // Wenn Eintrag leer kann es sich nicht um Reservefenster handeln
            if (String.IsNullOrEmpty(nummer))
                return false;

            // Sonderregelung für Eintrag_Dokumenttitel2
            // Beginnt die ganze Nummer mit 8 ist es nie ein
            // Reservefenster
            if (nummer[0] == '8')
                return false;

            // Die Nummer per Charakter durchwandern
            for (int i = 0; i < nummer.Length; i++)
            {
                //Der Charakter ist 9
                if (nummer[i] == '9')
                {
                    //Die Pos der 9 ist noch im Kapitel
                    if (i < 3)
                    {
                        // Ist der 3. Charakter nicht "0", dann ist es
                        // ein Reservefenster
                        if (nummer.Length >= 3 && nummer[2] != '0')
                            return true;
                    }
                    else // Die 9 liegt hinter dem Kapitel
                    {
                        // Im "Unterpositionsbereich", also 3. oder 4. stelle ist
                        // die 9 in jedem fall ein Reservefenster
                        if (i > 6 && i < 11)
                            return true;
                    }
                }
            }
            // Kein Reservefenster gefunden.
            return false;
        }

        /// <summary>
        /// Prüft ob das als Positionsnummer präsentierte Objekt für ein Preissrelevantes Vorbemerkungsfenster ist
        /// Die als Vergleich dienende Positionsnummer ist die abschnitt oder Drein/Hauptposition
        /// </summary>
        /// <param name="num">Der Vergleich </param>
        /// <returns>
        /// TRUE    gibt an, dass es sich um ein preisrelevantes Vorbemerkungsfenster handelt
        /// FALSE   ansonsten
        /// </returns>
        public bool IsPreisRelVBFenster(IPositionsnummer num)
        {
            // Die positionen müssen wenigstens gleich sein
            if (Posnum.Substring(0, 6) != num.Posnum.Substring(0, 6))
                return false;

            // Ist der Vergleich Hauptposition
            string posSrc = this.Posnum.Substring(6).PadRight(6, '0');
            // The tails are padded to six digits so short numbers such as "12" compare as
            // "120000".
            string posDst = num.Posnum.Substring(6).PadRight(6, '0');

            // ist die Zielposition eine HauptPos?!
            if (posSrc.Substring(3, 3) == "000")
                return false;

            // position ist HauptPos, prüfe ob die vergleichsposition die selbe
            // hauptposition ist, wenn sie zwischen Unterabschnitt 0 und 9 liegt
            // dann durfte es eine Hauptposition im Unterabschnitt sein.
            if (posSrc[0] == '0') // Ist der Vergleich ein Abschnitt
            {
                // Under a section-level comparison, a non-zero third digit marks a main position,
                // which is rejected.
                if (posSrc[2] != '0') // ist die zielposition hauptpos?
                    return false;
            }
            else
            { // Ist der Vergleich ein Unterabschnitt oder hauptposition
                // muss die vergleichsposition mind. den selben Abschnitt haben
                if (posSrc[0] != posDst[0]) // vergleich Abschnitt
                    return false;

                // Ist der Vergleich ein Unterabschnitt
                if (posSrc[1] == '0')
                {
                    // ist die HauptPos ungleich 0 so ist es die Zielposition auch
                    if (posSrc[2] != '0')
                        return false;
                }
                else if (posSrc[1] == posDst[1]) // Im Vergleich ist es die hauptposition muss die Unter-abschniitsnr zutreffen
                {
                    // For the same subsection, a non-zero main-position digit rejects the match; a
                    // different subsection digit falls through to true.
                    if (posSrc[2] != '0')
                        return false;
                }
            }

            // Die Hauptpositonen des Vergleiches und der Ziellposition sind gleich
            // der Vergleich ist ein Abschnitt, eine Hauptposition oder ein unterabschnitt
            // alle diese berightigen dazu, dass das als Preisrelevant angemerkt wird
            return true;

        }

        /// <summary>
        /// Prüft ob das als Positionsnummer präsentierte Objekt für ein Differenzierte Vorbemerkungsfenster ist
        /// </summary>
        /// <returns>
        /// TRUE    gibt an, dass es sich um ein differenziertes Vorbemerkungsfenster handelt
        /// FALSE   ansonsten
        /// </returns>
        public bool IsDifferenzierteVorbemerkungFenster()
        {
            ePosLevel levelT = this.Level();

            // wenn sie 2-stellig (unterposition) oder 3- stellig (hauptposition) ist muss das fenster 
            // differenziert sein, sonst kann es hier nicht sein
            if (levelT == ePosLevel.Unterpositionsgruppe || levelT == ePosLevel.Unterpositionsuntergruppe)
                return true;
            return false;
        }
        
        /// <summary>
        /// Prüft, ob die aktuelle Positionsnummer mit einer der in der NPKRefListe zu findenden Positionsnummern übereinstimmt
        /// </summary>
        /// <param name="numList">Liste der zu vergleichenden Positionsnummer</param>
        /// <returns>
        /// TRUE    Positionsnummer in der Liste gefunden
        /// FALSE   Positionsnummer nicht in der Liste vorhanden
        /// </returns>
        public bool IsMatchingTo(System.Collections.ArrayList numList)
        {
            IPositionsnummer num;

            for (int i = 0; i < numList.Count; i++)
            {
                // Entries that are not IPositionsnummer are skipped, and an empty list gives
                // false.
                num = numList[i] as IPositionsnummer;
                if (num != null)
                {
                    // Chapter-level references match any number in the same chapter; deeper
                    // references need an exact string match.
                    if (num.Level() <= ePosLevel.Kapitel)
                    {
                        // auf Kapitelnummer prüfen
                        if (this.ToLevel(ePosLevel.Kapitel, ' ').CompareTo(num.ToLevel(ePosLevel.Kapitel, ' ')) == 0)
                        {
                            // Eintrag ist ein zuordenbarer Verweis
                            return true;
                        }
                    }
                    else if (this.CompareTo(num) == 0)
                        // auf vollständige Positionsnummer prüfen
                    {
                        // Eintrag ist ein zuordenbarer Verweis
                        return true;
                    }
                }
            }
            return false;
        }

        #endregion

        #region Members

        private string posnum;

        #endregion
    }


    public class PositionsnummerComparer : System.Collections.Generic.IComparer<Positionsnummer>
    {
        #region IComparer<Positionsnummer> Members

        public int Compare(Positionsnummer x, Positionsnummer y)
        {
            // A null x throws, while a null y reaches CompareTo and throws there, since null is
            // not an IPositionsnummer.
            return x.CompareTo(y);
        }

        #endregion
    }

    public class PositionsnummerEqualityComparer : System.Collections.Generic.IEqualityComparer<Positionsnummer>
    {
        #region IEqualityComparer<Positionsnummer> Members

        public bool Equals(Positionsnummer x, Positionsnummer y)
        {
            return (x.CompareTo(y) == 0);
        }

        public int GetHashCode(Positionsnummer num)
        {
            // This hash must match Positionsnummer.GetHashCode for equal numbers; here a null
            // Posnum throws instead of giving 0.
            return num.Posnum.GetHashCode();
        }

        #endregion
    }

}
