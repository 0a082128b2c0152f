/*
 * Models one measurement line that ties a quantity, an optional formula and a description to a
 * Teilmenge, and through that Teilmenge to a position. The amount is derived from the quantity and
 * the Teilmenge's price. Each property setter raises PropertyChanged only when the value really
 * changes. OnPropertyChanged then forwards every name except Betrag to the owning position as
 * "Ausmasszeilen", and it throws when no position is reachable. Lines compare and sort by ZeileNr
 * alone. IsFiltered controls whether the line is visible in the grid.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows;
using System.Xml.Serialization;


namespace PRIDALOR.LANLAVIK
{
    [Serializable()]
    public class Ausmasszeile : IComparable, INotifyPropertyChanged, IDeserializationCallback
    {
        /// <summary>
        /// Not serialized. OnDeserialization sets it back to true so deserialized lines are not
        /// hidden.
        /// </summary>
        [NonSerialized()]
        private bool _IsFiltered = true;

        #region Fields

        private Teilmenge _Teilmenge;
        private long _ZeileNr;
        private Etappe _Etappe;
        private decimal _Menge;
        /// <summary>
        /// Betrag is not serialized, so a deserialized line holds 0 here until RechnenBrutto
        /// computes it again from Menge and the Teilmenge price.
        /// </summary>
        [NonSerialized()]
        private decimal _Betrag;
        private string _Formel;
        private string _Beschreibung;


        #endregion

        #region Constructor

        /// <summary>
        /// The fields are assigned directly, so no notification runs. Going through the setters
        /// would reach OnPropertyChanged, which throws while no Teilmenge with a position is
        /// linked.
        /// </summary>
        public Ausmasszeile(long zeilenr)
        {
            this._ZeileNr = zeilenr;
            this._Etappe = null;
            this._Menge = 0m;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns null when the Teilmenge is missing or has no position. OnPropertyChanged uses
        /// this to find the position it must notify.
        /// </summary>
        public IPosition Position
        {
            get
            {
                if (this._Teilmenge != null && this._Teilmenge.Pos != null)
                {
                    return this._Teilmenge.Pos;
                }
                return null;
            }
        }


        public Teilmenge Teilmenge
        {
            get
            {
                return this._Teilmenge;
            }
            // The field is replaced before the notification runs. Assigning null, or a Teilmenge
            // whose Pos is null, therefore makes OnPropertyChanged throw after the new value is
            // already stored.
            set
            {
                if (this._Teilmenge != value)
                {
                    this._Teilmenge = value;
                    this.OnPropertyChanged("Teilmenge");
                }
            }
        }

        public long ZeileNr
        {
            get
            {
                return this._ZeileNr;
            }
            set
            {
                if (this._ZeileNr != value)
                {
                    this._ZeileNr = value;
                    this.OnPropertyChanged("ZeileNr");
                }
            }
        }

        public Etappe Etappe
        {
            get
            {
                return this._Etappe;
            }
            set
            {
                if (this._Etappe != value)
                {
                    this._Etappe = value;
                    this.OnPropertyChanged("Etappe");
                }
            }
        }

        public decimal Menge
        {
            get
            {
                return this._Menge;
            }
            // Changing Menge does not update Betrag; RechnenBrutto must be called for that.
            set
            {
                if (this._Menge != value)
                {
                    this._Menge = value;       // Notwendig für Anzeige im Grid, wenn Menge und Betrag ziffernweise sind/waren 
                    this.OnPropertyChanged("Menge");
                }
            }
        }

        public decimal Betrag
        {
            get
            {
                return this._Betrag;
            }
            set
            {
                if (this._Betrag != value)
                {
                    this._Betrag = value;       // Notwendig für Anzeige im Grid, wenn Menge und Betrag ziffernweise sind/waren 
                    this.OnPropertyChanged("Betrag");
                }
            }
        }

        public string Formel
        {
            get
            {
                return this._Formel;
            }
            set
            {
                if (this._Formel != value)
                {
                    this._Formel = value;
                    this.OnPropertyChanged("Formel");
                }
            }
        }

        public string Beschreibung
        {
            get
            {
                return this._Beschreibung;
            }
            set
            {
                if (this._Beschreibung != value)
                {
                    this._Beschreibung = value;
                    this.OnPropertyChanged("Beschreibung");
                }
            }
        }

        /// <summary>
        /// Builds a fixed-width key from the position number padded to 12 characters, SortNr as 4
        /// digits and ZeileNr as 10 digits. Example: position text "123.456", SortNr 7 and ZeileNr
        /// 42 give "123.456      0007 0000000042". Without a position the first column is empty
        /// instead of 12 blanks, so such strings do not line up with the others.
        /// </summary>
        public string sPosTeilmengeZeile
        {
            get
            {
                string s = "";

                IPosition pos = this.Position;
                Teilmenge tmg = this.Teilmenge; 

                if (pos != null)
                {
                    s += pos.Posnum.ToString().PadRight(12);
                }
                s += " ";

                if (tmg != null)
                {
                    s += tmg.SortNr.ToString("D4");
                }
                s += " ";

                s += this.ZeileNr.ToString("D10");

                return s;
            }
        }

        public bool IsFiltered
        {
            get
            {
                return this._IsFiltered;
            }
            set
            {
                // Notification anstoßen, falls sich Filter geändert hat
                bool bNotify = (this._IsFiltered != value); 

                this._IsFiltered = value;

                // Both names go through OnPropertyChanged, so a change to the filter flag notifies
                // the position twice.
                if (bNotify)
                {
                    this.OnPropertyChanged("IsFiltered");                   // inkl. FilterNichtzeigen
                    this.OnPropertyChanged("IsFilteredVisibility");         // für die Anzeige
                }
            }
        }

        public Visibility IsFilteredVisibility
        {
            get
            {
                // Collapsed removes the row from the layout completely, where Hidden would keep
                // its space.
                if (this._IsFiltered)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Multiplies the quantity by the Teilmenge's PreisKV. Example: menge 2.5 with PreisKV 40
        /// gives 100.
        /// </summary>
        public decimal RechnenBrutto(decimal menge, Teilmenge tm)
        {
            if (tm != null)
            {
                return menge * tm.PreisKV;
            }
            else
            {
                throw new ArgumentNullException("Ausmasszeile ist nicht mit Teilmenge verknüpft");
            }
        }

        /// <summary>
        /// The Betrag setter notifies only on a change. The extra Betrag notification afterwards
        /// fires in every case, so bound views refresh even when the amount stays the same. Neither
        /// notification reaches the position, because OnPropertyChanged skips Betrag.
        /// </summary>
        public void RechnenBrutto()
        {
            if (this.Teilmenge != null)
            {
                this.Betrag = this.RechnenBrutto(this.Menge, this.Teilmenge);
                this.OnPropertyChanged("Betrag");
            }
            else
            {
                throw new ArgumentNullException("Ausmasszeile ist nicht mit Teilmenge verknüpft");
            }
        }

        /// <summary>
        /// Field initializers do not run during deserialization, so _IsFiltered would otherwise
        /// stay false. The View filter would then reject every deserialized line.
        /// </summary>
        public void OnDeserialization(Object sender)
        {
            this._IsFiltered = true;
        }

        #endregion

        #region Property Change Support

        /// <summary>
        /// Keeping the event out of serialization means subscribers such as views are not written
        /// together with the line.
        /// </summary>
        [field: NonSerialized()]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The local event fires first. Then every name except Betrag is forwarded. When there is
        /// no position, the ArgumentException is raised only after subscribers have already been
        /// told.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                this.PropertyChanged(this, e);
            }
            if (propertyName != "Betrag")       // vgl. GuiHdl_LVEditor.CollectionCollectionChanged();
            {
                if (this.Position != null)
                {
                    this.Position.OnPropertyChanged("Ausmasszeilen");       // Für Anzeige des Kennzeichens X bei den Positionen
                }
                else
                {
                    throw new ArgumentException("Ausmasszeile ist nicht mit Position verknüpft");
                }
            }
        }

        #endregion

        #region Comparable

        /// <summary>
        /// Orders by ZeileNr only. ArrayList.Sort in Ausmasszeilen therefore sorts ascending by
        /// that number, and IndexOf treats two lines with the same number as the same line. A null
        /// argument or any other type throws ArgumentException.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is Ausmasszeile)
            {
                Ausmasszeile az = (Ausmasszeile)obj;
                return this.ZeileNr.CompareTo(az.ZeileNr);
            }
            else
            {
                throw new ArgumentException("Es können nur Objekte vom Typ Ausmasszeile verglichen werden");
            }
        }

        #endregion

    }
}
