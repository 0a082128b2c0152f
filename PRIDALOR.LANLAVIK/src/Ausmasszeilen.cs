/*
 * Keeps measurement lines in an ArrayList that stays sorted by ZeileNr, with each ZeileNr allowed
 * only once. A lazily created CollectionViewSource shows the lines to a WPF grid, and its filter
 * lets through only lines whose IsFiltered flag is true. Add and remove report the result as a
 * bool plus an error code and message. After a successful change they tell the given Teilmenge's
 * position that its Ausmasszeilen changed. View must be read before AusmasszeilenFilterAktivieren
 * is called, because that method works on the backing field directly.
 */
using System;
using System.Collections;
using System.Windows.Data;
using System.Xml.Serialization;


namespace PRIDALOR.LANLAVIK
{
    [Serializable()]
    public class Ausmasszeilen
    {
        /// <summary>
        /// The list is sorted again after every add and remove made through this class. IndexOf
        /// depends on each ZeileNr occurring only once.
        /// </summary>
        private ArrayList azListe = new ArrayList();

        /// <summary>
        /// This is the live list, not a copy, and it is also the View's source. Changes made
        /// through it skip the duplicate check and the sorting.
        /// </summary>
        public ArrayList Liste { get { return this.azListe; } }

        /// <summary>
        /// Because the view is not serialized, it is rebuilt on the first access after
        /// deserialization.
        /// </summary>
        [NonSerialized()]
        private CollectionViewSource _View = null;                      // For DataGrid in Mengenermittlung (incl. Filter)

        #region Constructor

        public Ausmasszeilen()
        {
        }

        #endregion

        #region Properties

        public int CountAusmasszeilen
        {
            get
            {
                return this.azListe.Count;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Scans the list linearly and matches by ZeileNr through CompareTo, not by reference. A
        /// different object with the same number is therefore found. Returns -1 when nothing
        /// matches.
        /// </summary>
        public int IndexOf(Ausmasszeile az)
        {
            for (int i = 0; i < this.azListe.Count; i++)
            {
                if (((Ausmasszeile)azListe[i]).CompareTo(az) == 0)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// fehlercode 0 means success, 1 a duplicate ZeileNr, and 2 an exception while adding, after
        /// which the line is not kept; the message is set only for 1 and 2.
        /// </summary>
        public bool AddAusmasszeile(Ausmasszeile az, Teilmenge tm, out int fehlercode, out string fehlermeldung)
        {
            bool bResult = true;
            fehlermeldung = "";
            fehlercode = 0;

            // The duplicate check runs before anything is changed, so a rejected line leaves the
            // list untouched.
            if (this.IndexOf(az) < 0)
            {
                try
                {
                    // If linking the Teilmenge, sorting or notifying throws, the catch block
                    // removes the line again. A null tm also ends here with fehlercode 2.
                    this.azListe.Add(az);
                    az.Teilmenge = tm;
                    this.azListe.Sort();
                    // Änderung an Position melden 
                    tm.Pos.OnPropertyChanged("Ausmasszeilen");
                }
                catch (Exception e)
                {
                    this.azListe.Remove(az);
                    fehlermeldung = "Ausmasszeile kann nicht gespeichert werden: " + e.Message;
                    fehlercode = 2;
                    bResult = false;
                }
            }
            else
            {
                fehlermeldung = "Ausmasszeilen mit identischer Zeilennummer dürfen nicht mehrfach vorkommen";
                fehlercode = 1;
                bResult = false;
            }

            return bResult;
        }

        /// <summary>
        /// fehlercode 1 means no line with this ZeileNr exists, and 2 means the removal threw. The
        /// position is notified only after a successful removal.
        /// </summary>
        public bool RemoveAusmasszeile(Ausmasszeile az, Teilmenge tm, out int fehlercode, out string fehlermeldung)
        {
            bool bResult = true;
            fehlermeldung = "";
            fehlercode = 0;

            int i = this.IndexOf(az);

            if (i < 0)
            {
                fehlercode = 1;
                fehlermeldung = "zu löschende Ausmasszeile ist auf dieser Teilmenge nicht vorhanden";
                bResult = false;
            }
            else
            {
                try
                {
                    this.azListe.RemoveAt(i);
                    this.azListe.Sort();
                }
                catch (Exception e)
                {
                    fehlercode = 2;
                    fehlermeldung = "Ausmasszeile kann nicht gelöscht werden: " + e.Message;
                    bResult = false;
                }
                if (bResult)
                {
                    // Änderung an Position melden 
                    tm.Pos.OnPropertyChanged("Ausmasszeilen");
                }
            }

            return bResult;
        }

        /// <summary>
        /// Removes the lines in list order and stops at the first failure. Lines removed before
        /// that failure stay removed, and the out values come from the last call. An empty list
        /// returns true with code 0.
        /// </summary>
        public bool RemoveAusmasszeilen(AusmasszeilenListe azListe, Teilmenge tm, out int fehlercode, out string fehlermeldung)
        {
            bool bResult = true;
            fehlermeldung = "";
            fehlercode = 0;

            for (int i = 0; i < azListe.Count; i++)
            {
                bResult = this.RemoveAusmasszeile(azListe.Values[i], tm, out fehlercode, out fehlermeldung);

                if (!bResult) break;
            }

            return bResult;
        }

        /// <summary>
        /// Returns null when the stored element is not an Ausmasszeile. An index outside 0 to
        /// Count-1 makes the ArrayList throw ArgumentOutOfRangeException.
        /// </summary>
        public Ausmasszeile GetAusmasszeile(int idx)
        {
            return (this.azListe[idx] as Ausmasszeile);
        }

        public Ausmasszeilen Clone()
        {
            throw new NotImplementedException("Klonen von Ausmasszeilen ist nicht möglich/sinnvoll");
        }


        /// <summary>
        /// On first access the view is created with Liste as its source and the filter attached
        /// once; every later read returns the same instance.
        /// </summary>
        public CollectionViewSource View
        {
            get
            {
                if (this._View == null)
                {
                    this._View = new CollectionViewSource();
                    this._View.Source = this.Liste;
                    this._View.Filter += AusmasszeilenFilterCallback;
                }
                return this._View;
            }
        }

        private void AusmasszeilenFilterCallback(object sender, FilterEventArgs e)
        {
            // Items that are not an Ausmasszeile leave Accepted as it is.
            Ausmasszeile i_az = e.Item as Ausmasszeile;
            if (i_az != null)
            {
                e.Accepted = (i_az.IsFiltered);
            }
        }

        /// <summary>
        /// Requires View to have been read already, since _View is used directly. Creating the view
        /// already attaches the handler, and each activation adds one more subscription, so
        /// activation and deactivation calls have to stay paired.
        /// </summary>
        public void AusmasszeilenFilterAktivieren(bool bAktivieren)      // ..für Konsolidierung und Bearbeitung
        {
            if (bAktivieren)
            {
                this._View.Filter += AusmasszeilenFilterCallback;
            }
            else
            {
                this._View.Filter -= AusmasszeilenFilterCallback;
            }
        }

        /// <summary>
        /// Refresh runs the filter callback again over every line. This is needed because changing
        /// IsFiltered on a line does not make the CollectionView re-evaluate its filter by itself.
        /// </summary>
        public void NotifyCollectionChanged()
        {
            // Ansicht auffrischen (Eine andere Möglichkeit ist OnPropertyChanged() an Ebene drüber anstoßen

            this.View.View.Refresh();
        }

        #endregion
    }
}
