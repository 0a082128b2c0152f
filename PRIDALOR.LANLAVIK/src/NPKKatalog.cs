/*
 * Holds one catalog chapter as three position lists: the chapter index, the main positions and the
 * application positions, together with units, a language code, a version year and a stand value.
 * The three lists and these values are written to and read from a binary stream by Serialize and
 * Deserialize. At runtime, positions are enriched with context data from web services: related PRD
 * product entries, eco markings and correction information, stored in each position's
 * Kontextdaten. LoadKontextDaten stores the lui, signature, license and customer values that
 * LoadKontextDatenSekundaer, LoadKontextDatenTertiaer and LoadKontextDokument later read, and
 * loads chapter-wide data. The secondary method fills one context item on demand, and the tertiary
 * method fetches one file's content. Several setters raise PropertyChanged for UI bindings, and
 * InitNonSerializedData resets all runtime-only state after construction and after formatter
 * deserialization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using PRIDALOR.LIB;
using PRIDALOR.LANLAVIKService;
using static PRIDALOR.CRBService.WebServAccessor;
using System.ComponentModel;
using System.Windows;
using System.Runtime.Serialization;
using DrareBex.PRIDALOR.PRDWebServer;

namespace PRIDALOR.LANLAVIK
{
    /// <summary>
    /// The class has two kinds of state. Fields marked NonSerialized hold session-only data such as
    /// credentials, service results and UI objects. The remaining state is persisted, either by a
    /// formatter or by the explicit Serialize/Deserialize pair. After formatter deserialization,
    /// OnDeserialization calls InitNonSerializedData so the runtime-only objects are non-null
    /// again.
    /// </summary>
    [Serializable]
    public class NPKKatalog : IDokument, INotifyPropertyChanged, IDeserializationCallback
    {
        /// <summary>
        /// Raised through OnPropertyChanged by the setters of PRDLinkNPK, PRDLinkNPKToolTip, the
        /// eco and correction properties, and by the two Has... flags. The flags raise the matching
        /// Visible... name, not their own name.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Copies the delegate into a local before the null check, so a subscriber that detaches
        /// between the check and the call cannot cause a null invocation. Raises nothing when no
        /// one is subscribed.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null) {
                handler(this, new PropertyChangedEventArgs(propertyName)); 
            }
        }

        /// <summary>
        /// Because of the Conditional attribute, calls to this method are compiled only into DEBUG
        /// builds. It looks the name up among this instance's properties through TypeDescriptor.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        [System.Diagnostics.DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;
            }
        }

        /// <summary>
        /// A window reference kept only for the session; a formatter leaves it out of the
        /// serialized state.
        /// </summary>
        [NonSerialized()]
        public Window katV;

        /// <summary>
        /// A handler kept only for the session and not serialized; InitNonSerializedData does not
        /// set it.
        /// </summary>
        [NonSerialized()]
        public RoutedEventHandler KorrekturinformationAnzeigenHandler;

        /// <summary>
        /// Created in the constructor and written first by Serialize. Deserialize reads into this
        /// existing instance instead of replacing it.
        /// </summary>
        private IMengeneinheiten mengeneinheiten;
        public IMengeneinheiten Mengeneinheiten
        {
            get { return this.mengeneinheiten; }
        }

        private string sprachcode; //3-stelliger, kleingeschriebener ISO 639-3-Sprachcode
        /// <summary>
        /// Serialize writes this value with WriteStringNullable, so null survives the round trip.
        /// Dispose sets it to null.
        /// </summary>
        public string Sprachcode
        {
            set { this.sprachcode = value; }
            get { return this.sprachcode; }
        }

        /// <summary>
        /// Exposed read-only. Deserialize replaces the instance with the one returned by
        /// Jahreszahl.Deserialize.
        /// </summary>
        private Jahreszahl versionsjahr;
        public Jahreszahl Versionsjahr
        {
            get { return this.versionsjahr; }
        }

        /// <summary>
        /// Builds a KatalogPosition from the last entry of the chapter index, or returns null when
        /// the index is empty. Each call constructs a new KatalogPosition.
        /// </summary>
        public KatalogPosition KapitelAusgabe
        {
            get 
            {
                // The guard keeps GetPosition(Count - 1) from being called with index -1 on an
                // empty index.
                if (this.Kapitelverzeichnis.Count > 0)
                {
                    return new KatalogPosition(this.Kapitelverzeichnis.GetPosition(this.Kapitelverzeichnis.Count - 1));
                }
                return null;
            }
        }

        /// <summary>
        /// Combines the chapter output entry with the first six characters of the first position.
        /// For example, a first position "123456010200" gives the number "123456". Returns null
        /// when there are no positions or the chapter index is empty.
        /// </summary>
        public KatalogPosition KapitelVersion
        {
            get
            {
                // Both lists must hold at least one entry: the chapter index supplies the output
                // entry and the main list supplies the six-character prefix.
                if (this.Positionen.Count > 0 && this.Kapitelverzeichnis.Count > 0)
                {
                    KatalogPosition kapitelVersion = this.KapitelAusgabe;
                    KatalogPosition firstPosition = this.PositionenListe[0];
                    // Substring(0, 6) throws ArgumentOutOfRangeException when the first position
                    // number has fewer than six characters.
                    kapitelVersion.Posnum = new Positionsnummer(firstPosition.Posnum.Posnum.Substring(0, 6));
                    return kapitelVersion;
                }
                return null;
            }
        }

        /// <summary>
        /// An integer written right after the version year in Serialize and read back in the same
        /// place by Deserialize.
        /// </summary>
        private int stand;
        public int Stand
        {
            set { this.stand = value; }
            get { return this.stand; }
        }

        /// <summary>
        /// The search titles. UpdateNotificationPosition and RemoveNotificationPosition keep them
        /// in step with the main position list.
        /// </summary>
        private ISuchtitel suchtitel;
        public ISuchtitel Suchtitel 
        {
            get { return suchtitel; }
        }
        /// <summary>
        /// Exposes the list of the search title object for binding. It throws if called after
        /// Dispose has set suchtitel to null.
        /// </summary>
        public IList<IPositionstext> SuchtitelListe
        {
            get { return this.Suchtitel.Liste; }
        }

        /// <summary>
        /// The chapter index. Its last entry is what KapitelAusgabe and KapitelVersion return.
        /// </summary>
        private IPositionen<KatalogPosition> kapitelverzeichnis;
        public IPositionen<KatalogPosition> Kapitelverzeichnis 
        {
            get { return kapitelverzeichnis; }
        }
        public IList<KatalogPosition> KapitelverzeichnisListe
        {
            get { return this.Kapitelverzeichnis.Liste; }
        }

        /// <summary>
        /// The main part of the catalog. It is the only list whose update and remove notifications
        /// the constructor wires to the search titles.
        /// </summary>
        private IPositionen<KatalogPosition> positionen;
        public IPositionen<KatalogPosition> Positionen 
        {
            get { return positionen; }
        }
        /// <summary>
        /// Most lookups in this class take element 0 of this list as the chapter prefix source, so
        /// many paths need it non-empty.
        /// </summary>
        public IList<KatalogPosition> PositionenListe
        {
            get { return this.Positionen.Liste; }
        }

        #region Neue Positionen
        /// <summary>
        /// Handler for the UpdateNotification event of the main list. It adds the position's search
        /// title and always returns true.
        /// </summary>
        private bool UpdateNotificationPosition(IPosition pos, string property)
        {
            this.Suchtitel.AddSuchtitel(pos);
            return true;
        }

        /// <summary>
        /// Removes the search title of the removed position, if it is found. Always returns true.
        /// </summary>
        private bool RemoveNotificationPosition(IPositionsnummer num)
        {
            // Looks the position up by number. When no position with that number is found, the
            // sorted search title list is left unchanged.
            IPosition pos = this.Positionen.GetPosition(num);
            if (pos != null)
            {
                this.Suchtitel.SortedListe.Remove(pos.Suchtiteltext);
            }
            return true;
        }
        #endregion

        /// <summary>
        /// A flow document for the application part. Serialize and Deserialize neither write nor
        /// read it.
        /// </summary>
        private AnwendungFlowDocument anwendungdokument;
        public AnwendungFlowDocument AnwendungDokument
        {
            get { return anwendungdokument;}
            set { anwendungdokument = value; }
        }

        /// <summary>
        /// The third position list. The constructor wires no notifications to it, so its entries
        /// never reach the search titles.
        /// </summary>
        private IPositionen<KatalogPosition> anwendung;
        public IPositionen<KatalogPosition> Anwendung 
        {
            get { return anwendung; }
        }

        public IList<KatalogPosition> AnwendungListe
        {
            get { return this.Anwendung.Liste; }
        }

        /// <summary>
        /// A session-only flag; a formatter does not serialize it.
        /// </summary>
        [NonSerialized()]
        public bool d_bUsageReadonly;

        //==================================================================================
        [NonSerialized()]
        public string d_sLui;

        /// <summary>
        /// The lui, this signature, the license and the customer are set by LoadKontextDaten and
        /// read by the later load methods for service access. They are non-serialized, and
        /// InitNonSerializedData does not reset them, so after formatter deserialization they stay
        /// null until LoadKontextDaten runs again.
        /// </summary>
        [NonSerialized()]
        public string d_sSignature;

        [NonSerialized()]
        public string d_sLicense;

        [NonSerialized()]
        public string d_sCustomer;

        /// <summary>
        /// Set by LoadKontextDaten to a general or a chapter-specific browser link.
        /// InitNonSerializedData resets it to empty.
        /// </summary>
        [NonSerialized()]
        private string prdlinknpk;
        /// <summary>
        /// Unlike prdlinknpk, this field has no NonSerialized attribute, so a formatter includes
        /// it. InitNonSerializedData still resets it to empty.
        /// </summary>
        private string prdlinknpktooltip;

        /// <summary>
        /// The setter raises PropertyChanged under the same name, so bound controls refresh when
        /// LoadKontextDaten picks a link.
        /// </summary>
        public string PRDLinkNPK 
        {
            get { return this.prdlinknpk; }
            set { 
                this.prdlinknpk = value;
                this.OnPropertyChanged("PRDLinkNPK");
            }
        }
        public string PRDLinkNPKToolTip 
        {
            get { return this.prdlinknpktooltip; } 
            set
            {
                this.prdlinknpktooltip = value;
                this.OnPropertyChanged("PRDLinkNPKToolTip");
            }
        }

        /// <summary>
        /// Always returns Visible. Since the value never changes, no change notification is raised
        /// for it.
        /// </summary>
        public System.Windows.Visibility VisiblePRDLinkNPK
        {
            get 
            {
                return System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// The result of the PRD query for the whole chapter in LoadKontextDaten. A null value
        /// there selects the general link.
        /// </summary>
        [System.NonSerialized()]
        public npkPosition[] prd_Positionen;

        /// <summary>
        /// The products for one position, stored by LoadKontextDatenSekundaer. It may be null when
        /// the query fails.
        /// </summary>
        [System.NonSerialized()]
        public prd[] prd_Produkte;

        /// <summary>
        /// The last detail result of LoadKontextDatenSekundaer. When it is null, the PRDDetail is
        /// not copied from it.
        /// </summary>
        [System.NonSerialized()]
        public prdDetail prd_Detail;

        #region ECO

        /// <summary>
        /// Plain fields behind the eco properties. InitNonSerializedData writes the flag directly,
        /// which raises no notification, but it assigns the record through the property.
        /// </summary>
        [NonSerialized()]
        private bool hasecodeviskapitel;
        [NonSerialized()]
        private EcoDevis ecodevisKapitel;

        /// <summary>
        /// The setter raises the notification for VisibleEcoDevisKapitel, so bindings on the
        /// visibility refresh. A binding on this property itself gets no notification.
        /// </summary>
        public bool HasEcoDevisKapitel
        {
            get { return this.hasecodeviskapitel; }
            set 
            {
                hasecodeviskapitel = value;
                this.OnPropertyChanged("VisibleEcoDevisKapitel");
            }
        }
        /// <summary>
        /// Maps the flag to Visible or Collapsed. Collapsed also takes up no layout space.
        /// </summary>
        public System.Windows.Visibility VisibleEcoDevisKapitel
        {
            get 
            {
                if (this.hasecodeviskapitel)
                {
                    return System.Windows.Visibility.Visible;
                }
                return System.Windows.Visibility.Collapsed;
            }
        }
        /// <summary>
        /// The chapter-level eco record. InitNonSerializedData creates it, so it is never null
        /// after construction. LoadKontextDaten fills it from the service row that has no main
        /// position.
        /// </summary>
        public EcoDevis EcoDevisKapitel
        {
            get { return ecodevisKapitel; }
            set 
            {
                ecodevisKapitel = value;
                this.OnPropertyChanged("EcoDevisKapitel");
            }
        }

        /// <summary>
        /// The raw service results of the last eco calls. InitNonSerializedData sets each to an
        /// empty instance. The load methods overwrite them, and a failed call may leave null.
        /// </summary>
        [System.NonSerialized()]
        public NPKPositionsEcoDataJSON ecodatenKapitelUndPositionen;
        [System.NonSerialized()]
        public NPKEcoDataRatingJSON ecodatenratingPosition;
        [System.NonSerialized()]
        public NPKEcoDataComparisonsJSON ecodatencomparisonsPosition;
        [System.NonSerialized()]
        public NPKPositionLinksJSON ecodatenlinksPosition;
        [System.NonSerialized()]
        public NPKPositionFilesJSON ecodatenfilesPosition;

        #endregion

        #region Revision

        /// <summary>
        /// Plain fields behind the correction properties. They follow the same rules as the eco
        /// fields above.
        /// </summary>
        [NonSerialized()]
        private bool haskorrekturdatenkapitel;
        [NonSerialized()]
        private Korrekturinformation korrekturinformationKapitel;

        /// <summary>
        /// The setter raises the notification for VisibleKorrekturdatenKapitel, not for this
        /// property.
        /// </summary>
        public bool HasKorrekturdatenKapitel
        {
            get { return this.haskorrekturdatenkapitel; }
            set
            {
                haskorrekturdatenkapitel = value;
                this.OnPropertyChanged("VisibleKorrekturdatenKapitel");
            }
        }
        /// <summary>
        /// Visible only while the flag is set, and Collapsed otherwise.
        /// </summary>
        public System.Windows.Visibility VisibleKorrekturdatenKapitel
        {
            get
            {
                if (this.haskorrekturdatenkapitel)
                {
                    return System.Windows.Visibility.Visible;
                }
                return System.Windows.Visibility.Collapsed;
            }
        }
        /// <summary>
        /// The chapter-level correction record. InitNonSerializedData creates it with mark "!",
        /// which the default description in LoadKontextDaten embeds.
        /// </summary>
        public Korrekturinformation KorrekturinformationKapitel
        {
            get { return korrekturinformationKapitel; }
            set
            {
                korrekturinformationKapitel = value;
                this.OnPropertyChanged("KorrekturinformationKapitel");
            }
        }

        /// <summary>
        /// The raw service results of the correction calls. They follow the same reset and
        /// overwrite rules as the eco results.
        /// </summary>
        [System.NonSerialized()]
        public NPKPositionsDataJSON korrekturdatenKapitelUndPositionen;
        [System.NonSerialized()]
        public NPKRevisionDetailsJSON korrekturdatendetailsPosition;
        [System.NonSerialized()]
        public NPKPositionLinksJSON korrekturdatenlinksPosition;
        [System.NonSerialized()]
        public NPKPositionFilesJSON korrekturdatenfilesPosition;

        #endregion

        /// <summary>
        /// Downloads one PDF for this chapter. It returns null when login fails; sError then holds
        /// the login message. sFilename is set before the login, so the caller receives the name
        /// even on failure.
        /// </summary>
        public byte[] LoadKontextDokument(string dokumenttyp, out string sFilename, out string sError)
        {
            byte[] data = null;

            // The accessor is built from the stored lui and signature. It supplies the chapter
            // string and the version used to name and select the file.
            WebServAccessorKontextDaten katalog = new WebServAccessorKontextDaten(this.d_sLui, d_sSignature, this);
            int chapterNumInt = katalog.iChapter;
            string chapterNumString = katalog.sChapter;
            string strLanguage = katalog.strLanguage;
            int version = katalog.iVersion;
            int iStand = katalog.iStand;

            sFilename = "";
            // For chapter string "123", the name is "NPK-123V.pdf" for "Anwendung",
            // "Impressum123D.pdf" for "Impressum", and "Vorwort_123D.pdf" for a type "Vorwort".
            switch (dokumenttyp)
            {
                case "Anwendung":
                    sFilename = "NPK-" + chapterNumString + "V.pdf";
                    break;
                case "Impressum":
                    sFilename = dokumenttyp + chapterNumString + "D.pdf";
                    break;
                default:
                    sFilename = dokumenttyp + "_" + chapterNumString + "D.pdf";
                    break;
            }

            // Uses the credentials saved by LoadKontextDaten, which are null on a fresh or
            // deserialized instance until that method has run.
            bool bLoginSuccess = katalog.LoginWithLui(this.d_sLui, this.d_sSignature, out sError);
            if (bLoginSuccess)
            {
                // The language argument is fixed to Deutsch; the language read from the accessor
                // above is not passed.
                data = katalog.DownloadSingleFile(DrareBex.PRIDALOR.CRBProdServer.TLanguage.Deutsch, sFilename, version, out sError);
                // A download error is kept; the logout error is reported only when the download
                // succeeded.
                string sLogoutError;
                // Logout runs after every successful login, whether or not the download failed.
                katalog.Logout(out sLogoutError);
                if (sError == "")
                    sError = sLogoutError;
            }
            return data;
        }

        /// <summary>
        /// Runs the chapter-wide load in three steps. First it stores the credentials and fetches
        /// PRD-related positions. Then it picks the PRD browser link. Only when the accessor
        /// provides a non-empty session ID does it fetch the eco data and the correction data. Each
        /// matching catalog position receives a context entry in its Kontextdaten and is passed to
        /// UpdatePosition. Positions that the service names but the catalog lacks are skipped.
        /// </summary>
        public void LoadKontextDaten(
            string lui, 
            string signature, 
            string license, 
            string customer)
        {
            // These assignments must come first, because every later load method reads the
            // credentials from these fields.
            this.d_sLui = lui;
            this.d_sSignature = signature;
            this.d_sLicense = license;
            this.d_sCustomer = customer;
            // The session ID, chapter, language, version and stand all come from this accessor. An
            // empty session skips the whole eco and correction part.
            WebServAccessorKontextDaten katalog = new WebServAccessorKontextDaten(lui, signature, this);
            string sSessionID = katalog.strSessionID;
            int chapterNumInt = katalog.iChapter;
            string chapterNumString = katalog.sChapter;
            string strLanguage = katalog.strLanguage;
            int version = katalog.iVersion;
            int iStand = katalog.iStand;

            // Download der Informationen über die zugehörigen Produkteinträge im PRD-Programm
            string errstr1;
            // The PRD query is keyed by license, customer, chapter string and version, not by the
            // session ID, so it runs even without a session.
            this.prd_Positionen = katalog.prd_getPRDRelatedNPKPositionsForChapter(license, customer, chapterNumString, version, out errstr1);
            if (this.prd_Positionen != null)
            {
                for (int pos = 0; pos < this.prd_Positionen.Length; pos++) 
                {
                    npkPosition prdpos = this.prd_Positionen[pos];
                    // The prefix is rebuilt on every pass because the number is extended below.
                    // This needs at least one main position with six characters or more. For a
                    // first position "123456010200", mainPos "241" and an empty subPos, the result
                    // is "123456241000".
                    Positionsnummer positionsnummer = new Positionsnummer(this.PositionenListe[0].Posnum.Posnum.Substring(0, 6));
                    string npkHPos = "000";
                    if (!string.IsNullOrEmpty(prdpos.mainPos))
                    {
                        // The service sends the parts as text, so they are padded with zeros
                        // like the numbers of the revision branch below: "7" gives "007".
                        npkHPos = prdpos.mainPos.PadLeft(3, '0');
                    }
                    string npkUPos = "000";
                    if (!string.IsNullOrEmpty(prdpos.subPos))
                    {
                        npkUPos = prdpos.subPos.PadLeft(3, '0');
                    }
                    positionsnummer.Posnum += npkHPos + npkUPos;

                    // The variable text is the key under which the entry is stored. For example,
                    // "3" becomes "03" and a missing value becomes "00". The eco and correction
                    // branches use "" for a missing variable instead.
                    string npkVar = "00";
                    if (!string.IsNullOrEmpty(prdpos.variable))
                    {
                        npkVar = prdpos.variable.PadLeft(2, '0');
                    }

                    // Only positions already in the catalog receive the entry; service rows
                    // without a match are dropped.
                    KatalogPosition kpos = this.Positionen.GetPosition(positionsnummer);
                    if (kpos != null)
                    {
                        PRDEintrag contextdaten = new PRDEintrag();
                        int iWert;
                        // The numeric fields are parsed from the raw texts, not the padded ones.
                        // Text that does not parse leaves that field unchanged.
                        if (Int32.TryParse(prdpos.mainPos, out iWert))
                        {
                            contextdaten.npkHPosition = iWert;
                        }
                        if (Int32.TryParse(prdpos.subPos, out iWert))
                        {
                            contextdaten.npkUPosition = iWert;
                        }
                        if (Int32.TryParse(prdpos.variable, out iWert))
                        {
                            contextdaten.npkVariable = iWert;
                        }
                        // Entries from this branch get mark "P"; the eco and correction branches
                        // take their marks from the service.
                        contextdaten.Mark = "P";
                        contextdaten.PrdQuantity = prdpos.prdQuantity;  
                        contextdaten.VarText1 = prdpos.varText1;
                        contextdaten.VarText2 = prdpos.varText2;
                        contextdaten.VarText3 = prdpos.varText3;
                        // One Kontextdaten object per position holds PRD, eco and correction
                        // entries together. It is created on first use by whichever branch comes
                        // first.
                        if (kpos.Kontextdaten == null)
                        {
                            kpos.Kontextdaten = new KontextdatenZuPosition();
                        }
                        kpos.Kontextdaten.setPRDEintragZuVariable(npkVar, contextdaten);

                        this.Positionen.UpdatePosition(kpos, null);
                    }
                }
            }

            // A null array, for example from a failed query, selects the general overview link.
            // Otherwise the link searches for this chapter string with language "de". Both cases
            // also set the tooltip, and both setters raise change notifications.
            if (this.prd_Positionen == null)
            {   // Allgemeiner Browserlink zur PRD
                this.PRDLinkNPK = "http://prd.products.example/overview";
                this.PRDLinkNPKToolTip = "Klicken Sie hier um die PRD Produkteinträge Plattform im Browser zu öffnen";
            }
            else
            {   // Gezielter Download mit Chapter als Suchbegriff:
                this.PRDLinkNPK = String.Format("https://prd.products.example/overview?searchterm={0}&listview=Product&searchtarget=NPK&language={1}", chapterNumString, "de");
                this.PRDLinkNPKToolTip = "Klicken Sie hier um die PRD Produkteinträge zu diesem Kapitel im Browser zu öffnen";
            }

            // Eco and correction data need the session. Without it the flags keep their previous
            // values, which InitNonSerializedData sets to false.
            if (sSessionID != null && sSessionID != "")
            {
                // Download der
                // ECO-Kontextdaten für das Kapitel
                // und die zugehörigen Positionen:
                this.ecodatenKapitelUndPositionen = katalog.HttpGet_eco_contextDataPositionsForChapter(sSessionID, chapterNumInt, strLanguage, version, iStand);
                // A null result collapses the chapter marking. A non-null result makes it visible
                // even when no row matches a catalog position.
                if (this.ecodatenKapitelUndPositionen != null)
                {
                    this.HasEcoDevisKapitel = true;

                    // This default stays only if no summary row supplies a non-empty description.
                    // EcoDevisKapitel is non-null here because InitNonSerializedData creates it.
                    this.EcoDevisKapitel.ShortDescription = "Eco-Devis Kennzeichnungen sind mit 'e' oder 'E' markiert";
                    // positions is indexed without a null check, so a non-null result must carry
                    // an array.
                    for (int pos = 0; pos < this.ecodatenKapitelUndPositionen.positions.Length; pos++)
                    {
                        int? npkHPos = this.ecodatenKapitelUndPositionen.positions[pos].npkHPosition;
                        int? npkUPos = this.ecodatenKapitelUndPositionen.positions[pos].npkUPosition;
                        int? npkVar = this.ecodatenKapitelUndPositionen.positions[pos].npkVariable;

                        // A row without a main position describes the whole chapter. Its values
                        // overwrite the chapter record, so with several such rows the last one
                        // wins, except for an empty description.
                        if (!npkHPos.HasValue)
                        {   // Dies ist die Zeile für die Kapitelzusammenfassung
                            this.EcoDevisKapitel.npkHPosition = npkHPos;
                            this.EcoDevisKapitel.npkUPosition = npkUPos;
                            this.EcoDevisKapitel.npkVariable = npkVar;

                            string kapitelBeschreibung = this.ecodatenKapitelUndPositionen.positions[pos].shortDescription;
                            if (!string.IsNullOrEmpty(kapitelBeschreibung))
                            {
                                this.EcoDevisKapitel.ShortDescription = kapitelBeschreibung;
                            }

                            this.EcoDevisKapitel.Type = this.ecodatenKapitelUndPositionen.positions[pos].type;
                            this.EcoDevisKapitel.Mark = this.ecodatenKapitelUndPositionen.positions[pos].mark;
                            this.EcoDevisKapitel.EcoText = this.ecodatenKapitelUndPositionen.positions[pos].ecoText;
                            this.EcoDevisKapitel.Note = this.ecodatenKapitelUndPositionen.positions[pos].note;
                        }
                        else
                        {
                            // This branch builds the number through the constructor that takes the
                            // catalog and the two nullable parts. The PRD and correction branches
                            // instead append padded text to the first position's prefix.
                            Positionsnummer positionsnummer = new Positionsnummer(this, npkHPos, npkUPos);
                            // The variable key is "" when absent, and two digits otherwise: 5
                            // becomes "05".
                            string npkVarTxt = "";
                            if (npkVar.HasValue)
                            {
                                npkVarTxt = string.Format("{0:D2}", npkVar);
                            }
                            KatalogPosition kpos = this.Positionen.GetPosition(positionsnummer);
                            if (kpos != null)
                            {
                                EcoDevis contextdaten = new EcoDevis();
                                contextdaten.npkHPosition = npkHPos;
                                contextdaten.npkUPosition = npkUPos;
                                contextdaten.npkVariable = npkVar;
                                contextdaten.ShortDescription = this.ecodatenKapitelUndPositionen.positions[pos].shortDescription;
                                contextdaten.Type = this.ecodatenKapitelUndPositionen.positions[pos].type;
                                contextdaten.Mark = this.ecodatenKapitelUndPositionen.positions[pos].mark;
                                contextdaten.EcoText = this.ecodatenKapitelUndPositionen.positions[pos].ecoText;
                                contextdaten.Note = this.ecodatenKapitelUndPositionen.positions[pos].note;

                                if (kpos.Kontextdaten == null)
                                {
                                    kpos.Kontextdaten = new KontextdatenZuPosition();
                                }
                                // The mark is passed separately from the record, together with the
                                // variable key, when the eco entry is stored.
                                kpos.Kontextdaten.setEcoDevisZuVariable(npkVarTxt, contextdaten.Mark, contextdaten);

                                this.Positionen.UpdatePosition(kpos, null);
                            }
                        }
                    }
                }
                else
                {
                    this.HasEcoDevisKapitel = false;
                }

                #region Revision

                // Download der
                // Revision-Korrekturdaten für das Kapitel
                // und die zugehörigen Positionen:
                this.korrekturdatenKapitelUndPositionen = katalog.HttpGet_revision_contextDataPositionsForChapter(sSessionID, chapterNumInt, strLanguage, version, iStand);
                // The same pattern as the eco block: null hides the correction marking, and a
                // non-null result shows it and fills the positions.
                if (this.korrekturdatenKapitelUndPositionen != null)
                {
                    this.HasKorrekturdatenKapitel = true;

                    // The text embeds the mark the chapter record holds at this moment. After
                    // InitNonSerializedData that is "!", giving "[! KORREKTURINFORMATION]". A mark
                    // set later by the summary row does not change this text.
                    this.KorrekturinformationKapitel.ShortDescription = "Korrekturen sind im Text mit einer Schaltfläche\n[" + this.KorrekturinformationKapitel.Mark + " KORREKTURINFORMATION]\nmarkiert";
                    for (int pos = 0; pos < this.korrekturdatenKapitelUndPositionen.positions.Length; pos++)
                    {
                        int? npkHPos = this.korrekturdatenKapitelUndPositionen.positions[pos].npkHPosition;
                        int? npkUPos = this.korrekturdatenKapitelUndPositionen.positions[pos].npkUPosition;
                        int? npkVar = this.korrekturdatenKapitelUndPositionen.positions[pos].npkVariable;

                        // The chapter summary row sets the number parts, the mark and the type,
                        // and the description only when it is non-empty. Its other texts are not
                        // copied here.
                        if (!npkHPos.HasValue)
                        {   // Dies ist die Zeile für die Kapitelzusammenfassung
                            this.KorrekturinformationKapitel.npkHPosition = npkHPos;
                            this.KorrekturinformationKapitel.npkUPosition = npkUPos;
                            this.KorrekturinformationKapitel.npkVariable = npkVar;

                            string kapitelBeschreibung = this.korrekturdatenKapitelUndPositionen.positions[pos].shortDescription;
                            if (!string.IsNullOrEmpty(kapitelBeschreibung))
                            {
                                this.KorrekturinformationKapitel.ShortDescription = kapitelBeschreibung;
                            }

                            this.KorrekturinformationKapitel.Mark = this.korrekturdatenKapitelUndPositionen.positions[pos].mark;
                            this.KorrekturinformationKapitel.Type = this.korrekturdatenKapitelUndPositionen.positions[pos].type;
                        }
                        else
                        {
                            // The key is the first position's six-character prefix plus two
                            // three-digit parts. A main position 7 with no sub-position gives
                            // "123456007000" for prefix "123456".
                            Positionsnummer positionsnummer = new Positionsnummer(this.PositionenListe[0].Posnum.Posnum.Substring(0, 6));
                            string npkHPosTxt = "000";
                            if (npkHPos.HasValue)
                            {
                                npkHPosTxt = String.Format("{0:D3}", npkHPos);
                            }
                            string npkUPosTxt = "000";
                            if (npkUPos.HasValue)
                            {
                                npkUPosTxt = String.Format("{0:D3}", npkUPos);
                            }
                            positionsnummer.Posnum += npkHPosTxt + npkUPosTxt;

                            string npkVarTxt = "";
                            if (npkVar.HasValue)
                            {
                                npkVarTxt = string.Format("{0:D2}", npkVar);
                            }
                            // Rows whose number has no catalog position are ignored, as in the
                            // other branches.
                            KatalogPosition kpos = this.Positionen.GetPosition(positionsnummer);
                            if (kpos != null)
                            {
                                Korrekturinformation contextdaten = new Korrekturinformation();
                                contextdaten.npkHPosition = npkHPos;
                                contextdaten.npkUPosition = npkUPos;
                                contextdaten.npkVariable = npkVar;
                                contextdaten.Mark = this.korrekturdatenKapitelUndPositionen.positions[pos].mark;
                                contextdaten.ShortDescription = this.korrekturdatenKapitelUndPositionen.positions[pos].shortDescription;
                                contextdaten.Type = this.korrekturdatenKapitelUndPositionen.positions[pos].type;

                                if (kpos.Kontextdaten == null)
                                {
                                    kpos.Kontextdaten = new KontextdatenZuPosition();
                                }
                                // The record is stored under the variable key, which is "" when
                                // the row has no variable.
                                kpos.Kontextdaten.setKorrekturinformationZuVariable(npkVarTxt, contextdaten);

                                this.Positionen.UpdatePosition(kpos, null);
                            }
                        }
                    }
                }
                else
                {
                    this.HasKorrekturdatenKapitel = false;
                }

                #endregion Revision
            }
        }

        /// <summary>
        /// Loads the details of one context item on demand and chooses the work by its runtime
        /// type. PRDEintrag gets its product list, PRDDetail its full detail and optionally
        /// pictures, EcoDevis its rating, comparisons, files and links, and Korrekturinformation
        /// its details, files and links. Results overwrite the item's collections only when the
        /// matching call returns data.
        /// </summary>
        public void LoadKontextDatenSekundaer(Kontextdatum kontextdatum, bool bIncludePictures)
        {
            string sSessionID = "";
            WebServAccessorKontextDaten katalog;
            // PRD calls are authorized by license and customer, so the accessor is built without
            // lui or signature, and the session ID stays empty.
            if (kontextdatum is PRDEintrag)
            {
                katalog = new WebServAccessorKontextDaten("", "", this);
            }
            else
            {
                katalog = new WebServAccessorKontextDaten(this.d_sLui, d_sSignature, this);
                sSessionID = katalog.strSessionID;
            }
            int chapterNumInt = katalog.iChapter;
            string chapterNumString = katalog.sChapter;
            string strLanguage = katalog.strLanguage;
            int version = katalog.iVersion;
            int iStand = katalog.iStand;

            // Download der
            // Kontextinformationen für das Kapitel
            // und die zugehörigen Positionen:
            if (kontextdatum is PRDEintrag && ((PRDEintrag)kontextdatum).Produkte.Count == 0)
            {
                string npkHPos = "000";
                string npkUPos = "000";
                if (kontextdatum.npkHPosition.HasValue)
                {
                    // The parts are padded to three digits, or "000" when absent. Main 24 with no
                    // sub-position gives "024000".
                    npkHPos = String.Format("{0:D3}", kontextdatum.npkHPosition);
                }
                if (kontextdatum.npkUPosition.HasValue)
                {
                    npkUPos = String.Format("{0:D3}", kontextdatum.npkUPosition);
                }
                string npk = npkHPos + npkUPos;

                string errstr1;
                this.prd_Produkte = katalog.prd_getPRDForNPKPos(
                    this.d_sLicense, 
                    this.d_sCustomer, 
                    npk, 
                    chapterNumString, 
                    version, 
                    out errstr1);
                download downloadData = null;

                // A failed query returns null and adds no products.
                foreach (prd prdprod in this.prd_Produkte ?? new prd[0])
                {
                    PRDProdukt produkt = new PRDProdukt();
                    // A product whose CopyFrom returns false is neither downloaded nor added.
                    bool bPassed = produkt.CopyFrom(prdprod);
                    if (bPassed)
                    {
                        downloadData = null;
                        // Each product needs two more requests, one for the product picture and
                        // one for the supplier picture. A picture stays unset when its download
                        // has no content.
                        downloadData = katalog.prd_getDownload(this.d_sLicense, this.d_sCustomer, produkt.ProductPictureId, out errstr1);
                        if (downloadData != null && downloadData.content != null)
                        {
                            produkt.ProductPicture = new Byte[downloadData.content.Length];
                            Array.Copy(downloadData.content, produkt.ProductPicture, downloadData.content.Length);
                        }

                        downloadData = null;
                        downloadData = katalog.prd_getDownload(this.d_sLicense, this.d_sCustomer, produkt.SupplierPictureId, out errstr1);
                        if (downloadData != null && downloadData.content != null)
                        {
                            produkt.SupplierPicture = new Byte[downloadData.content.Length];
                            Array.Copy(downloadData.content, produkt.SupplierPicture, downloadData.content.Length);
                        }
                        ((PRDEintrag)kontextdatum).Produkte.Add(produkt);
                    }
                }
            }
            // Runs for a PRDDetail whether or not the product branch above ran. The service call
            // uses the chapter string, version and language from the accessor.
            if (kontextdatum is PRDDetail)
            {
                PRDDetail prdprod = kontextdatum as PRDDetail;
                string errstr1;
                this.prd_Detail = katalog.prd_getPRDDetail(this.d_sLicense, this.d_sCustomer, prdprod.Id, chapterNumString, version, strLanguage, out errstr1);
                if (this.prd_Detail != null)
                    prdprod.CopyFrom(this.prd_Detail, true, true, true, true, true);

                #region =============================== FremdproduktePassendZu ===================================
                // This flag is set to true whether or not the detail request succeeded.
                prdprod.OderGleichwertigesProdukt = true;
                #endregion ============================= FremdproduktePassendZu ===================================

                // With pictures off, only the detail data is loaded and no download request is
                // made.
                if (bIncludePictures)
                {
                    download downloaddata = null;

                    downloaddata = null;
                    downloaddata = katalog.prd_getDownload(d_sLicense, d_sCustomer, prdprod.SupplierPictureId, out errstr1);
                    if (downloaddata != null && downloaddata.content != null)
                    {
                        prdprod.SupplierPicture = new Byte[downloaddata.content.Length];
                        Array.Copy(downloaddata.content, prdprod.SupplierPicture, downloaddata.content.Length);
                    }

                    // Each full picture needs its own download. The file name uses the MIME
                    // subtype: Id 42 with "image/png" gives "PRD_42.png", and a MIME type without
                    // a slash gives no extension.
                    foreach (PictureData picdata in prdprod.FullPictures)
                    {
                        downloaddata = null;
                        downloaddata = katalog.prd_getDownload(d_sLicense, d_sCustomer, picdata.Id, out errstr1);
                        if (downloaddata != null && downloaddata.content != null)
                        {
                            picdata.FillPictureBytes(downloaddata.content);
                            picdata.MimeType = downloaddata.mimetype;
                            string extension = "";
                            string[] mimetyp = picdata.MimeType.Split(new Char[] { '/' });
                            if (mimetyp.Length > 1)
                            {
                                extension = "." + mimetyp[1];
                            }
                            picdata.Filename = "PRD_" + picdata.Id.ToString() + extension;
                        }
                    }
                }
            }
            // Four separate requests follow. Each collection is cleared and refilled only when its
            // request returns data, so a failed request keeps what the item already held.
            if (kontextdatum is EcoDevis)
            {
                this.ecodatenratingPosition = 
                    katalog.HttpGet_eco_ecoDataRatingForPosition(
                        sSessionID, 
                        chapterNumInt, 
                        strLanguage, version, 
                        iStand, 
                        kontextdatum.npkHPosition, 
                        kontextdatum.npkUPosition, 
                        kontextdatum.npkVariable);
                // The rating needs a non-empty Funktionseinheit. It then becomes three rows, first
                // priority "E" from the E_SOLL values, second priority "e" from the ee_SOLL
                // values, and the position itself from the IST values. All three rows share the
                // same Material.
                if (this.ecodatenratingPosition != null && !string.IsNullOrEmpty(this.ecodatenratingPosition.Funktionseinheit))
                {
                    ((EcoDevis)kontextdatum).Rating.Clear();
                    ((EcoDevis)kontextdatum).Funktionseinheit = this.ecodatenratingPosition.Funktionseinheit;
                    ((EcoDevis)kontextdatum).Bemerkungen = this.ecodatenratingPosition.Bemerkungen;

                    // Missionsziele 1. Priorität -E-:
                    EcoDevisKriterien rating = new EcoDevisKriterien();
                    rating.Geltungsbereich = "Anforderung 1. Priorität";
                    rating.Kennzeichnung = "E";
                    rating.Material = this.ecodatenratingPosition.Material;
                    rating._Graue_Energie = this.ecodatenratingPosition.E_SOLL_Graue_Energie;
                    rating.Loesemittelemission = this.ecodatenratingPosition.E_SOLL_Loesemittelemission;
                    rating._Umwelt_und_gesundheitsrelevante_Bestandteile = this.ecodatenratingPosition.E_SOLL_Umwelt_und_gesundheitsrelevante_Bestandteile;
                    rating._Emissionen_aus_Schwermetallen = this.ecodatenratingPosition.E_SOLL_Emissionen_aus_Schwermetallen;
                    rating.Formaldehydemissionen = this.ecodatenratingPosition.E_SOLL_Formaldehydemissionen;
                    rating.Biozide = this.ecodatenratingPosition.E_SOLL_Biozide;
                    rating.Fungizide = this.ecodatenratingPosition.E_SOLL_Fungizide;
                    rating.Halogengehalt = this.ecodatenratingPosition.E_SOLL_Halogengehalt;
                    rating.Emissionsstandard = this.ecodatenratingPosition.E_SOLL_Emissionsstandard;
                    rating.Holzauswahl = this.ecodatenratingPosition.E_SOLL_Holzauswahl;
                    rating.Entsorgung = this.ecodatenratingPosition.E_SOLL_Entsorgung;
                    ((EcoDevis)kontextdatum).Rating.Add(rating);

                    // Missionsziele 2. Priorität -e-:
                    rating = new EcoDevisKriterien();
                    rating.Geltungsbereich = "Anforderung 2. Priorität";
                    rating.Kennzeichnung = "e";
                    rating.Material = this.ecodatenratingPosition.Material;
                    rating._Graue_Energie = this.ecodatenratingPosition.ee_SOLL_Graue_Energie;
                    rating.Loesemittelemission = this.ecodatenratingPosition.ee_SOLL_Loesemittelemission;
                    rating._Umwelt_und_gesundheitsrelevante_Bestandteile = this.ecodatenratingPosition.ee_SOLL_Umwelt_und_gesundheitsrelevante_Bestandteile;
                    rating._Emissionen_aus_Schwermetallen = this.ecodatenratingPosition.ee_SOLL_Emissionen_aus_Schwermetallen;
                    rating.Formaldehydemissionen = this.ecodatenratingPosition.ee_SOLL_Formaldehydemissionen;
                    rating.Biozide = this.ecodatenratingPosition.ee_SOLL_Biozide;
                    rating.Fungizide = this.ecodatenratingPosition.ee_SOLL_Fungizide;
                    rating.Halogengehalt = this.ecodatenratingPosition.ee_SOLL_Halogengehalt;
                    rating.Emissionsstandard = this.ecodatenratingPosition.ee_SOLL_Emissionsstandard;
                    rating.Holzauswahl = this.ecodatenratingPosition.ee_SOLL_Holzauswahl;
                    rating.Entsorgung = this.ecodatenratingPosition.ee_SOLL_Entsorgung;
                    ((EcoDevis)kontextdatum).Rating.Add(rating);

                    // Missionsziele für die Position -P-:
                    rating = new EcoDevisKriterien();
                    // Main 7 and sub 12 give "Position 007.012".
                    rating.Geltungsbereich = string.Format("Position {0:D3}.{1:D3}", kontextdatum.npkHPosition, kontextdatum.npkUPosition);
                    Positionsnummer posnum = new Positionsnummer(this, kontextdatum.npkHPosition, kontextdatum.npkUPosition);
                    // Numbers at chapter level or above take the chapter mark. Deeper numbers take
                    // the marks stored on the matching position and stay unset when no position
                    // matches or it has no context data.
                    if (posnum.Level() <= ePosLevel.Kapitel)
                    {
                        rating.Kennzeichnung = this.EcoDevisKapitel.Mark;
                    }
                    else
                    {
                        KatalogPosition katpos = this.Positionen.GetPosition(posnum);
                        if (katpos != null && katpos.Kontextdaten != null)
                        {
                            rating.Kennzeichnung = katpos.Kontextdaten.getEcoDevisKennzeichnungenZuPosition();
                        }
                    }
                    rating.Material = this.ecodatenratingPosition.Material;
                    rating._Graue_Energie = this.ecodatenratingPosition.IST_Graue_Energie;
                    rating.Loesemittelemission = this.ecodatenratingPosition.IST_Loesemittelemission;
                    rating._Umwelt_und_gesundheitsrelevante_Bestandteile = this.ecodatenratingPosition.IST_Umwelt_und_gesundheitsrelevante_Bestandteile;
                    rating._Emissionen_aus_Schwermetallen = this.ecodatenratingPosition.IST_Emissionen_aus_Schwermetallen;
                    rating.Formaldehydemissionen = this.ecodatenratingPosition.IST_Formaldehydemissionen;
                    rating.Biozide = this.ecodatenratingPosition.IST_Biozide;
                    rating.Fungizide = this.ecodatenratingPosition.IST_Fungizide;
                    rating.Halogengehalt = this.ecodatenratingPosition.IST_Halogengehalt;
                    rating.Emissionsstandard = this.ecodatenratingPosition.IST_Emissionsstandard;
                    rating.Holzauswahl = this.ecodatenratingPosition.IST_Holzauswahl;
                    rating.Entsorgung = this.ecodatenratingPosition.IST_Entsorgung;
                    ((EcoDevis)kontextdatum).Rating.Add(rating);
                }

                this.ecodatencomparisonsPosition =
                    katalog.HttpGet_eco_ecoDataComparisonForPosition(
                        sSessionID,
                        chapterNumInt,
                        strLanguage, version,
                        iStand,
                        kontextdatum.npkHPosition,
                        kontextdatum.npkUPosition,
                        kontextdatum.npkVariable);
                // The comparisons array is iterated without a null check. Each comparison row gets
                // its marking by the same chapter-level rule as the position row above.
                if (this.ecodatencomparisonsPosition != null)
                {
                    ((EcoDevis)kontextdatum).Comparisons.Clear();
                    foreach (NPKEcoDataComparisonJSON compar in this.ecodatencomparisonsPosition.comparisons)
                    {
                        EcoDevisKriterien comparison = new EcoDevisKriterien();
                        comparison.Geltungsbereich = string.Format("Position {0:D3}.{1:D3}", compar.npkHPosition, compar.npkUPosition);
                        Positionsnummer posnum = new Positionsnummer(this, compar.npkHPosition, compar.npkUPosition);
                        if (posnum.Level() <= ePosLevel.Kapitel)
                        {
                            comparison.Kennzeichnung = this.EcoDevisKapitel.Mark;
                        }
                        else
                        {
                            KatalogPosition katpos = this.Positionen.GetPosition(posnum);
                            if (katpos != null && katpos.Kontextdaten != null)
                            {
                                comparison.Kennzeichnung = katpos.Kontextdaten.getEcoDevisKennzeichnungenZuPosition();
                            }
                        }
                        comparison.Material = compar.Material;
                        comparison._Graue_Energie = compar.IST_Graue_Energie;
                        comparison.Loesemittelemission = compar.IST_Loesemittelemission;
                        comparison._Umwelt_und_gesundheitsrelevante_Bestandteile = compar.IST_Umwelt_und_gesundheitsrelevante_Bestandteile;
                        comparison._Emissionen_aus_Schwermetallen = compar.IST_Emissionen_aus_Schwermetallen;
                        comparison.Formaldehydemissionen = compar.IST_Formaldehydemissionen;
                        comparison.Biozide = compar.IST_Biozide;
                        comparison.Fungizide = compar.IST_Fungizide;
                        comparison.Halogengehalt = compar.IST_Halogengehalt;
                        comparison.Emissionsstandard = compar.IST_Emissionsstandard;
                        comparison.Holzauswahl = compar.IST_Holzauswahl;
                        comparison.Entsorgung = compar.IST_Entsorgung;
                        ((EcoDevis)kontextdatum).Comparisons.Add(comparison);
                    }
                }

                this.ecodatenfilesPosition =
                    katalog.HttpGet_eco_contextFileMetadataForPosition(
                        sSessionID,
                        chapterNumInt,
                        strLanguage, version,
                        iStand,
                        kontextdatum.npkHPosition,
                        kontextdatum.npkUPosition,
                        kontextdatum.npkVariable);
                if (this.ecodatenfilesPosition != null)
                {
                    // Only metadata is stored here: MIME type, name and UUID. The file content is
                    // fetched later through LoadKontextDatenTertiaer.
                    kontextdatum.InformationsDateien.Clear();
                    //DateiName und FileUUID für ECO gefüllt:
                    foreach (NPKPositionFileJSON ecodatafile in this.ecodatenfilesPosition.fileMetadata)
                    {
                        KontextdatenInformationsdatei datei = new KontextdatenInformationsdatei();
                        datei.MimeType = ecodatafile.mimeType;
                        datei.FileName = ecodatafile.fileName;
                        datei.FileUUID = ecodatafile.fileUUID; 
                        kontextdatum.InformationsDateien.Add(datei);
                    }
                }

                this.ecodatenlinksPosition =
                    katalog.HttpGet_eco_contextDataLinksForPosition(
                        sSessionID,
                        chapterNumInt,
                        strLanguage, version,
                        iStand,
                        kontextdatum.npkHPosition,
                        kontextdatum.npkUPosition,
                        kontextdatum.npkVariable);
                if (this.ecodatenlinksPosition != null)
                {
                    // The links replace the previous ones only when the request returns a result
                    // object.
                    kontextdatum.WebLinks.Clear();
                    foreach (NPKPositionLinkJSON ecodatalink in this.ecodatenlinksPosition.links)
                    {
                        KontextdatenWeblink link = new KontextdatenWeblink();
                        link.Description = ecodatalink.description;
                        link.Link = ecodatalink.link; 
                        kontextdatum.WebLinks.Add(link);
                    }
                }
            }
            // Correction items get their long description and replacement text first. Their files
            // and links then follow the same clear-and-refill rule as the eco branch.
            if (kontextdatum is Korrekturinformation)
            {
                this.korrekturdatendetailsPosition =
                    katalog.HttpGet_revision_revisionDetailsForPosition(
                        sSessionID,
                        chapterNumInt,
                        strLanguage, version,
                        iStand,
                        kontextdatum.npkHPosition,
                        kontextdatum.npkUPosition,
                        kontextdatum.npkVariable);
                if (this.korrekturdatendetailsPosition != null)
                {
                    ((Korrekturinformation)kontextdatum).LongDescription = this.korrekturdatendetailsPosition.longDescription;
                    ((Korrekturinformation)kontextdatum).ReplacementText = this.korrekturdatendetailsPosition.replacementText;
                }

                this.korrekturdatenfilesPosition =
                    katalog.HttpGet_revision_contextFileMetadataForPosition(
                        sSessionID,
                        chapterNumInt,
                        strLanguage, version,
                        iStand,
                        kontextdatum.npkHPosition,
                        kontextdatum.npkUPosition,
                        kontextdatum.npkVariable);
                // Files and links are kept in the InformationsDateien and WebLinks collections of
                // the context item, the same collections the eco branch fills.
                if (this.korrekturdatenfilesPosition != null)
                {
                    kontextdatum.InformationsDateien.Clear();
                    foreach (NPKPositionFileJSON ecodatafile in this.korrekturdatenfilesPosition.fileMetadata)
                    {
                        KontextdatenInformationsdatei datei = new KontextdatenInformationsdatei();
                        datei.MimeType = ecodatafile.mimeType; 
                        datei.FileName = ecodatafile.fileName; 
                        datei.FileUUID = ecodatafile.fileUUID; 
                        kontextdatum.InformationsDateien.Add(datei);
                    }
                }

                this.korrekturdatenlinksPosition =
                    katalog.HttpGet_revision_contextDataLinksForPosition(
                        sSessionID,
                        chapterNumInt,
                        strLanguage, version,
                        iStand,
                        kontextdatum.npkHPosition,
                        kontextdatum.npkUPosition,
                        kontextdatum.npkVariable);
                if (this.korrekturdatenlinksPosition != null)
                {
                    kontextdatum.WebLinks.Clear();
                    foreach (NPKPositionLinkJSON kordatalink in this.korrekturdatenlinksPosition.links)
                    {
                        KontextdatenWeblink link = new KontextdatenWeblink();
                        link.Description = kordatalink.description;
                        link.Link = kordatalink.link;
                        kontextdatum.WebLinks.Add(link);
                    }
                }
            }
        }

        /// <summary>
        /// Fetches the content of one information file. Eco and correction files go through the
        /// accessor's file calls with the session ID; no result is read back here. A PRDDetail with
        /// a Mediainfo file is downloaded by its Id and either saved to disk or kept in memory.
        /// </summary>
        public void LoadKontextDatenTertiaer(Kontextdatum kontextdatum, KontextdatenInformationsdatei kontextinformationsdatei, bool bAlsDatei)
        {
            string sSessionID = "";
            WebServAccessorKontextDaten katalog;
            // As in the secondary load, PRD requests use license and customer, so no lui,
            // signature or session is needed.
            if (kontextdatum is PRDDetail)
            {
                katalog = new WebServAccessorKontextDaten("", "", this);
            }
            else
            {
                katalog = new WebServAccessorKontextDaten(this.d_sLui, d_sSignature, this);
                sSessionID = katalog.strSessionID;
            }

            if (kontextdatum is EcoDevis)
            {
                katalog.HttpGet_eco_file(sSessionID, kontextinformationsdatei);
            }
            else if (kontextdatum is Korrekturinformation)
            {
                katalog.HttpGet_revision_file(sSessionID, kontextinformationsdatei);
            }
            else if (kontextdatum is PRDDetail && kontextinformationsdatei is Mediainfo)
            {
                string sErr = "";
                download downloaddata = null;
                downloaddata = katalog.prd_getDownload(this.d_sLicense, this.d_sCustomer, ((Mediainfo)kontextinformationsdatei).Id, out sErr);
                // A missing download or empty content leaves both the file and the in-memory bytes
                // untouched.
                if (downloaddata != null && downloaddata.content != null) 
                {
                    if (bAlsDatei)
                    {
                        try
                        {
                            // FileName is used as the path as it is, so a relative name resolves
                            // against the process's current directory. Any exception is caught and
                            // its message shown in a message box.
                            File.WriteAllBytes(kontextinformationsdatei.FileName, downloaddata.content);
                        }
                        catch (Exception ex)
                        {
                            sErr = ex.Message;
                            MessageBox.Show(sErr);
                        }
                    }
                    else
                    {
                        Mediainfo minfo = kontextinformationsdatei as Mediainfo;
                        // The as-cast cannot yield null here, because the branch condition already
                        // checked for Mediainfo.
                        minfo.FileBytes.FillFileBytes(downloaddata.content);
                    }
                }
            }
        }

        /// <summary>
        /// Resets all runtime-only state to defaults: empty link texts, no PRD results, flags off,
        /// fresh chapter records with placeholder texts, and empty JSON holders. It is called by
        /// the constructor and by OnDeserialization. The chapter records are assigned through their
        /// properties, so PropertyChanged fires. The flags are set through the fields, so no
        /// notification fires for them. The stored credentials are not touched.
        /// </summary>
        public void InitNonSerializedData()
        {
            this.prdlinknpk = "";
            this.prdlinknpktooltip = "";

            this.prd_Positionen = null;
            this.prd_Produkte = null;
            this.prd_Detail = null;

            this.hasecodeviskapitel = false;
            this.EcoDevisKapitel = new EcoDevis();
            this.EcoDevisKapitel.ShortDescription = "Kennzeichnung wird geladen...";
            this.EcoDevisKapitel.Type = "eco"; 
            this.ecodatenKapitelUndPositionen = new NPKPositionsEcoDataJSON();
            this.ecodatenratingPosition = new NPKEcoDataRatingJSON();
            this.ecodatencomparisonsPosition = new NPKEcoDataComparisonsJSON();
            this.ecodatenlinksPosition = new NPKPositionLinksJSON();
            this.ecodatenfilesPosition = new NPKPositionFilesJSON();

            this.haskorrekturdatenkapitel = false;
            this.KorrekturinformationKapitel = new Korrekturinformation();
            // "!" is the default correction mark. LoadKontextDaten builds its default description
            // from it until a summary row sets another mark.
            this.KorrekturinformationKapitel.Mark = "!";
            this.KorrekturinformationKapitel.ShortDescription = "Beschreibung wird geladen...";
            this.KorrekturinformationKapitel.Type = "revision"; 
            this.korrekturdatenKapitelUndPositionen = new NPKPositionsDataJSON();
            this.korrekturdatendetailsPosition = new NPKRevisionDetailsJSON();
            this.korrekturdatenlinksPosition = new NPKPositionLinksJSON();
            this.korrekturdatenfilesPosition = new NPKPositionFilesJSON();
        }

        #region IDokument-Implementation
        /// <summary>
        /// These back the explicit IDokument members, so they are reachable only through an
        /// IDokument reference.
        /// </summary>
        private string d_sLoadeFileName = "";
        private string d_sDefaultName = "";

        string IDokument.sLoadedFileName
        {
            get { return d_sLoadeFileName; }
            set { d_sLoadeFileName = value; }
        }
        string IDokument.sDefaultName
        {
            get { return d_sDefaultName; }
            set { d_sDefaultName = value; }
        }
        /// <summary>
        /// Always reports not dirty, and the setter ignores any value.
        /// </summary>
        bool IDokument.DocIsDirty
        {
            get { return false; }
            set { }
        }
        #endregion IDokument-Implementation

        /// <summary>
        /// Creates the persistent parts first, then wires the main list to the search titles, then
        /// runs InitNonSerializedData. The runtime records therefore exist before any load method
        /// runs.
        /// </summary>
        public NPKKatalog()
        {
            this.versionsjahr = new Jahreszahl();
            this.sprachcode = "";

            this.mengeneinheiten = new Mengeneinheiten();

            this.suchtitel = new Suchtitel();

            this.kapitelverzeichnis = new Positionen<KatalogPosition>(this);
            this.positionen = new Positionen<KatalogPosition>(this);
            // Only the main list reports updates and removals. Chapter index and application
            // entries never reach the search titles.
            this.positionen.UpdateNotification += new NotificationPos(this.UpdateNotificationPosition);
            this.positionen.RemoveNotification += new NotificationNum(this.RemoveNotificationPosition);

            this.anwendung = new Positionen<KatalogPosition>(this);
            this.InitNonSerializedData();
        }

        #region Serialisierung
        /// <summary>
        /// Sets the persistent references to null. After this, any member that goes through the
        /// lists, units or search titles throws NullReferenceException.
        /// </summary>
        public void Dispose()
        {
            this.versionsjahr = null;
            this.sprachcode = null;

            this.mengeneinheiten = null;

            this.suchtitel = null;

            this.kapitelverzeichnis = null;
            this.positionen = null;

            this.anwendung = null;
        }

        /// <summary>
        /// Writes, in order, the units, the nullable language code, the version year, the stand,
        /// and then three lists, each prefixed by its count. Deserialize must read the same order.
        /// For 1 index entry, 250 positions and no application entries, the stream holds 1, one
        /// entry, 250, 250 entries, 0.
        /// </summary>
        public void Serialize(BinaryWriterD5 writer)
        {
            this.mengeneinheiten.Serialize(writer);

            writer.WriteStringNullable(this.sprachcode);
            this.versionsjahr.Serialize(writer);

            writer.Write(this.stand);

            // Kapitelausgabedatum (Positionsliste)
            writer.Write(this.Kapitelverzeichnis.Count);
            for (int i = 0; i < this.Kapitelverzeichnis.Count; i++)
            {
                KatalogPosition pos = this.Kapitelverzeichnis.GetPosition(i);
                pos.Serialize(writer);
            }

            // Katalogpositionen (Hauptteil)
            writer.Write(this.Positionen.Count);
            for (int i = 0; i < this.Positionen.Count; i++)
            {
                KatalogPosition pos = this.Positionen.GetPosition(i);
                pos.Serialize(writer);
            }

            // Anwendung
            writer.Write(this.Anwendung.Count);
            for (int i = 0; i < this.Anwendung.Count; i++)
            {
                KatalogPosition pos = this.Anwendung.GetPosition(i);
                pos.Serialize(writer);
            }
        }
        /// <summary>
        /// Reads in the order Serialize writes. Entries are appended through AddNewPosition and the
        /// lists are not cleared first, so this is meant for a freshly constructed instance.
        /// Runtime data is not read and keeps its constructor defaults.
        /// </summary>
        public void Deserialize(BinaryReaderD5 reader)
        {
            this.mengeneinheiten.Deserialize(reader);

            this.sprachcode = reader.ReadStringNullable();
            this.versionsjahr = Jahreszahl.Deserialize(reader);

            this.stand = reader.ReadInt32();

            // Kapitelausgabedatum (Positionsliste)
            // Liste einlesen und wieder erstellen
            int anzPosition = reader.ReadInt32();
            for (int i = 0; i < anzPosition; i++)
            {
                KatalogPosition pos = new KatalogPosition();

                pos.Deserialize(reader);

                this.Kapitelverzeichnis.AddNewPosition(pos);
            }

            // Katalogpositionen (Hauptteil)
            // Liste einlesen und wieder erstellen
            anzPosition = reader.ReadInt32();
            for (int i = 0; i < anzPosition; i++)
            {
                KatalogPosition pos = new KatalogPosition();

                pos.Deserialize(reader);

                this.Positionen.AddNewPosition(pos);
            }

            // Anwendung
            // Liste einlesen und wieder erstellen
            anzPosition = reader.ReadInt32();
            for (int i = 0; i < anzPosition; i++)
            {
                KatalogPosition pos = new KatalogPosition();

                pos.Deserialize(reader);

                this.Anwendung.AddNewPosition(pos);
            }
        }
        /// <summary>
        /// The formatter calls this after the whole object graph is restored. Non-serialized fields
        /// come back null or false, and this call recreates them.
        /// </summary>
        public void OnDeserialization(object sender)
        {
            this.InitNonSerializedData();
        }
        #endregion Serialisierung

        public void Traverse()
        {
        }

        /// <summary>
        /// Two catalogs match when the first six characters of their first main positions are
        /// equal. An empty list on either side gives false. Numbers shorter than six characters
        /// both yield "", and two such numbers count as equal.
        /// </summary>
        public bool IsSame(NPKKatalog other)
        {
            if (this.PositionenListe.Count >= 1 && other.PositionenListe.Count >= 1)
            {
                KatalogPosition kpos1 = this.PositionenListe[0];
                KatalogPosition kpos2 = other.PositionenListe[0];
                if (kpos1 != null && kpos2 != null)
                {
                    string sKapitelID1 = NPKKatalog.GetPosNumPartID(kpos1.Posnum);
                    string sKapitelID2 = NPKKatalog.GetPosNumPartID(kpos2.Posnum);
                    if (sKapitelID1.CompareTo(sKapitelID2) == 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Returns the first six characters, or "" for shorter numbers. "123456010200" gives
        /// "123456".
        /// </summary>
        public static string GetPosNumPartID(IPositionsnummer iPosNum)
        {
            string sKapitelID = "";
            if (iPosNum.Posnum.Length >= 6)
            {
                sKapitelID = iPosNum.Posnum.Substring(0, 6);
            }
            return sKapitelID;
        }
        /// <summary>
        /// Splits the first six characters into parts of three, one and two: "123456..." gives
        /// "123", "4" and "56". Whenever there are at least six characters, the three length checks
        /// hold, so the method returns true. Shorter numbers give three empty strings and false.
        /// </summary>
        public static bool GetPosNumParts(IPositionsnummer iPosNum, out string sChapNum, out string sObroniaLgCodeNum, out string sVersJJ)
        {
            sChapNum = "";
            sObroniaLgCodeNum = "";
            sVersJJ = "";
            if (iPosNum.Posnum.Length >= 6)
            {
                sChapNum = iPosNum.Posnum.Substring(0, 3);
                sObroniaLgCodeNum = iPosNum.Posnum.Substring(3, 1);
                sVersJJ = iPosNum.Posnum.Substring(4, 2);

                return (sChapNum.Length == 3 &&
                    sObroniaLgCodeNum.Length == 1 &&
                    sVersJJ.Length == 2);
            }
            return false;
        }
    }
}
