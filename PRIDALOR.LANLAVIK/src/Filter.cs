/*
 * Bundles the current filter settings: a Teilmenge filter description, a combined Teilmenge and
 * chapter filter, and flags for marked positions and for pending filtering and refreshing. Only
 * replacing one of the two filter objects raises PropertyChanged, under the names
 * "FilterVisibility" and "TeilmengenUNDKapitelFilter". The three flags change without any
 * notification.
 */
using System;
using System.ComponentModel;

namespace PRIDALOR.LANLAVIK
{
    public class Filter : INotifyPropertyChanged
    {
        #region Fields

        private TeilmengenFilterDescription _TeilmengenFilter;
        private TeilmengenUNDKapitelFilter d_tmgAndChapFilter;
        private bool _FilterNurMarkiertePositionen;
        /// <summary>
        /// A new Filter reports MustRefresh as true and MustFilter as false.
        /// </summary>
        private bool _MustRefresh = true;
        private bool _MustFilter;

        #endregion

        #region Constructor

        public Filter()
        {
            this.OnPropertyChanged("FilterVisibility");
        }

        #endregion

        #region Properties

        public TeilmengenFilterDescription TeilmengenFilter
        { 
            get { return _TeilmengenFilter; }
            // Notifies even when the same object is assigned again. It does not subscribe to the
            // description's own PropertyChanged, so changes inside the description are not passed
            // on from here.
            set 
            { 
                _TeilmengenFilter = value;
                this.OnPropertyChanged("FilterVisibility");
            }
        }

        public TeilmengenUNDKapitelFilter TmgAndChapFilter        // Hältnis: eine einzelne TMG-Ebene oder einzelnes KAP-Ebene 
                                                                // ODER (anders als andere ANDs im Filter)
        {
            get { return d_tmgAndChapFilter; }
            set
            {
                // Like the other setter, this one notifies without comparing old and new values.
                d_tmgAndChapFilter = value;
                this.OnPropertyChanged("TeilmengenUNDKapitelFilter");
            }
        }

        public bool FilterNurMarkiertePositionen 
        { 
            get { return _FilterNurMarkiertePositionen; }
            set { _FilterNurMarkiertePositionen = value; }
        }

        public bool MustFilter
        {
            get { return _MustFilter; }
            set { _MustFilter = value; }
        }

        public bool MustRefresh
        {
            get { return _MustRefresh; }
            set { _MustRefresh = value; }
        }

        #endregion

        #region Property Change Support

        [field: NonSerialized()]
        public event PropertyChangedEventHandler PropertyChanged;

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
