/*
 * Collects the Teilmengen that pass a filter in a sorted list and keeps one summary Teilmenge
 * whose classification fields condense all collected values. A field equal across every added
 * Teilmenge keeps that value. One that shares only its first word becomes that word plus " *".
 * Anything else becomes "*". Clear must run before AddTeilmenge, because AddTeilmenge updates the
 * summary entry that Clear places in Zusammenfassung and throws when that entry is missing; the
 * constructor calls Clear once. Attribute criteria are copied into a one-element observable
 * collection with generated filter expressions. Clear, AddTeilmenge and SetAttributKriterien each
 * end by raising FilterVisibility.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;

namespace PRIDALOR.LANLAVIK
{
    public class TeilmengenFilterDescription : INotifyPropertyChanged
    {
        #region Fields

        private TeilmengenAttributKriterien _AttributKriterien;
        /// <summary>
        /// After Clear or SetAttributKriterien this collection holds exactly one element, the one
        /// referenced by tmZusammenfassungAttributKriterien.
        /// </summary>
        private ObservableCollection<TeilmengenAttributKriterien> _ZusammenfassungAttributKriterien;
        private TeilmengenAttributKriterien tmZusammenfassungAttributKriterien;

        /// <summary>
        /// Teilmengen that passed the filter, keyed by KeyMGL.
        /// </summary>
        private TeilmengenSortedList _Liste;
        /// <summary>
        /// Holds the single summary Teilmenge that Clear creates and AddTeilmenge updates in place.
        /// </summary>
        private TeilmengenSortedList _Zusammenfassung;
        private Teilmenge tmZusammenfassung;

        // Die gefilterten Merkmalsgruppen
        private string _KostenArt;
        private string _ObjPos;
        private string _ElementArt;
        private string _EinrTyp;
        private string _Nutzungsgliederung;
        private string _Raumgliederung;
        private string _VarGr;
        private string _PreisRelVB;
        /// <summary>
        /// The condensed price reference kept as a number; _PreisRelVB holds its text form.
        /// </summary>
        private IPositionsnummer _PreisRelVBnum;

        #endregion

        #region Properties

        public TeilmengenAttributKriterien AttributKriterien
        {
            get
            {
                // Created with default settings on first access. Clear does not reset it.
                if (this._AttributKriterien == null)
                {
                    // Voreinstellungen
                    this._AttributKriterien = new TeilmengenAttributKriterien();
                }
                return this._AttributKriterien;
            }
        }

        public ObservableCollection < TeilmengenAttributKriterien> ZusammenfassungAttributKriterien
        {
            get
            {
                return _ZusammenfassungAttributKriterien;
            }
        }

        public TeilmengenSortedList Liste
        {
            get
            {
                return this._Liste;
            }
        }

        public TeilmengenSortedList Zusammenfassung
        {
            get
            {
                return this._Zusammenfassung;
            }
        }
        
        // (public; sind abzufragen für Stb.-Export und Überschriftsleiste)
        public string KostenArt
        {
            // Null here means nothing has been added since Clear. It is reported as "", the same
            // as an added empty value, so callers cannot tell the two apart. The other condensed
            // getters below follow the same rule.
            get
            {
                if (this._KostenArt != null)
	            {
                    return this._KostenArt;
	            }
                else
                {
                    return "";
                }
            }
        }
        public string ObjPos
        {
            get
            {
                if (this._ObjPos != null)
                {
                    return this._ObjPos;
                }
                else
                {
                    return "";
                }
            }
        }
        public string ElementArt
        {
            get
            {
                if (this._ElementArt != null)
                {
                    return this._ElementArt;
                }
                else
                {
                    return "";
                }
            }
        }
        public string EinrTyp
        {
            get
            {
                if (this._EinrTyp != null)
                {
                    return this._EinrTyp;
                }
                else
                {
                    return "";
                }
            }
        }
        public string Nutzungsgliederung
        {
            get
            {
                if (this._Nutzungsgliederung != null)
                {
                    return this._Nutzungsgliederung;
                }
                else
                {
                    return "";
                }
            }
        }
        public string Raumgliederung
        {
            get
            {
                if (this._Raumgliederung != null)
                {
                    return this._Raumgliederung;
                }
                else
                {
                    return "";
                }
            }
        }
        public string VarGr
        {
            get
            {
                if (this._VarGr != null)
                {
                    return this._VarGr;
                }
                else
                {
                    return "";
                }
            }
        }
        public string PreisRelVB
        {
            get
            {
                if (this._PreisRelVB != null)
                {
                    return this._PreisRelVB;
                }
                else
                {
                    return "";
                }
            }
        }

        #endregion

        #region Constructor
 
        public TeilmengenFilterDescription()
        {
            // The collections are created before Clear is called, because Clear empties and
            // refills them.
            this._Liste = new TeilmengenSortedList();
            this._ZusammenfassungAttributKriterien = new ObservableCollection<TeilmengenAttributKriterien>();
            this._Zusammenfassung = new TeilmengenSortedList();
            this.Clear();
        }

        #endregion

        #region Methods

        public void Clear()
        {
            // The summary criteria go back to defaults, but AttributKriterien is left alone. The
            // two can therefore differ until SetAttributKriterien runs again.
            _ZusammenfassungAttributKriterien.Clear();
            tmZusammenfassungAttributKriterien = new TeilmengenAttributKriterien();
            tmZusammenfassungAttributKriterien.GenerateFilterExpressions();
            _ZusammenfassungAttributKriterien.Add(tmZusammenfassungAttributKriterien);

            this._Zusammenfassung.Clear();

            // Null marks each condensed field as unset, so the next AddTeilmenge takes over the
            // incoming value unchanged.
            this._KostenArt = null;
            this._ObjPos = null;
            this._ElementArt = null;
            this._EinrTyp = null;
            this._Nutzungsgliederung = null;
            this._Raumgliederung = null;
            this._VarGr = null;
            this._PreisRelVB = null;
            this._PreisRelVBnum = null;
            
            this._Liste.Clear();
            // The fresh summary gets "" for every text field through the getters, and a null price
            // reference. AddTeilmenge later fetches this entry by position 0 and updates it in
            // place.
            this.tmZusammenfassung = new Teilmenge();
            this.tmZusammenfassung.KostenArt = this.KostenArt;
            this.tmZusammenfassung.ObjPos = this.ObjPos;
            this.tmZusammenfassung.ElementArt = this.ElementArt;
            this.tmZusammenfassung.EinrTyp = this.EinrTyp;
            this.tmZusammenfassung.Nutzungsgliederung = this.Nutzungsgliederung;
            this.tmZusammenfassung.Raumgliederung = this.Raumgliederung;
            this.tmZusammenfassung.VarGr = this.VarGr;
            this.tmZusammenfassung.PreisRelVB = this._PreisRelVBnum;
            this._Zusammenfassung.Add(this.tmZusammenfassung.KeyMGL, this.tmZusammenfassung);

            this.OnPropertyChanged("FilterVisibility");
        }

        /// <summary>
        /// Null counts as "". The first value is stored with trailing spaces trimmed, and an equal
        /// value keeps it. Otherwise the first space-separated words are compared: equal first
        /// words give that word plus " *", different ones give "*", and "*" never changes again.
        /// Example: "21 A", then "21 B", then "33" give "21 A", then "21 *", then "*". An empty
        /// value next to a non-empty one gives "*", because the empty side has no first word.
        /// </summary>
        private void SetMGLCode(ref string bisher, string neu)
        {
            // i.d.R. ein Stringcompare ohne Spaces 

            if (neu == null) neu = ""; // wg. aDB

            if (bisher == null)
            {
                bisher = neu.TrimEnd();
                return;
            }

            if (bisher == neu.TrimEnd()) return;
            
            if (bisher != "*")
            {
                string[] arrBisher = bisher.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                string[] arrNeu = neu.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                if (arrBisher.Length > 0 && arrNeu.Length > 0 && arrBisher[0] == arrNeu[0])
                {
                    bisher = arrBisher[0] + " *";
                    return;
                }

                bisher = "*";
                return;
            }
        }

        /// <summary>
        /// There is no partial match for numbers: any difference according to CompareTo turns the
        /// value into "*". Null counts as an empty number.
        /// </summary>
        private void SetMGLCode(ref IPositionsnummer bisher, IPositionsnummer neu)
        {
            if (neu == null) neu = new Positionsnummer("");

            if (bisher == null)
            {
                bisher = neu;
                return;
            }

            if (bisher.CompareTo(neu) == 0) return;

            bisher = new Positionsnummer("*");
        }

        public void AddTeilmenge(Teilmenge teilmenge)
        {
            // Teilmenge für Liste
            this._Liste.Add(teilmenge.KeyMGL, teilmenge);

            // Zusammenfassungs-Teilmenge der Liste des gefilterten Inhaltes
            // -------------------------------------------------------------
            // - Wenn der gefilterte Inhalt null ist, wird an dieser Stelle die Zusammenfassung initialisiert
            // - Die einzelnen Felder der Merkmalszusammensetzung für die
            //     Zusammenfassungs-Teilmenge bleiben im ungefilterten Zustand "", oder enthalten
            //     einen konkreten Wert, sowie alle Merkmalswerte der gefilterten Mengen übereinstimmen, 
            //     ansonsten "*".

            // Filtermaske aufbauen bzw. fortschreiben..
            this.SetMGLCode(ref this._KostenArt, teilmenge.KostenArt);
            // Each call narrows the condensed value further and never widens it back, so the order
            // in which Teilmengen are added does not change the final result.
            this.SetMGLCode(ref this._ObjPos, teilmenge.ObjPos);
            this.SetMGLCode(ref this._ElementArt, teilmenge.ElementArt);
            this.SetMGLCode(ref this._EinrTyp, teilmenge.EinrTyp);
            this.SetMGLCode(ref this._Nutzungsgliederung, teilmenge.Nutzungsgliederung);
            this.SetMGLCode(ref this._Raumgliederung, teilmenge.Raumgliederung);
            this.SetMGLCode(ref this._VarGr, teilmenge.VarGr);

            this.SetMGLCode(ref this._PreisRelVBnum, teilmenge.PreisRelVB);
            // After SetMGLCode, _PreisRelVBnum is never null, so the text form is updated on every
            // add.
            if (this._PreisRelVBnum != null) this._PreisRelVB = this._PreisRelVBnum.ToString(eToStringFormat.Pos_PPP);

            // Zusammenfassungs-Teilmenge und Merkmalskombination für Äquivalenzliste..
            if (this._Zusammenfassung.Count == 0)
            {
                // At this point Liste and the condensed fields have already been updated for this
                // Teilmenge.
                throw new InvalidOperationException("TeilmengenFilter.AddTeilmenge() ohne vorheriges Clear()");
            }

            // The summary is taken from Zusammenfassung and overwritten field by field, so the
            // object placed there by Clear stays the only entry.
            this.tmZusammenfassung = this._Zusammenfassung.ElementAt(0).Value;
            this.tmZusammenfassung.KostenArt = this._KostenArt;
            this.tmZusammenfassung.ObjPos = this._ObjPos;
            this.tmZusammenfassung.ElementArt = this._ElementArt;
            this.tmZusammenfassung.EinrTyp = this._EinrTyp;
            this.tmZusammenfassung.Nutzungsgliederung = this._Nutzungsgliederung;
            this.tmZusammenfassung.Raumgliederung = this._Raumgliederung;
            this.tmZusammenfassung.VarGr = this._VarGr;
            this.tmZusammenfassung.PreisRelVB = this._PreisRelVBnum;

            this.OnPropertyChanged("FilterVisibility");
        }

        /// <summary>
        /// Writes the seven flags into AttributKriterien. It then replaces the single summary
        /// criteria element with a new criteria object built from it and generates that object's
        /// filter expressions. Clearing and adding to the ObservableCollection raises
        /// CollectionChanged for bound views.
        /// </summary>
        public void SetAttributKriterien(bool FilterMenge0, bool FilterMengeNicht0, bool FilterMengePer, bool FilterOhneAusmass, bool FilterMitAusmass, bool FilterPreis0, bool FilterPreisNicht0)
        {
            this.AttributKriterien.bMengen0 = FilterMenge0;
            this.AttributKriterien.bMengenNicht0 = FilterMengeNicht0;
            this.AttributKriterien.bMengenPer = FilterMengePer;

            this.AttributKriterien.bOhneAusmass = FilterOhneAusmass;
            this.AttributKriterien.bMitAusmass = FilterMitAusmass;

            this.AttributKriterien.bPreise0 = FilterPreis0;
            this.AttributKriterien.bPreiseNicht0 = FilterPreisNicht0;

            this._ZusammenfassungAttributKriterien.Clear();
            tmZusammenfassungAttributKriterien = new TeilmengenAttributKriterien(AttributKriterien);
            tmZusammenfassungAttributKriterien.GenerateFilterExpressions();
            _ZusammenfassungAttributKriterien.Add(tmZusammenfassungAttributKriterien);

            this.OnPropertyChanged("FilterVisibility");
        }

        #endregion

        #region Property Change Support

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                PropertyChanged(this, e);
            }
        }

        #endregion
    }
}
