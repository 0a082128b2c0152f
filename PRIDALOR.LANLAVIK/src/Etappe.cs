/*
 * A serializable stage with a number, description, date and billing status. Each setter raises
 * PropertyChanged only when the value actually changes. The event is excluded from serialization,
 * so subscribers are not written along with the stage. Unlike Ausmasszeile, notifications reach
 * only direct subscribers and are not forwarded anywhere.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;


namespace PRIDALOR.LANLAVIK
{
    [Serializable()]
    public class Etappe : INotifyPropertyChanged
    {
        #region Fields

        private string _EtappeNr;
        private string _Bezeichnung;
        private DateTime _Datum;
        private Abrechnungsstatus _Status;

        #endregion

        #region Properties

        public string EtappeNr
        {
            get { return this._EtappeNr; }
            set
            {
                if (value != this._EtappeNr)
                {
                    this._EtappeNr = value;
                    this.OnPropertyChanged("EtappeNr");
                }
            }
        }

        public string Bezeichnung
        {
            get { return this._Bezeichnung; }
            set
            {
                if (value != this._Bezeichnung)
                {
                    this._Bezeichnung = value;
                    this.OnPropertyChanged("Bezeichnung");
                }
            }
        }

        public DateTime Datum
        {
            get { return this._Datum; }
            set
            {
                if (value != this._Datum)
                {
                    this._Datum = value;
                    this.OnPropertyChanged("Datum");
                }
            }
        }

        public Abrechnungsstatus Status
        {
            get { return this._Status; }
            set
            {
                // Only the enum inside Abrechnungsstatus is compared. The struct holds nothing
                // else, so assigning the same state raises nothing.
                if (value.Status != this._Status.Status)
                {
                    this._Status = value;
                    this.OnPropertyChanged("Status");
                }
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Only the number is set here. Bezeichnung stays null, Datum stays DateTime.MinValue, and
        /// Status holds the 0 value, nicht_verrechnet, until they are assigned.
        /// </summary>
        public Etappe(string etappenr)
        {
            this._EtappeNr = etappenr;
        }

        #endregion

        #region Property Change Support

        [field: NonSerialized()]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Public, so callers can raise a notification for any property name without setting a
        /// value.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                this.PropertyChanged(this, e);
            }
        }

        #endregion
    }
}
