namespace PRIDALOR.LANLAVIK
{
    using System;
    using System.Collections.Generic;
    using PRIDALOR.LIB;

    /// <summary>
    /// eBKP-Katalog
    /// </summary>
    [Serializable]
    public class eBKPKatalog : IDokument
    {
        private string titel;
        private string kurztitel;
        private string sprachcode;
        private Jahreszahl versionsjahr;
        private ISuchtitel suchtitel;
        private IPositionen<eBKPPosition> ebkpelemente;

        /// <summary>
        /// Dirty-Kennzeichen des Dokuments
        /// </summary>
        private bool d_isDocDirty;

        #region eBKP-spezifische Eigenschaften

        /// <summary>
        /// Typ der im Dokument vorhandenen eBKP-Eigenschaften
        /// </summary>
        public int LanlavikBkpTyp
        {
            get { return d_eLanlavikBkpTyp; }
            set { d_eLanlavikBkpTyp = value; }
        }

        /// <summary>
        /// Dokumenttitel
        /// </summary>
        public string Titel
        {
            get { return titel; }
            set { titel = value; }
        }

        /// <summary>
        /// Kurzer Dokumenttitel
        /// </summary>
        public string Kurztitel
        {
            get { return kurztitel; }
            set { kurztitel = value; }
        }

        /// <summary>
        /// Sprachcode des Dokuments
        /// </summary>
        public string Sprachcode
        {
            get { return sprachcode; }
            set { sprachcode = value; }
        }

        /// <summary>
        /// Versionsjahr des Dokuments
        /// </summary>
        public Jahreszahl Versionsjahr
        {
            get { return versionsjahr; }
        }

        /// <summary>
        /// Suchtitel des Dokuments
        /// </summary>
        public ISuchtitel Suchtitel
        {
            get { return suchtitel; }
        }

        /// <summary>
        /// Suchtitel der Abschnitte des Dokuments,
        /// gekapselter Zugriff auf Suchtitel.
        /// </summary>
        public System.Collections.Generic.IList<IPositionstext> SuchtitelListe
        {
            // Throws if Suchtitel is null, but the constructor always sets it.
            get { return Suchtitel.Liste; }
        }

        /// <summary>
        /// Die eBKP-Elemente, die dieser Katalog enthält
        /// </summary>
        public IPositionen<eBKPPosition> eBKPElemente
        {
            get { return ebkpelemente; }
        }

        /// <summary>
        /// Gekapselter Zugriff auf die Liste der eBKP-Elemente dieses Katalogs
        /// </summary>
        public IList<eBKPPosition> eBKPElementeListe
        {
            get { return eBKPElemente.Liste; }
        }

        /// <summary>
        /// Called for each updated element to add its search title; always returns true.
        /// </summary>
        private bool UpdateNotificationBKP(IPosition bkp, string property)
        {
            // Suchtitel-Update
            Suchtitel.AddSuchtitel(bkp);
            return true;
        }
        private bool RemoveNotificationBKP(IPositionsnummer num)
        {
            // Looks up the element by number before removing its search title text. An unknown
            // number changes nothing.
            IPosition pos = eBKPElemente.GetPosition(num);
            if (pos != null)
            {
                Suchtitel.SortedListe.Remove(pos.Suchtiteltext);
            }
            return true;
        }
        #endregion

        /// <summary>
        /// Ctor
        /// </summary>
        public eBKPKatalog()
        {
            versionsjahr = new Jahreszahl();
            sprachcode = "";
            suchtitel = new Suchtitel();
            // The collection is created with this catalogue as owner, and notifications are hooked
            // up right after, so later changes keep the search titles in sync.
            ebkpelemente = new Positionen<eBKPPosition>(this);
            ebkpelemente.UpdateNotification += UpdateNotificationBKP;
            ebkpelemente.RemoveNotification += RemoveNotificationBKP;
        }

        #region private data
		/// <summary>
		/// -1 is the initial type before any value is set.
		/// </summary>
		private int d_eLanlavikBkpTyp=-1;
		private string d_sLoadeFileName="";
		private string d_sDefaultName="";
        #endregion

        #region implementation - IDokument
        /// <summary>Load-Name of Document</summary>
		string IDokument.sLoadedFileName
		{
			get { return d_sLoadeFileName; }
			set { d_sLoadeFileName=value; }
		}
        /// <summary>Default-Name of Document</summary>
		string IDokument.sDefaultName
		{
			get { return d_sDefaultName; }
			set { d_sDefaultName=value; }
		}
        /// <summary>Document changed?</summary>
		bool IDokument.DocIsDirty
		{
			// This always reports the document as unchanged and ignores writes; d_isDocDirty is
			// not consulted.
			get { return false; }	
			set { }
		}
        #endregion
    }
}
