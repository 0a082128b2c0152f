using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Data;

namespace PRIDALOR.LANLAVIK
{
    /// <summary>
    /// die Liste der Teilmengen ist nicht in der Basisklasse PositionJvs gehalten, um für bestehende APIs 
    /// transparent zu bleiben
    /// Jede Position kann daher weiterhin nur genau einen Mengenwert haben
    /// </summary>
    [Serializable]
    public class Teilmengen : ITeilmengen, ICloneable
    {
        /// <summary>
        /// Not serialized, so after deserialization it is null again and the View getter builds a
        /// new view on first read.
        /// </summary>
        [NonSerialized]
        private CollectionViewSource _View;
        public Teilmengen() : base()
        {
        }
        #region ITeilmengen Members
        /// <summary>
        /// Created on first read with the list object itself as source, so the view sees the same
        /// items as Liste. An ArrayList raises no change notifications, which is why changes only
        /// show after NotifyCollectionChanged refreshes the view. The getter subscribes the filter
        /// callback once, when it creates the view.
        /// </summary>
        public CollectionViewSource View
        {
            get
            {
                if (_View == null)
                {
                    _View = new CollectionViewSource();
                    _View.Source = Liste;
                    _View.Filter += TeilmengenFilterCallback;
                }
                return _View;
            }
        }
        /// <summary>
        /// Returns the internal list instance, not a copy. Changes made through it skip the
        /// duplicate check and SortNr renumbering that AddTeilmenge does.
        /// </summary>
        public ArrayList Liste
        {
            get
            {
                return tmListe;
            }
        }
        /// <summary>
        /// Validation through tm.IsValid runs only when both pos and positionen are non-null;
        /// otherwise the item goes straight to the duplicate check. Error codes: IsValid codes are
        /// shifted by 100 (IsValid 3 becomes 103), 1 means an item with the same key already
        /// exists, and 2 means adding or sorting threw. The return value is true only when the item
        /// was added and numbered.
        /// </summary>
        public bool AddTeilmenge(ITeilmenge tm, IPosition pos, Positionen<DevisPosition> positionen, AllMGLDefs AllMGL, out string fehlermeldung, out int fehlercode)
        {
            bool ret = true;
            fehlermeldung = "";
            fehlercode = 0;
            if (pos != null && positionen != null && !tm.IsValid(pos, positionen, AllMGL, out fehlermeldung, out fehlercode))
            {
                // The offset keeps IsValid codes apart from this method's own codes 1 and 2.
                fehlercode = fehlercode + 100;
                ret = false;
            }
            else
            {
                // Duplicates are judged by key through IndexOf, not by reference. A second object
                // with the same key combination is therefore rejected.
                if (IndexOf(tm) < 0)
                {
                    try
                    {
                        int i;

                        // A negative SortNr puts the new item at the end: with three items present
                        // it gets 3.
                        if (tm.SortNr < 0)
                        {
                            tm.SortNr = this.CountTeilmengen;
                        }
                        // The item is linked to pos only when one is given. With pos null it keeps
                        // whatever Pos it already had.
                        if (pos != null) tm.Pos = pos;
                        // Add comes before Sort. If Sort throws, the item stays in the list even
                        // though the method returns false with code 2.
                        this.tmListe.Add(tm);

                        // ArrayList.Sort uses the items' own IComparable implementation.
                        // Afterwards the loop renumbers SortNr to match list positions, so the
                        // stored numbers always run 0..n-1 with no gaps or repeats.
                        this.tmListe.Sort();
                        for (i = 0; i < this.tmListe.Count; i++)
                        {
                            ITeilmenge item = this.tmListe[i] as ITeilmenge;
                            if (item != null) //defensive programming
                            {
                                if (item.SortNr != i)
                                {
                                    item.SortNr = i;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        fehlermeldung = "Mengengliederung kann nicht gespeichert werden: " + ex.Message;
                        fehlercode = 2;
                        ret = false;
                    }
                }
                else
                {
                    fehlermeldung = "Mengengliederungen mit identischer Code-Kombination dürfen nicht mehrfach vorkommen";
                    fehlercode = 1;
                    ret = false;
                }
            }
            return ret;
        }
        /// <summary>
        /// The out parameters come in the opposite order to AddTeilmenge (code before message). A
        /// key that is not found removes nothing and still returns true with code 0. Codes: 2 means
        /// the item has Ausmasszeilen, 1 means it is the last item of an Unterposition, and 3 means
        /// removal threw.
        /// </summary>
        public bool RemoveTeilmenge(ITeilmenge tm, IPosition pos, out int fehlercode, out string fehlermeldung)
        {
            bool ret = true;
            fehlermeldung = "";
            fehlercode = 0;
            int i = IndexOf(tm);
            ITeilmenge tmFound = null;
            if (i >= 0)
            {
                tmFound = this.GetTeilmenge(i);
            }
            if (i >= 0)
            {
                // A Teilmenge with Ausmasszeilen is never removed, so measurement lines are not
                // orphaned.
                if (tmFound.HasAusmasszeilen)
                {
                    fehlercode = 2;
                    fehlermeldung = "die Teilmenge enthält bereits Ausmasszeilen";
                    ret = false;
                }
                else
                {
                    // pos is dereferenced only here, after a match was found and no Ausmasszeilen
                    // exist. It must not be null in that case. An Unterposition always keeps at
                    // least one Teilmenge.
                    if (pos.Posnum.Level() == ePosLevel.Unterposition && this.CountTeilmengen == 1)
                    {
                        fehlercode = 1;
                        fehlermeldung = "mindestens eine Teilmenge muss pro Position vorhanden sein";
                        ret = false;
                    }
                    else
                    {
                        try
                        {
                            // Unlike AddTeilmenge, renumbering happens before sorting. Removing
                            // the middle of SortNr 0,1,2 leaves the two remaining items numbered
                            // 0,1 in their current order, and Sort then works on those numbers.
                            this.tmListe.RemoveAt(i);
                            for (int j = 0; j < this.tmListe.Count; j++)
                            {
                                ((ITeilmenge)this.tmListe[j]).SortNr = j;
                            }
                            this.tmListe.Sort();
                        }
                        catch (Exception ex)
                        {
                            fehlercode = 3;
                            fehlermeldung = "Mengengliederung kann nicht gelöscht werden: " + ex.Message;
                            ret = false;
                        }
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Each item is copied with the Teilmenge copy constructor, in list order, so the clone
        /// shares no Teilmenge objects with the source. The cast in the foreach throws
        /// InvalidCastException if the list holds any other ITeilmenge type. The view is not
        /// copied; the clone builds its own on first read.
        /// </summary>
        public object Clone()
        {
            Teilmengen tmsCopy = new Teilmengen();
            ITeilmenge tmCopy;
            foreach (Teilmenge tm in this.tmListe)
            {
                tmCopy = new Teilmenge(tm);
                tmsCopy.tmListe.Add(tmCopy);
            }
            return tmsCopy;
        }
        public int CountTeilmengen
        {
            get
            {
                return this.tmListe.Count;
            }
        }
		public ITeilmenge GetTeilmenge(int idx)
		{
			return (ITeilmenge)this.tmListe[idx];
		}
		/// <summary>
		/// Linear search comparing by key through IsKeyEqualTo. Returns the first matching index,
		/// or -1. Every stored item must be a Teilmenge because of the cast.
		/// </summary>
		public int IndexOf(ITeilmenge tm)
		{
			for (int i = 0; i < this.tmListe.Count; i++)
			{
                if (((Teilmenge)this.tmListe[i]).IsKeyEqualTo(tm))
                {
                    return i;
                }
			}
			return -1;
		}
        /// <summary>
        /// True when no stored item has the same key, which is the same test AddTeilmenge uses to
        /// reject duplicates.
        /// </summary>
        public bool IsUnique(ITeilmenge tm)
        {
            return (this.IndexOf(tm) < 0);
        }
        /// <summary>
        /// Shows an item only when its IsFiltered flag is set. For a null item, Accepted keeps its
        /// WPF default of true. Items that are not a Teilmenge make the cast throw.
        /// </summary>
        void TeilmengenFilterCallback(object sender, FilterEventArgs e)
        {
            Teilmenge tm = (Teilmenge)e.Item;
            if (tm != null)
            {
                e.Accepted = tm.IsFiltered;
            }
        }
        /// <summary>
        /// Works on the field directly, so View must have been read once before calling. Each call
        /// with true adds one more subscription on top of the one the View getter made.
        /// </summary>
        public void TeilmengenFilterAktivieren(bool bAktivieren) 
        {
            if (bAktivieren)
                _View.Filter += TeilmengenFilterCallback;
            else
                _View.Filter -= TeilmengenFilterCallback;
        }
        /// <summary>
        /// Case-insensitive substring search in the text that ToString() returns for this object.
        /// An empty search text matches, because IndexOf("") returns 0. A null text throws.
        /// </summary>
        public bool Find(string text)
        {
            int i;
            string MGL = this.ToString();
            i = MGL.ToUpper().IndexOf(text.ToUpper());
            return (i >= 0);
        }
        /// <summary>
        /// Goes through the View property, so it also creates the view if needed. Refresh re-runs
        /// the filter callback over the current list contents.
        /// </summary>
        public void NotifyCollectionChanged()
        {
            this.View.View.Refresh();
        }
        #endregion
        /// <summary>
        /// Holds ITeilmenge items, all expected to be Teilmenge instances because of the casts in
        /// Clone, IndexOf and the filter. After each Add or Remove the items are ordered by sorting
        /// and SortNr.
        /// </summary>
        private ArrayList tmListe = new ArrayList();
    }
	/// <summary>
	/// Suchfolgen von Kostenstellen-Katalogen führen zu gleichnamigen Teilmengengliederungen
	/// </summary>
	public class TeilmengenSortedList : SortedList<string, Teilmenge>
	{
        /// <summary>
        /// Keys must be unique: SortedList throws ArgumentException when Add is called with a key
        /// that is already present.
        /// </summary>
        public TeilmengenSortedList()
            : base() { }
    }

    /// <summary>
    /// Holds pairs of checkbox-style flags for quantities, prices and measurements.
    /// GenerateFilterExpressions turns them into the three filter expression strings.
    /// </summary>
    public class TeilmengenAttributKriterien
    {
        public bool bMengen0 = false;
        public bool bMengenNicht0 = false;
        public bool bMengenPer = false;
        public bool bOhneAusmass = false;
        public bool bMitAusmass = false;
        public bool bPreise0 = false;
        public bool bPreiseNicht0 = false;
        public String FilterExpressionMengen
        {
            get;
            set;
        }
        public String FilterExpressionPreise
        {
            get;
            set;
        }
        public String FilterExpressionAusmasse
        {
            get;
            set;
        }
        public TeilmengenAttributKriterien() 
        {
        }
        /// <summary>
        /// Copies the flags and the already generated expressions, so the copy needs no new
        /// GenerateFilterExpressions call to match the source. A null argument throws
        /// NullReferenceException.
        /// </summary>
        public TeilmengenAttributKriterien(TeilmengenAttributKriterien that)
        {
            bMengen0 = that.bMengen0;
            bMengenNicht0 = that.bMengenNicht0;
            bMengenPer = that.bMengenPer;
            bOhneAusmass = that.bOhneAusmass;
            bMitAusmass = that.bMitAusmass;
            bPreise0 = that.bPreise0;
            bPreiseNicht0 = that.bPreiseNicht0;
            FilterExpressionMengen = that.FilterExpressionMengen;
            FilterExpressionPreise = that.FilterExpressionPreise;
            FilterExpressionAusmasse = that.FilterExpressionAusmasse;
        }
        /// <summary>
        /// For each pair, the four if-blocks cover all four flag combinations and exclude each
        /// other, so exactly one branch sets each expression. For example, bMengen0 false,
        /// bMengenNicht0 true and bMengenPer true give "#0.000/W". Neither flag of a pair set gives
        /// "keine".
        /// </summary>
        public void GenerateFilterExpressions() 
        {
            if (bMengen0 && bMengenNicht0)
            {
                if (bMengenPer)
                {
                    FilterExpressionMengen = "*";
                }
                else
                {
                    FilterExpressionMengen = "*ohneW";
                }
            }
            if (bMengen0 && !bMengenNicht0)
            {
                if (bMengenPer)
                {
                    FilterExpressionMengen = "=0.000/W";
                }
                else
                {
                    FilterExpressionMengen = "=0.000";
                }
            }
            if (!bMengen0 && bMengenNicht0)
            {
                if (bMengenPer)
                {
                    FilterExpressionMengen = "#0.000/W";
                }
                else
                {
                    FilterExpressionMengen = "#0.000";
                }
            }
            if (!bMengen0 && !bMengenNicht0)
            {
                if (bMengenPer)
                {
                    FilterExpressionMengen = "W";
                }
                else
                {
                    FilterExpressionMengen = "keine";
                }
            }
            if (bPreise0 && bPreiseNicht0)
            {
                FilterExpressionPreise = "*";
            }
            if (bPreise0 && !bPreiseNicht0)
            {
                FilterExpressionPreise = "=0.00";
            }
            if (!bPreise0 && bPreiseNicht0)
            {
                FilterExpressionPreise = "#0.00";
            }
            if (!bPreise0 && !bPreiseNicht0)
            {
                FilterExpressionPreise = "keine";
            }
            // Measurement expression follows the same pattern: both flags give "*", only
            // bOhneAusmass gives "0", only bMitAusmass gives ">0", and neither gives "keine".
            if (bOhneAusmass && bMitAusmass)
            {
                FilterExpressionAusmasse = "*";
            }
            if (bOhneAusmass && !bMitAusmass)
            {
                FilterExpressionAusmasse = "0";
            }
            if (!bOhneAusmass && bMitAusmass)
            {
                FilterExpressionAusmasse = ">0";
            }
            if (!bOhneAusmass && !bMitAusmass)
            {
                FilterExpressionAusmasse = "keine";
            }
        }
    }

    public class NPKDevisPositionsnummer : Positionsnummer
    {
        public NPKDevisPositionsnummer(string num)
            : base(num)
        {
        }
        /// <summary>
        /// Texts of up to three characters are handled as a whole with NPKVerzeichnis. Longer texts
        /// keep their first three characters unchanged, and only the remainder is passed to
        /// base.Level with NPKKatalog. Whatever base.Level writes back into that remainder is
        /// joined again with the prefix. For "123456", "456" is evaluated, and text becomes "123"
        /// plus the possibly rewritten "456".
        /// </summary>
        public ePosLevel Level(ref string text, IDokument dok)
        {
            if (text.Length <= 3)
            {
                // NPK nur im Abschnitt, d.h. normale Behandlung
                return base.Level(ref text, new NPKVerzeichnis());
            }
            string npk = text.Substring(3);
            ePosLevel nrLevel = base.Level(ref npk, new NPKKatalog());
            text = text.Substring(0, 3) + npk;
            return nrLevel;
        }
    }

    [Serializable]
    public class DevisPosition : KatalogPosition
	{
        public Jahreszahl Ausgabejahr;
        /// <summary>
        /// Records which constructor built the object: the field initializer value is replaced by
        /// each constructor except the copy constructor, which takes the source's value.
        /// </summary>
        public string devis = "DevisPosition";
        public DevisPosition() : base() 
        {
            devis = "DevisPosition()";
        }
        /// <summary>
        /// _Total and _Totale are private to this class and not set here, so the copy starts
        /// without totals and creates them lazily.
        /// </summary>
        public DevisPosition(DevisPosition that)
            : base(that)
        {
            this.devis = that.devis;
            // The sub-quantities are copied and linked to this position first, so that
            // GleicherPreis, copied through its setter, averages the copies' prices again.
            if (that._Teilmengen != null)
            {
                this._Teilmengen = (ITeilmengen)that._Teilmengen.Clone();
                foreach (ITeilmenge tm in this._Teilmengen.Liste) tm.Pos = this;
            }
            this.GleicherPreis = that.GleicherPreis;
            if (that.Ausgabejahr != null)
            {
                // Jahreszahl is rebuilt with its copy constructor, so the two positions do not
                // share the year object.
                this.Ausgabejahr = new Jahreszahl(that.Ausgabejahr);
            }
        }
        /// <summary>
        /// Takes no sub-quantities from a plain KatalogPosition. _Teilmengen stays null, and
        /// setting GleicherPreis to false only stores the flag.
        /// </summary>
        public DevisPosition(KatalogPosition that)
            : base(that)
        {
            devis = "DevisPosition(KatalogPosition that)";
            GleicherPreis = false;
        }
        /// <summary>
        /// Most data comes from thatTemplate through the base constructor. The three position
        /// numbers come from that, each rebuilt from its string, so no Positionsnummer instance is
        /// shared with that.
        /// </summary>
        public DevisPosition(KatalogPosition that, KatalogPosition thatTemplate)
            : base(thatTemplate)
        {
            devis = "DevisPosition(KatalogPosition that, KatalogPosition thatTemplate)";
            Posnum = new Positionsnummer(that.Posnum.Posnum);
            TemplatePosnum = new Positionsnummer(that.TemplatePosnum.Posnum);
            UntilPosnum = new Positionsnummer(that.UntilPosnum.Posnum);
            GleicherPreis = false;
        }
        #region Eigenschaften für Bindings
        /// <summary>
        /// For every variable found in the position text, looks up its files in Kontextdaten and
        /// wraps each picture with the variable number and an empty SortNr. Returns null rather
        /// than an empty list when Kontextdaten is missing or no picture was found.
        /// </summary>
        public System.Collections.Generic.List<PosBild> PosBilder
        {
            get
            {
                if (Kontextdaten == null) return null;
                System.Collections.Generic.List<PosBild> posbildList = null;
                System.Collections.Generic.List<string> vars = Postext.GetVariablen(true);
                PosDateien posdateien;
                PosBild posbild;
                foreach (string var in vars)
                {
                    posdateien = Kontextdaten.getPosDateienZuVariable(var);
                    if (posdateien != null)
                    {
                        foreach (PictureData posbilddaten in posdateien.PosPictures)
                        {
                            posbild = new PosBild();
                            posbild.SortNr = "";
                            posbild.VarNr = var;
                            posbild.PositionsBild = posbilddaten;
                            if (posbildList == null)
                            {
                                posbildList = new System.Collections.Generic.List<PosBild>();
                            }
                            posbildList.Add(posbild);
                        }
                    }
                }
                return posbildList;
            }
        }
        /// <summary>
        /// Same walk as PosBilder, but over the documents of each variable. It also returns null
        /// when there is nothing to show.
        /// </summary>
        public System.Collections.Generic.List<PosDokument> PosDokumente
        {
            get
            {
                if (Kontextdaten == null) return null;
                System.Collections.Generic.List<PosDokument> posdokList = null;
                System.Collections.Generic.List<string> vars = Postext.GetVariablen(true);
                PosDateien posdateien;
                PosDokument posdok;
                foreach (string var in vars)
                {
                    posdateien = Kontextdaten.getPosDateienZuVariable(var);
                    if (posdateien != null)
                    {
                        foreach (Mediainfo posdokdaten in posdateien.PosDocuments)
                        {
                            posdok = new PosDokument();
                            posdok.SortNr = "";
                            posdok.VarNr = var;
                            posdok.PositionsDokument = posdokdaten;
                            if (posdokList == null)
                            {
                                posdokList = new System.Collections.Generic.List<PosDokument>();
                            }
                            posdokList.Add(posdok);
                        }
                    }
                }
                return posdokList;
            }
        }
        /// <summary>
        /// Visible as soon as one variable of the position text has at least one picture.
        /// Otherwise, including when Kontextdaten is null, Collapsed.
        /// </summary>
        public System.Windows.Visibility PosBilderVisibility
        {
            get
            {
                if (Kontextdaten == null) return System.Windows.Visibility.Collapsed;
                System.Collections.Generic.List<string> vars = Postext.GetVariablen(true);
                PosDateien posdateien;
                foreach (string var in vars) 
                {
                    posdateien = Kontextdaten.getPosDateienZuVariable(var);
                    if (posdateien != null && posdateien.PosPictures.Count > 0)
                    {
                        return System.Windows.Visibility.Visible;
                    }
                }
                return System.Windows.Visibility.Collapsed;
            }
        }
        public System.Windows.Visibility PosDokumenteVisibility
        {
            get
            {
                if (Kontextdaten == null) return System.Windows.Visibility.Collapsed;
                System.Collections.Generic.List<string> vars = Postext.GetVariablen(true);
                PosDateien posdateien;
                foreach (string var in vars) 
                {
                    posdateien = Kontextdaten.getPosDateienZuVariable(var);
                    if (posdateien != null && posdateien.PosDocuments.Count > 0)
                    {
                        return System.Windows.Visibility.Visible;
                    }
                }
                return System.Windows.Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Visible when any variable has pictures or documents, so it is Visible whenever one of
        /// the two properties above is Visible.
        /// </summary>
        public System.Windows.Visibility PosDateienVisibility
        {
            get
            {
                if (Kontextdaten == null) return System.Windows.Visibility.Collapsed;
                System.Collections.Generic.List<string> vars = Postext.GetVariablen(true);
                PosDateien posdateien;
                foreach (string var in vars) 
                {
                    posdateien = Kontextdaten.getPosDateienZuVariable(var);
                    if (posdateien != null)
                    {
                        if (posdateien.PosPictures.Count > 0 || posdateien.PosDocuments.Count > 0)
                        {
                            return System.Windows.Visibility.Visible;
                        }
                    }
                }
                return System.Windows.Visibility.Collapsed;
            }
        }
        public PRDDetail PRDDetailDaten
        {
            get
            {
                PRDDetail prdDetail = null;
                if (Kontextdaten != null)
                {
                    // Detail data is looked up for the fixed variable key "00". Null when there is
                    // no context or no entry.
                    prdDetail = Kontextdaten.getPRDDetailZuVariable("00");
                }
                return prdDetail;
            }
        }
        public System.Windows.Visibility PRDDetailVisibility
        {
            get
            {
                if (PRDDetailDaten == null) return System.Windows.Visibility.Collapsed;
                  else return System.Windows.Visibility.Visible;
            }
        }
        #endregion

        /// <summary>
        /// mittelt bei true die Einheitspreise der TMs
        /// </summary>
		public bool GleicherPreis
        {
            get
            {
                return _GleicherPreis;
            }
            // Setting true with a sub-quantity list first compares every PreisKV with the first
            // one. If they all match, prices stay as they are; otherwise each gets the average, so
            // 10.00, 20.00 and 30.00 all become 20.00. An empty list leaves the average at 0.00
            // with a value, so no division by zero happens. Setting false only stores the flag and
            // does not restore earlier prices.
            set
            {
                if (value && this.Teilmengen != null)
                {
                    Teilmenge teilmenge;
                    decimal gesamtPreisKV = 0.00m;
                    decimal? mittelPreisKV = 0.00m;
                    char preisart = ' ';
                    char preisartSave = ' ';
                    int i;
                    for (i = 0; i < this.Teilmengen.CountTeilmengen; i++)
                    {
                        teilmenge = this.Teilmengen.GetTeilmenge(i) as Teilmenge;
                        if (i == 0)
                        {
                            mittelPreisKV = teilmenge.PreisKV;
                            preisart = teilmenge.PreisArt;
                            preisartSave = teilmenge.PreisArt;
                        }
                        else
                        {
                            // Once one price differs, the value turns null and stays null. Later
                            // comparisons against null are always unequal, and null is what
                            // triggers averaging below.
                            if (mittelPreisKV != teilmenge.PreisKV)
                            {
                                mittelPreisKV = null;
                            }
                            // '?' marks mixed price types. All items are then set to 'A' in the
                            // loop below.
                            if (preisart != teilmenge.PreisArt)
                            {
                                preisart = '?';
                            }
                        }
                        gesamtPreisKV += teilmenge.PreisKV;
                    }
                    if (!mittelPreisKV.HasValue)
                    {
                        mittelPreisKV = gesamtPreisKV / Teilmengen.CountTeilmengen;
                        for (i = 0; i < this.Teilmengen.CountTeilmengen; i++)
                        {
                            teilmenge = this.Teilmengen.GetTeilmenge(i) as Teilmenge;
                            teilmenge.PreisKV = mittelPreisKV.Value;
                        }
                    }
                    // ggf. noch die Preisart bereinigen
                    if (preisart == '?')
                    {
                        for (i = 0; i < this.Teilmengen.CountTeilmengen; i++)
                        {
                            teilmenge = this.Teilmengen.GetTeilmenge(i) as Teilmenge;
                            try
                            {
                                teilmenge.PreisArt = 'A';  // bei Listenteilmengen wird ein Feld nur dann gefüllt, wenn ein Wert bereits vorhanden ist,
                                                           // d.h. nicht jedes Setzen kann 'erfolgreich' auch nur gemacht werden
                            }
                            catch (Exception)
                            {
                                // Folgende Krücke trick für die Bereinigung der Preisart an dieser Stelle umschifft den Listenbereinigungs-Trap
                                // (der an anderer Stelle ja sogar gewollt ist)
                                IPosition posSave = teilmenge.Pos;
                                // Pos is detached only while the setter runs and restored right
                                // after, so the Teilmenge keeps its link to this position. If even
                                // this fallback throws, the exception leaves the setter and the
                                // flag is not stored.
                                teilmenge.Pos = null;
                                teilmenge.PreisArt = preisartSave;
                                teilmenge.Pos = posSave;
                            }
                        }
                    }
                }
                // Stored after any averaging, whatever the value. The getter therefore always
                // reports the last value set.
                _GleicherPreis = value;
            }
        }
        public ITeilmengen Teilmengen
		{
			get
			{
				return _Teilmengen;
			}
		}
        /// <summary>
        /// Reading Totale creates an empty list when none exists, so use HasTotale to check for one
        /// without creating it.
        /// </summary>
        public ITeilmengen Totale
        {
            get
            {
                if (_Totale == null)
                {
                    _Totale = new Teilmengen();
                }
                return _Totale;
            }
            set
            {
                _Totale = value;
            }
        }
        public bool HasTotale
        {
            get
            {
                return _Totale != null;
            }
        }
        /// <summary>
        /// Like Totale, reading Total creates an empty Teilmenge on demand. RechnenBruttoNetto
        /// relies on this to have a sum object at all times.
        /// </summary>
        public ITeilmenge Total
        {
            get
            {
                if (_Total == null)
                {
                    _Total = new Teilmenge();
                }
                return _Total;
            }
            set
            {
                _Total = value;
            }
        }
        public bool HasTotal
        {
            get
            {
                return _Total != null;
            }
        }
        /// <summary>
        /// Visible whenever a sub-quantity list exists, even an empty one.
        /// </summary>
        public System.Windows.Visibility MGL_Visibility
        {
            get
            {
                if (this.Teilmengen != null)
                {
                    return System.Windows.Visibility.Visible;
                }
                return System.Windows.Visibility.Collapsed;
            }
        }
        public System.Windows.Visibility MGL_Unterposition_Visibility
        {
            get
            {
                if (this.Posnum.Level() == ePosLevel.Unterposition)
                { 
                    return System.Windows.Visibility.Visible; 
                }
                return System.Windows.Visibility.Collapsed;
            }
        }
        /// <summary>
        /// anders als im Basisobjekt wird hier selbst geklont
        /// </summary>
        public new object Clone()
        {
            // Because of new, only calls through a DevisPosition-typed reference reach this
            // method. It uses the copy constructor, so sub-quantities are cloned and relinked.
            return new DevisPosition(this);
        }
        public DevisPosition CopyFrom(KatalogPosition kp)
        {
            // Copies kp into a new DevisPosition and keeps only this instance's devis marker. This
            // position's other data is not carried over. A DevisPosition kp is copied with its
            // sub-quantities.
            DevisPosition dpTemp = (kp is DevisPosition) ? new DevisPosition((DevisPosition)kp) : new DevisPosition(kp);
            dpTemp.devis = this.devis;
            return dpTemp;
        }
        /// <summary>
        /// Refuses while any sub-quantity has Ausmasszeilen. Otherwise it discards the old list and
        /// starts a new one. Unless leer is set, one default Teilmenge linked to this position is
        /// added, with AllMGL passed as null. The result is true when no message was produced, so
        /// leer true always succeeds once no Ausmasszeilen exist.
        /// </summary>
        public bool TeilmengenInitialisieren(bool leer, Positionen<DevisPosition> positionen)
		{
			int fehlercode = 0;
			string fehlermeldung = "";
			if (HasAusmasszeilen)
			{
				fehlermeldung = "Ausmasszeilen müssen zuerst gelöscht werden";
			}
			else
			{
				_Teilmengen = new Teilmengen();
				if (!leer) // default
				{
					ITeilmenge tm = new Teilmenge(this);
					// If this add fails, _Teilmengen stays as the new empty list and the method
					// returns false. Validation runs only if positionen is non-null.
					Teilmengen.AddTeilmenge(tm, this, positionen, null, out fehlermeldung, out fehlercode);
				}
			}
			return (fehlermeldung == "");
		}
		public void TeilmengenBereinigen()
		{
			// An empty list is dropped, except for an Unterposition, which keeps it. Afterwards
			// Teilmengen can be null, and MGL_Visibility then switches to Collapsed.
			if (Posnum.Level() != ePosLevel.Unterposition && _Teilmengen != null && _Teilmengen.Liste.Count == 0)
			{
				_Teilmengen = null;
			}
		}
        /// <summary>
        /// ersetzt die bisherige Teilmengenliste (ggf. aus der Standardliste bei Standardtexten)
        /// </summary>
        public void TeilmengenErsetzen(Teilmengen tmListe)
        {
            // Stores the passed list object itself, so the position from which it came shares it.
            // The items' Pos links are not changed here; RechnenBruttoNetto relinks them on its
            // next run.
            if (_Teilmengen == null)
            {
                throw new System.InvalidOperationException("Teilmengenliste muss vorher initialisiert worden sein ('TeilmengenInitialisieren')");
            }
            _Teilmengen = tmListe;
        }
		public bool HasAusmasszeilen
        {
            get
            {
                // Without a list, false is returned, so TeilmengenInitialisieren never blocks a
                // position that has no sub-quantities.
                if (this.Teilmengen != null)
                {
                    ITeilmenge tm;
                    for (int i = 0; i < this.Teilmengen.CountTeilmengen; i++)
                    {
                        tm = this.Teilmengen.GetTeilmenge(i);
                        if (tm.HasAusmasszeilen)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// Ausmasstotal auch aus den Teilmengen ermitteln und die Summe ablegen
        /// </summary>
        public void RechnenBruttoNetto(EtappenListe etappen, Konditionen konditionen, List<Konditionszuordnungen> konditionszuordnungen)
        {
            // Resets the sums on Total at each call. Partial-invoice amounts and quantities are
            // reset and summed only when etappen is given. Only sub-quantities with IsFiltered set
            // are summed, and when konditionszuordnungen is given, only those that pass it.
            bool isStart = false;
            Total.Betrag = 0.00m;
            Total.vRG = 0.00m;
            Total.MengenTotal = 0.000m;
            if (etappen != null)
            {
                Total.MengenTotalUnverrechnet = 0.000m;
                Total.MengenTotalVerrechnet = 0.000m;
                Total.MengenTotalRechnung = 0.000m;
                Total.BetragTotalUnverrechnet = 0.00m;
                Total.BetragTotalVerrechnet = 0.00m;
                Total.BetragTotalRechnung = 0.00m;
            }
            if (this._Teilmengen != null && this._Teilmengen.Liste.Count > 0)
            {
                int i;
                Teilmenge teilmenge;
                for (i = 0; i < this._Teilmengen.Liste.Count; i++)
                {
                    bool bKonditionzuordnungMatch = false;
                    teilmenge = this._Teilmengen.Liste[i] as Teilmenge;
                    // Relinking every run keeps each Teilmenge pointing at this position,
                    // including after TeilmengenErsetzen or deserialization.
                    teilmenge.Pos = this;
                    if (teilmenge.IsFiltered)
                    {
                        if (konditionszuordnungen != null) // Konditionszuordnungsfilter ggf. rechnen (bereits geprüft, ob überhaupt irgendwelche Nachlässe in der Position gestattet sind)
                        {
                            bool bKonditionszuordnungsMin, bKonditionzuordnungen = true;
                            Konditionszuordnung konditionszuordnung;
                            Konditionszuordnungen konditionszuordnungszeile;
                            ArrayList teilmengeList = new ArrayList();
                            // Each row must have at least one entry the Teilmenge matches, and all
                            // rows must pass. With rows [X,Y] and [Z], a Teilmenge matching Y and
                            // Z is summed, while one matching only Y is not. An empty outer list
                            // lets every Teilmenge pass.
                            for (int j = 0; j < konditionszuordnungen.Count; j++)
                            {
                                 konditionszuordnungszeile = konditionszuordnungen[j];
                                 bKonditionszuordnungsMin = false;
                                 for (int k = 0; k < konditionszuordnungszeile.Count; k++)
                                 {
                                     konditionszuordnung = konditionszuordnungszeile[k];
                                     // The list is reused for each entry, so clearing it keeps
                                     // entries from leaking into the next match test.
                                     teilmengeList.Clear();
                                     if (konditionszuordnung.Teilmenge != null)
                                     {
                                         teilmengeList.Add(konditionszuordnung.Teilmenge);
                                     }
                                     if (konditionszuordnung.TeilmengeList != null)
                                     {
                                         for (int l = 0; l < konditionszuordnung.TeilmengeList.Count; l++)
                                         {
                                             teilmengeList.Add(konditionszuordnung.TeilmengeList[l] as ITeilmenge);
                                         }
                                     }
                                     // An entry with neither Teilmenge nor TeilmengeList restricts
                                     // nothing and counts as a match.
                                     if (teilmengeList.Count == 0 || teilmenge.IsMatchingTo(teilmengeList))
                                     {
                                         bKonditionszuordnungsMin = true;
                                         break;
                                     }
                                }
                                if (!bKonditionszuordnungsMin)
                                {
                                    bKonditionzuordnungen = false;
                                    break;
                                }
                            }
                            bKonditionzuordnungMatch = bKonditionzuordnungen;
                        }
                        if (konditionszuordnungen == null || bKonditionzuordnungMatch)
                        {
                            teilmenge.RechnenBruttoNetto(etappen, konditionen);
                            // Only the main amount and vRG depend on Einzurechnen. Partial-invoice
                            // amounts and quantities below are added for every included Teilmenge.
                            if (teilmenge.Einzurechnen)
                            {
                                Total.Betrag += teilmenge.Betrag;
                                if (teilmenge.vRG != null)
                                {
                                    Total.vRG = Total.vRG + teilmenge.vRG;
                                }
                            }
                            if (etappen != null) // Abschlagsrechnungen
                            {
                                Total.BetragTotalUnverrechnet += teilmenge.BetragTotalUnverrechnet;
                                Total.BetragTotalVerrechnet += teilmenge.BetragTotalVerrechnet;
                                Total.BetragTotalRechnung += teilmenge.BetragTotalRechnung;

                            }
                            // Once one included Teilmenge has a null MengenTotal, the total
                            // becomes null and stays null for the rest of the loop.
                            if (Total.MengenTotal != null)
                            {
                                Total.MengenTotal = teilmenge.MengenTotal == null ? null : Total.MengenTotal + teilmenge.MengenTotal;
                            }
                            if (etappen != null) // Abschlagsrechnungen
                            {
                                Total.MengenTotalUnverrechnet += teilmenge.MengenTotalUnverrechnet;
                                Total.MengenTotalVerrechnet += teilmenge.MengenTotalVerrechnet;
                                Total.MengenTotalRechnung += teilmenge.MengenTotalRechnung;
                            }
                            // The first included Teilmenge sets the reference price and price
                            // type. Any later one that differs in either clears the uniform flag
                            // on Total.
                            if (!isStart)
                            {
                                Total.PreisKV = teilmenge.PreisKV;
                                Total.PreisArt = teilmenge.PreisArt;
                                isStart = true;
                            }
                            else
                            {
                                if (Total.PreisKV != teilmenge.PreisKV || Total.PreisArt != teilmenge.PreisArt)
                                {
                                    Total.SetIsUniformPreisKV(false);
                                }
                            }

                        }
                    }
                }
            }
        }
		#region locals
		/// <summary>
		/// Totals are not serialized and are rebuilt lazily after loading. _Teilmengen is
		/// serialized with the position.
		/// </summary>
		[NonSerialized]
		private ITeilmengen _Totale;
		[NonSerialized]
		private ITeilmenge _Total;
        private bool _GleicherPreis;
		private ITeilmengen _Teilmengen;
		#endregion

    }
	[Serializable]
	public class Konditionszuordnung
	{
		public bool Ausschreibung;
        public bool IsLinkedToTeilmenge
        {
            get
            {
                // Only the first entry's level decides, and it must be an IPositionsnummer or the
                // cast throws. An empty or null list gives false.
                if (this.PosnumList != null && this.PosnumList.Count > 0)
                {
                    if (((IPositionsnummer)PosnumList[0]).Level() == ePosLevel.Unterposition)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// In RechnenBruttoNetto, Teilmenge and the items of TeilmengeList are combined into one
        /// set of alternatives. Both null means the entry matches any Teilmenge.
        /// </summary>
        public ITeilmenge Teilmenge;
		public ArrayList TeilmengeList;
		public ArrayList PosnumList = new ArrayList();
        public Konditionszuordnung() 
        {
        }
	}
    /// <summary>
    /// In RechnenBruttoNetto each list is one row of alternatives, and a Teilmenge needs one match
    /// per row.
    /// </summary>
    [Serializable]
    public class Konditionszuordnungen : List<Konditionszuordnung>
	{
        public Konditionszuordnungen() 
        {
        }
	}
	/// <summary>
	/// Vergleichsklasse für die Reihenfolge von Konditionen nach Stufe
	/// </summary>
	public class CompareKonditionByStufe : IComparer
	{
		/// <summary>
		/// Orders by ascending Level: Level 1 against 3 gives -1, so lower levels sort first. Equal
		/// levels give 0. Arguments that are not IKondition, including null, throw
		/// ArgumentException.
		/// </summary>
		public int Compare(Object o1, Object o2)
		{
			IKondition k1 = o1 as IKondition;
			IKondition k2 = o2 as IKondition;
			if (k1 != null && k2 != null)
			{
				if (k1.Level == k2.Level)
				{
					return 0;
				}
				else if (k1.Level < k2.Level)
				{
					return -1;
				}
				else
				{
					return 1;
				}
			}
			throw new ArgumentException("nur IKondition Objekte können verglichen werden");
		}
	}
}
