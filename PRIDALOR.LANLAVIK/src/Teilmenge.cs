/*
 * Holds one sub-quantity of a position: classification codes (cost type, object and location,
 * element, facility type, usage, room, variant group, price-relevant preliminary note), a quantity
 * with its quantity type, a price type, prices, VAT and measurement lines. Setters check each code
 * and range, throw ArgumentOutOfRangeException on bad input, raise PropertyChanged and, when an
 * owning position is set, tell that position that "Teilmenge" changed. The quantity type and the
 * variant group constrain each other through IsVariante, which reads definitions from the document
 * that owns the position. RechnenBruttoNetto turns measurement lines and prices into totals that
 * are not serialized, and OnDeserialization restores their defaults. Several comparison methods
 * match or order sub-quantities by their codes, one of them with '*' wildcards.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows;
using System.Collections.Generic;
using System.Linq;

namespace PRIDALOR.LANLAVIK
{
    /// <summary>
    /// Binary-serializable through [Serializable]; fields marked NonSerialized are rebuilt by
    /// OnDeserialization. Instances sort by SortNr through IComparable, and Clone returns a copy
    /// that keeps the same position.
    /// </summary>
    [Serializable()]
    public class Teilmenge: ITeilmenge, System.IComparable, System.ICloneable, INotifyPropertyChanged, System.Runtime.Serialization.IDeserializationCallback
    {
        #region Serialisieren Deserialisieren
        /// <summary>
        /// Owning position, not serialized, so it is null after deserialization until Pos is
        /// assigned again. While it is null, the setters skip the document checks and the position
        /// notifications, and the Code getters return null.
        /// </summary>
        [NonSerialized()] private IPosition _Pos;

        /// <summary>
        /// Runs after the formatter has rebuilt the whole object graph. Binary deserialization runs
        /// neither constructors nor field initializers, so without this call _IsFiltered would read
        /// false and _Einzurechnen false instead of true.
        /// </summary>
        public void OnDeserialization(Object sender)
        {
            //GET_INIT_NONSERIAL_BEGIN
            Teilmenge_Init_NonSerialized();
            //GET_INIT_NONSERIAL_END
        }
        
        /// <summary>
        /// Resets only the values that are not serialized, writing the fields directly so that no
        /// PropertyChanged events fire. It also clears _Pos, which is why the constructors assign
        /// the position after they call the init methods.
        /// </summary>
        public void Teilmenge_Init_NonSerialized()
        {
            //GET_NONSERIAL_INIT_VALUES_BEGIN
            _IsFiltered = true;
            // MengenTotal starts at zero, not null; RechnenBruttoNetto later sets it to null for
            // quantity type 'W'.
            _Betrag = 0.00m;
            _MengenTotal = 0.000m;
            _Einzurechnen = true;
            //GET_NONSERIAL_INIT_VALUES_END
            _Pos = null;
        }
        #endregion Serialisieren Deserialisieren

        #region Konstruktoren
        [System.NonSerialized()] private bool _IsFiltered = true;

        /// <summary>
        /// Sets defaults through the public setters, so their checks apply. _Pos was just cleared,
        /// so IsVariante returns false here and MengenArt 'A' is accepted without variant
        /// restrictions. PreisArt 'A' also skips the document check for the same reason.
        /// </summary>
        public void Teilmenge_Init()
        {
            Teilmenge_Init_NonSerialized();
            //GET_INIT_VALUES_BEGIN
            SortNr = -1;
            // MengenArt is set before Menge. The Menge setter rejects nonzero values only for 'W',
            // so zero passes in either order, but 'A' must already be stored before VarGr can
            // react to quantity types.
            MengenArt = 'A';
            Menge = 0.0m;
            PreisArt = 'A';
            PreisKV = 0.00m;
            // Assigning null passes the non-negative check because a lifted comparison with null
            // (null < 0) is false.
            vRG = null;
            MWStSatz = null;
            FertigAusgemessen = false;
            //GET_INIT_VALUES_END
        }

        /// <summary>
        /// Creates a sub-quantity with no position; Pos must be set before the document-dependent
        /// getters and checks can work.
        /// </summary>
        public Teilmenge() : base()
        {
            Teilmenge_Init();
        }

        /// <summary>
        /// pos must not be null, because its Posnum is read immediately. The position is stored
        /// after Teilmenge_Init, since that call resets _Pos to null.
        /// </summary>
        public Teilmenge(IPosition pos)
        {
            Teilmenge_Init();
            ePosLevel eLev = pos.Posnum.Level();
            _Pos = pos;
        }
        #endregion Konstruktoren

        #region copy Konstruktor

        /// <summary>
        /// Copies the fields of that into dest through dest's public setters, so the same checks
        /// and change events apply. It is called from constructors while dest._Pos is still null,
        /// so IsVariante returns false there, no quantity type is rewritten, and no price is spread
        /// to other sub-quantities. Menge is copied before MengenArt, while dest's MengenArt is
        /// still '\0', so a nonzero quantity cannot trip the 'W' check. Einzurechnen,
        /// MengenTotalGeplant and the difference values are not among the copied fields and keep
        /// their type defaults.
        /// </summary>
        public void TeilmengeCopy(Teilmenge dest, Teilmenge that)
        {
            //GET_COPY_VALUES_BEGIN
            dest.SortNr = that.SortNr;
            // Written to the field directly, so the copy raises no IsFiltered events.
            dest._IsFiltered = that._IsFiltered;
            dest.KostenArt = that.KostenArt;
            dest.KostenArtTitle = that.KostenArtTitle;
            dest.ObjPos = that.ObjPos;
            dest.ObjPosTitle = that.ObjPosTitle;
            dest.ElementArt = that.ElementArt;
            dest.ElementArtTitle = that.ElementArtTitle;
            dest.EinrTyp = that.EinrTyp;
            dest.EinrTypTitle = that.EinrTypTitle;
            dest.Nutzungsgliederung = that.Nutzungsgliederung;
            dest.NutzungsgliederungTitle = that.NutzungsgliederungTitle;
            dest.Raumgliederung = that.Raumgliederung;
            dest.RaumgliederungTitle = that.RaumgliederungTitle;
            // Cloned so that the copy holds its own preliminary-note number; the other reference
            // fields are assigned as they are.
            if (that.PreisRelVB != null) dest.PreisRelVB = (IPositionsnummer)that.PreisRelVB.Clone(); else dest.PreisRelVB = null;
            dest.Verbandskalkulation = that.Verbandskalkulation;
            dest.NachtragCode = that.NachtragCode;
            dest.UntId = that.UntId;
            dest.Menge = that.Menge;
            dest.MengenArt = that.MengenArt;
            dest.MengeText = that.MengeText;
            dest.MengeEff = that.MengeEff;
            dest.MengeEffText = that.MengeEffText;
            // Measurement lines are not carried over. The copy starts with none, and the Ausmass
            // getter creates an empty collection on first access.
            dest.Ausmass = null;
            dest.FertigAusgemessen = that.FertigAusgemessen;
            // VarGr follows MengenArt, so its setter already sees a nonzero quantity type. With no
            // position set, IsVariante still makes no change.
            dest.VarGr = that.VarGr;
            dest.VarGrTitle = that.VarGrTitle;
            dest.PreisArt = that.PreisArt;
            dest.PreisKV = that.PreisKV;
            dest.PreisWV = that.PreisWV;
            dest.vRG = that.vRG;
            dest.MWStSatz = that.MWStSatz;
            // The computed totals are copied, so the copy shows the same figures until
            // RechnenBruttoNetto runs on it.
            dest.MengenTotal = that.MengenTotal;
            dest.MengenTotalRechnung = that.MengenTotalRechnung;
            dest.MengenTotalUnverrechnet = that.MengenTotalUnverrechnet;
            dest.MengenTotalVerrechnet = that.MengenTotalVerrechnet;
            dest.Betrag = that.Betrag;
            dest.BetragTotalRechnung = that.BetragTotalRechnung;
            dest.BetragTotalUnverrechnet = that.BetragTotalUnverrechnet;
            dest.BetragTotalVerrechnet = that.BetragTotalVerrechnet;
            //GET_COPY_VALUES_END
        }

        /// <summary>
        /// Copies that, then attaches the copy to another position. The position is assigned after
        /// the copy, so none of the copied setters notify either position.
        /// </summary>
        public Teilmenge(Teilmenge that, IPosition pos)
        {
            TeilmengeCopy(this, that);
            _Pos = pos;
        }

        /// <summary>
        /// Copy that stays attached to the same position as the source; Clone uses this
        /// constructor.
        /// </summary>
        public Teilmenge(Teilmenge that)
        {
            TeilmengeCopy(this, that);
            _Pos = that._Pos;
        }
        #endregion copy Konstruktor

        #region Object properties
        /// <summary>
        /// Raises events only when the value really changes. IsFilteredVisibility is derived from
        /// the flag, so a binding to it needs its own notification.
        /// </summary>
        public bool IsFiltered
        {
            get { return _IsFiltered; }
            set
            {
                bool bChange = (_IsFiltered != value);
                _IsFiltered = value;
                if (bChange)
                {
                    OnPropertyChanged("IsFiltered");
                    OnPropertyChanged("IsFilteredVisibility");
                }
            }
        }

        public Visibility IsFilteredVisibility
        {
            // Collapsed also frees the layout space of hidden rows.
            get { return _IsFiltered ? Visibility.Visible : Visibility.Collapsed; }
        }

        /// <summary>
        /// Returns false when no position is attached; otherwise it takes the position's setting.
        /// </summary>
        public bool IsLANLAVIKLizenzNutzen
        {
            get
            {
                return (Pos != null) && Pos.IsLANLAVIKLizenzNutzen ;
            }
        }
        
        #endregion

        #region Felder

        /// <summary>
        /// Einstellbare Sortierreihenfolge bei einer SortedListe, -1 unsortiert
        /// </summary>
		public int SortNr { get; set; }

        #region KeyMGL

        /// <summary>
        /// Builds a key from the eight classification values, each framed by '|'. Null codes add
        /// nothing, so the delimiters keep empty fields apart. Example: KostenArt "K1", ObjPos "A1
        /// B2", everything else empty gives "|K1|A1 B2|||||||". KeyCompareTo orders sub-quantities
        /// by this string.
        /// </summary>
        public string KeyMGL
        {
            get
            {
                string PreisRelVBPosNum = "";
                if (_PreisRelVB != null)
                {
                    PreisRelVBPosNum = _PreisRelVB.Posnum;
                }

                return "|" + _KostenArt + "|" + _ObjPos + "|" + _ElementArt + "|" + _EinrTyp + "|" + _Nutzungsgliederung + "|" + _Raumgliederung + "|" + _VarGr + "|" + PreisRelVBPosNum + "|";
            }
        }

        /// <summary>
        /// Plain assignment with no notification; it attaches or detaches the position that the
        /// document lookups and change propagation use.
        /// </summary>
        public IPosition Pos
        {
            get { return _Pos; }
            set { _Pos = value; }
        }

        #endregion

        #region KostenArt
        private string _KostenArt;
        /// <summary>
        /// Empty input is stored as null. Otherwise the code must have no spaces and at most 5
        /// characters. The event fires on every assignment, even when the value is unchanged.
        /// </summary>
        public string KostenArt
        {
			get { return _KostenArt; }
			set
			{
                if (string.IsNullOrEmpty(value))
                {
                    _KostenArt = null;
                }
                else
                {
                    if (value.Contains(' ')) throw new ArgumentOutOfRangeException("Kostenartengliederung", "Code darf keine Leerzeichen enthalten");
                    if (value.Length > 5) throw new ArgumentOutOfRangeException("Kostenartengliederung", "Code darf max. 5 Zeichen lang sein");
                    _KostenArt = value;
                }
                OnPropertyChanged("KostenArt");
            }
        }

        /// <summary>
        /// Follows Pos, its Parent document cast to INPKDevis, and then that document's
        /// definitions, returning null as soon as any link is missing. Otherwise it asks the
        /// cost-type definitions for the code that belongs to KostenArt. The setter only checks
        /// that the length is at most 16 and raises the event.
        /// </summary>
        public string KostenArtCode
        {
            get
            {
                if (Pos == null) return null;
                IDokument dokument = Pos.Parent;
                if (dokument == null) return null;
                INPKDevis devis = dokument as INPKDevis;
                if (devis == null) return null;
                AllMGLDefs allMGL = devis.AllMGLDefinitions;
                if (allMGL == null) return null;
                return allMGL.KostenArtDefs.GeteCode(KostenArt);
            }
            set
            {
                if (!string.IsNullOrEmpty(value) && value.Length > 16) throw new ArgumentOutOfRangeException("Kostenartengliederung eCode", "Code darf max. 16 Zeichen lang sein");
                OnPropertyChanged("KostenArtCode");
            }
        }

        /// <summary>
        /// Recomputes KostenArtCode on every read, so the document lookup runs each time the
        /// binding asks.
        /// </summary>
        public System.Windows.Visibility KostenArtCodeVisibility
        {
            get { return string.IsNullOrEmpty(KostenArtCode) ? Visibility.Collapsed : Visibility.Visible; }
        }

        /// <summary>
        /// Boolean form of the same test, for bindings that need a flag rather than a Visibility.
        /// </summary>
        public bool KostenArtCodeIsNotNullOrEmpty
        {
            get { return !string.IsNullOrEmpty(KostenArtCode) ? true : false; }
        }

        private string _KostenArtCode;

        [System.NonSerialized()] private System.Windows.Visibility _KostenArtCodeVisibility;

        [System.NonSerialized()] private bool _KostenArtCodeIsNotNullOrEmpty;

        public string KostenArtTitle { get; set; }

        #endregion

        #region ObjPos
        private string _ObjPos;
        /// <summary>
        /// Holds an object code with an optional location code, separated by exactly one space.
        /// Example: "OG1 R12" is accepted. " R12" fails because the first part is empty, "OG1  R12"
        /// fails because it splits into three parts, and "OG1 " fails because the location part is
        /// empty. Each part may have at most 6 characters.
        /// </summary>
        public string ObjPos
        {
            get { return _ObjPos; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    _ObjPos = null;
                }
                else
                {
                    string[] aObjPos = value.Split(' ');
                    if (aObjPos.Length > 2) throw new ArgumentOutOfRangeException("Objektgliederung/Positionslage", "Es dürfen max. 2 Codes mit einem Leerzeichen als Trennzeichen vorkommen");
                    if (aObjPos.Length > 0  &&  aObjPos[0].Length == 0) throw new ArgumentOutOfRangeException("Objektgliederung/Positionslage", "Leerzeichen darf nur als Trennzeichen zwischen Objektgliederung und Positionslage verwendet werden");
                    if (aObjPos.Length > 0  &&  aObjPos[0].Length > 6) throw new ArgumentOutOfRangeException("Objektgliederung", "Code darf max. 6 Zeichen lang sein");
                    if (aObjPos.Length > 1  &&  aObjPos[1].Length == 0) throw new ArgumentOutOfRangeException("Positionslage", "Code muss aus mindestens einem Zeichen bestehen");
                    if (aObjPos.Length > 1  &&  aObjPos[1].Length > 6) throw new ArgumentOutOfRangeException("Positionslage", "Code darf max. 6 Zeichen lang sein");

                    _ObjPos = value;
                }
                OnPropertyChanged("ObjPos");
            }
        }
        public string ObjPosTitle { get; set; }

        /// <summary>
        /// The getter returns the part before the first space, or "" when ObjPos is empty. The
        /// setter replaces that part and keeps any location part, so "A1 B2" set to "C3" becomes
        /// "C3 B2". It writes the field directly, which skips ObjPos validation and raises no
        /// event, and it needs a non-null value because it calls Trim.
        /// </summary>
        public string ObjPosOGL
        {
            get
            {
                if (string.IsNullOrEmpty(_ObjPos)) return "";
                string[] aObjPos = _ObjPos.Split(' ');
                return aObjPos[0];
            }
            set
            {
                if (string.IsNullOrEmpty(_ObjPos))
                {
                    _ObjPos = value.Trim();
                }
                else
                {
                    string[] aObjPos = _ObjPos.Split(' ');
                    if (aObjPos.Length > 1)
                    {
                        _ObjPos = value.Trim() + " " + aObjPos[1];
                    }
                    else _ObjPos = value.Trim();
                }
            }
        }

        /// <summary>
        /// Returns the location part after the space, or "" when there is none, as for "A1".
        /// </summary>
        public string ObjPosPSL
        {
            get
            {
                if (string.IsNullOrEmpty(_ObjPos)) return "";
				string[] aObjPos = _ObjPos.Split(' ');
                if (aObjPos.Length > 1)
                return aObjPos[1];
                return "";
            }
            set
            {
                // An empty value leaves ObjPos unchanged, so the location part cannot be cleared
                // here. Example: "A1" with "B2" becomes "A1 B2"; without an object code it becomes
                // " B2", which ObjPosOGL later completes.
                if (!string.IsNullOrEmpty(value))
                {
                    string[] aObjPos = (_ObjPos ?? "").Split(' ');
                    if (aObjPos.Length > 1)
                    {
                        _ObjPos = aObjPos[0] + " " + value.Trim();
                    }
                    else _ObjPos = _ObjPos + " " + value.Trim();
                }
            }
        }

        #endregion

        #region ElementArt
        private string _ElementArt;
        /// <summary>
        /// Same rules as KostenArt except that the limit is 6 characters: empty input becomes null,
        /// and spaces are rejected.
        /// </summary>
        public string ElementArt
        {
			get { return _ElementArt; }
			set
			{
                if (string.IsNullOrEmpty(value))
                {
                    _ElementArt = null;
                }
                else
                {
                    if (value.Contains(' ')) throw new ArgumentOutOfRangeException("Elementgliederung", "Code darf keine Leerzeichen enthalten");
                    if (value.Length > 6) throw new ArgumentOutOfRangeException("Elementgliederung", "Code darf max. 6 Zeichen lang sein");
                    _ElementArt = value;
                }
                OnPropertyChanged("ElementArt");
            }
        }

        /// <summary>
        /// Same lookup chain as KostenArtCode, but against the element definitions; it returns null
        /// when the position, document or definitions are missing.
        /// </summary>
        public string ElementArtCode
        {
            get
            {
                if (Pos == null) return null;
                IDokument dokument = Pos.Parent;
                if (dokument == null) return null;
                INPKDevis devis = dokument as INPKDevis;
                if (devis == null) return null;
                AllMGLDefs allMGL = devis.AllMGLDefinitions;
                if (allMGL == null) return null;
                return allMGL.ElementArtDefs.GeteCode(ElementArt);
            }
            set
            {
                if (!string.IsNullOrEmpty(value) && value.Length > 16) throw new ArgumentOutOfRangeException("ElementArt eCode", "Code darf max. 16 Zeichen lang sein");
                OnPropertyChanged("ElementArtCode");
            }
        }

        public System.Windows.Visibility ElementArtCodeVisibility
        {
            // Uses Hidden, which keeps the layout space, where KostenArtCodeVisibility uses
            // Collapsed.
            get { return string.IsNullOrEmpty(ElementArtCode) ? Visibility.Hidden : Visibility.Visible; }
        }

        public bool ElementArtCodeIsNotNullOrEmpty
        {
            get { return !string.IsNullOrEmpty(ElementArtCode) ? true : false; }
        }

        private string _ElementArtCode;

        [System.NonSerialized()] private System.Windows.Visibility _ElementArtCodeVisibility;

        [System.NonSerialized()] private bool _ElementArtCodeIsNotNullOrEmpty;

        public string ElementArtTitle { get; set; }

        #endregion

        #region EinrTyp
        private string _EinrTyp;
        /// <summary>
        /// Facility-type code: empty input becomes null, otherwise no spaces and at most 6
        /// characters. IsKeyMatchTo and IsValid treat this code apart from the other six.
        /// </summary>
        public string EinrTyp
        {
			get { return _EinrTyp; }
			set
			{
                if (string.IsNullOrEmpty(value))
                {
                    _EinrTyp = null;
                }
                else
                {
                    if (value.Contains(' ')) throw new ArgumentOutOfRangeException("Einrichtungstyp", "Code darf keine Leerzeichen enthalten");
                    if (value.Length > 6) throw new ArgumentOutOfRangeException("Einrichtungstyp", "Code darf max. 6 Zeichen lang sein");
                    _EinrTyp = value;
                }
                OnPropertyChanged("EinrTyp");
            }
        }
        public string EinrTypTitle { get; set; }
        #endregion

        #region Nutzungsgliederung
        private string _Nutzungsgliederung;
        /// <summary>
        /// Spaces are allowed here; only the length is limited, to 16 characters.
        /// </summary>
        public string Nutzungsgliederung
        {
			get { return _Nutzungsgliederung; }
			set
			{
                if (string.IsNullOrEmpty(value))
                {
                    _Nutzungsgliederung = null;
                }
                else
                {
                    if (value.Length > 16) throw new ArgumentOutOfRangeException("Nutzungsgliederung", "Code darf max. 16 Zeichen lang sein");
                    _Nutzungsgliederung = value;
                }
                OnPropertyChanged("Nutzungsgliederung");
            }
        }
        public string NutzungsgliederungTitle { get; set; }
        #endregion

        #region Raumgliederung
        private string _Raumgliederung;
        /// <summary>
        /// Same rule as Nutzungsgliederung: empty input becomes null, otherwise at most 16
        /// characters.
        /// </summary>
        public string Raumgliederung
        {
			get { return _Raumgliederung; }
			set
			{
				if (string.IsNullOrEmpty(value))
				{
					_Raumgliederung = null;
				}
				else
				{
					if (value.Length > 16) throw new ArgumentOutOfRangeException("Raumgliederung", "Code darf max. 16 Zeichen lang sein");
					_Raumgliederung = value;
				}
                OnPropertyChanged("Raumgliederung");
            }
        }
        public string RaumgliederungTitle { get; set; }
        #endregion

        #region VarGr
        /// <summary>
        /// The return value says whether the variant status could be determined. It is false when
        /// the position is not a DevisPosition, when its parent is not an INPKDevis, or when a
        /// variant group is set but the document has no definitions. In that last case variante is
        /// already true, but callers read the flags only after a true result. With no group code
        /// the result is true and non-variant. With definitions present it is a variant, and
        /// primary only if the full VarGr string is found among the variant-group definitions and
        /// that entry is marked Primary.
        /// </summary>
        public bool IsVariante( out bool variante, out bool primaervariante)
        {
            variante = false;
            primaervariante = false;

            DevisPosition devisPosition = _Pos as DevisPosition;
            if (devisPosition != null)
            {
                INPKDevis devis = devisPosition.Parent as INPKDevis;
                if (devis != null)
                {
                    if (string.IsNullOrEmpty(this.VarGrVGR)) return true;
                    variante = true;
                    if (devis.AllMGLDefinitions != null)
                    {
                        MGLDef def;
                        if (devis.AllMGLDefinitions.VarGrDefs.TryGetValue(this.VarGr, out def))
                        {
                            primaervariante = def.Primary;
                            return true;
                        }
                        primaervariante = false;
                        return true;
                    }
                }
            }
            return false;
        }

        private string _VarGr;
        /// <summary>
        /// Expects a group code and a variant code separated by one space, each 1 to 3 characters,
        /// for example "V1 A". A single part is accepted only if it contains '*', as in "V*", which
        /// serves as a wildcard pattern for IsStringMatchTo. "V1" alone and "V1 " are rejected.
        /// </summary>
        public string VarGr
        {
			get { return _VarGr; }
			set
			{
				if (string.IsNullOrEmpty(value))
				{
					_VarGr = null;
				}
				else
				{
					string[] aVariantengruppe = value.Split(' ');
					if (aVariantengruppe.Length != 2 && !aVariantengruppe[0].Contains('*')) throw new ArgumentOutOfRangeException("Variantengruppe/Variante", "Es müssen 2 Codes mit einem Leerzeichen als Trennzeichen vorkommen");
					if (aVariantengruppe.Length > 0  &&  aVariantengruppe[0].Length == 0)  throw new ArgumentOutOfRangeException("Variantengruppe/Variante", "Leerzeichen darf nur als Trennzeichen zwischen Variantengruppe und Variante verwendet werden");
					if (aVariantengruppe.Length > 0 && aVariantengruppe[0].Length > 3) throw new ArgumentOutOfRangeException("Variantengruppe", "Code darf max. 3 Zeichen lang sein");
					if (aVariantengruppe.Length > 1  &&  aVariantengruppe[1].Length == 0) throw new ArgumentOutOfRangeException("Variantengruppe/Variante", "Es müssen 2 Codes mit einem Leerzeichen als Trennzeichen vorkommen");
					if (aVariantengruppe.Length > 1 && aVariantengruppe[1].Length > 3) throw new ArgumentOutOfRangeException("Variante", "Code darf max. 3 Zeichen lang sein");
				}
                if (_VarGr != value && MengenArt != 0)     // Bei der Struktur-Initialisierung ist MengenArt noch 0
                {
                    // Stored before IsVariante is called, because IsVariante reads the group from
                    // VarGrVGR and looks up the full VarGr.
                    _VarGr = value;
                    bool bVar, bPrimaer;

                    if (IsVariante( out bVar, out bPrimaer ) )
                    {
                        if (!bVar)
                        {
                            // Non-variant: quantity types from the J/K/M family are mapped back to
                            // A/B/D. 'W' and Q/R/U remain allowed and are kept.
                            if (!"ABDWQRU".Contains(MengenArt))
                            {
                                switch (MengenArt)
                                {
                                    case 'J': MengenArt = 'A'; break;
                                    case 'K': MengenArt = 'B'; break;
                                    case 'M': MengenArt = 'D'; break;
                                    default: MengenArt = 'A'; break;
                                }
                            }
                        }
                        else
                        {
                            // Non-primary variant: everything is mapped into Q/R/U, so 'B' becomes
                            // 'R' and 'W' becomes 'Q'. Each assignment goes through the MengenArt
                            // setter, which now checks against the new group.
                            if (!bPrimaer)
                            {
                                if (!"QRU".Contains(MengenArt))
                                {
                                    switch (MengenArt)
                                    {
                                        case 'A':
                                        case 'J': MengenArt = 'Q'; break;
                                        case 'B':
                                        case 'K': MengenArt = 'R'; break;
                                        case 'D':
                                        case 'M': MengenArt = 'U'; break;
                                        default: MengenArt = 'Q'; break;
                                    }
                                }
                            }
                            else
                            {
                                // Primary variant: everything is mapped into J/K/M, so 'D' becomes
                                // 'M' and 'W' becomes 'J'.
                                if (!"JKM".Contains(MengenArt))
                                {
                                    switch (MengenArt)
                                    {
                                        case 'A':
                                        case 'Q': MengenArt = 'J'; break;
                                        case 'B':
                                        case 'R': MengenArt = 'K'; break;
                                        case 'D':
                                        case 'U': MengenArt = 'M'; break;
                                        default: MengenArt = 'J'; break;
                                    }
                                }
                            }
                        }
                    }
                }
                // Reached in every case, and also stores the value when the block above was
                // skipped: an unchanged value, or MengenArt still '\0' during construction or
                // copying.
                _VarGr = value;
                OnPropertyChanged("VarGr");
            }
        }
        public string VarGrTitle { get; set; }
        /// <summary>
        /// The getter returns the variant group before the space, or "" when VarGr is empty. The
        /// setter swaps the group and keeps the variant, so "V1 A" set to "V2" becomes "V2 A". It
        /// writes the field directly, bypassing validation, events and quantity-type adjustment,
        /// and it needs a non-null value.
        /// </summary>
        public string VarGrVGR
        {
            get
            {
                if (string.IsNullOrEmpty(_VarGr)) return "";
                string[] aVariantengruppe = _VarGr.Split(' ');
                return aVariantengruppe[0];
            }
            set
            {
                if (string.IsNullOrEmpty(_VarGr))
                {
                    _VarGr = value.Trim();
                }
                else
                {
                    string[] aVariantengruppe = _VarGr.Split(' ');
                    if (aVariantengruppe.Length > 1)
                    {
                        _VarGr = value.Trim() + " " + aVariantengruppe[1];
                    }
                    else _VarGr = value.Trim();
                }
            }
        }

        /// <summary>
        /// Returns the variant code after the space, or "" when there is none.
        /// </summary>
        public string VarGrVAR
        {
            get
            {
                if (string.IsNullOrEmpty(_VarGr)) return "";
                string[] aVariantengruppe = _VarGr.Split(' ');
                if (aVariantengruppe.Length > 1)
                    return aVariantengruppe[1];
                return "";
            }
            set
            {
                // An empty value changes nothing. Otherwise the variant part is replaced or
                // appended, also while the variant group is still empty.
                if (!string.IsNullOrEmpty(value))
                {
                    string[] aVariantengruppe = (_VarGr ?? "").Split(' ');
                    if (aVariantengruppe.Length > 1)
                    {
                        _VarGr = aVariantengruppe[0] + " " + value.Trim();
                    }
                    else _VarGr = _VarGr + " " + value.Trim();
                }
            }
        }

        #endregion

        #region PreisRelVB
        private IPositionsnummer _PreisRelVB;
        /// <summary>
        /// Stored without checks or events. IsValid checks it against the position's window and the
        /// document, and it takes part in KeyMGL and IsKeyEqualTo through its Posnum.
        /// </summary>
        public IPositionsnummer PreisRelVB
        {
			get { return _PreisRelVB; }
			set
			{
				_PreisRelVB = value;
			}
		}
		#endregion

		private string _Verbandskalkulation;
		public string Verbandskalkulation
		{
			get { return _Verbandskalkulation; }
			set
			{
				_Verbandskalkulation = value;
			}
		}

        #region NachtragCode
        /// <summary>
        /// Compared case-sensitively in IsKeyEqualTo and IsValuesEqualTo, unlike the classification
        /// codes.
        /// </summary>
        public string NachtragCode { get; set; }
        #endregion NachtragCode

        #region UntId
        public string UntId { get; set; }
        #endregion UntId

        #region Menge
        private decimal _Menge;
        /// <summary>
        /// Allows -9,999,999,999.999 to 9,999,999,999.999, and only zero while MengenArt is 'W'.
        /// After storing the value it also raises "Teilmenge" on the owning position, so that
        /// listeners there learn of the change.
        /// </summary>
        public decimal Menge
        {
            get { return _Menge; }
            set
            {
                if (value < -9999999999.999m) throw new ArgumentOutOfRangeException("Menge", "Wert darf nicht kleiner als -9'999'999'999.999 sein");
                if (value >  9999999999.999m) throw new ArgumentOutOfRangeException("Menge", "Wert darf nicht grösser als 9'999'999'999.999 sein");
				if (MengenArt == 'W' && value != 0.000m) throw new ArgumentOutOfRangeException("Menge", "Wert muss 0.000 sein bei einer Per-Position (Mengenart 'W')");
                _Menge = value;
                OnPropertyChanged("Menge");
                if (_Pos != null)
                {
                    _Pos.OnPropertyChanged("Teilmenge");
				}
            }
        }
        #endregion

        #region MengenArt
        private char _MengenArt;
        /// <summary>
        /// Setting the current value again returns at once, with no events. Only the ten listed
        /// letters are accepted. When IsVariante can decide, the allowed set narrows: non-variants
        /// take A, B, D, W, Q, R or U; variants take Q, R or U; primary variants take J, K or M.
        /// Example: setting 'J' on a non-variant throws. Without a position or definitions, any of
        /// the ten letters is accepted.
        /// </summary>
        public char MengenArt
        {
            get { return _MengenArt; }
            set
            {
                if (value == _MengenArt) return;
				if ("ABDWJKMQRU".Contains(value) == false) throw new ArgumentOutOfRangeException("Mengenart", "Wert darf nur 'A', 'B', 'D', 'J', 'K', 'M', 'Q', 'R', 'U' oder 'W' sein");
                bool bVar, bPrimaer;

                if (IsVariante(out bVar, out bPrimaer))
                {
                    if (!bVar)
                    {
                        if (!"ABDWQRU".Contains(value))
                            throw new ArgumentOutOfRangeException("Mengenart", "Wert darf nur 'A', 'B', 'D', 'W', 'Q', 'R' oder 'U' sein");
                    }
                    else
                    {
                        if (!bPrimaer)
                        {
                            if (!"QRU".Contains(value))
                                throw new ArgumentOutOfRangeException("Mengenart", "für Varianten darf der Wert nur 'Q', 'R' oder 'U'sein");
                        }
                        else
                        {
                            if (!"JKM".Contains(value))
                                throw new ArgumentOutOfRangeException("Mengenart", "für Primärvarianten darf der Wert nur 'J', 'K' oder 'M'sein");
                        }
                    }
                }
                // The new type is stored before Menge is cleared, so switching to 'W' resets a
                // nonzero quantity to 0.000 through the Menge setter, which accepts zero under
                // 'W'.
                _MengenArt = value;
				if (MengenArt == 'W' && Menge != 0.000m)
				{
					Menge = 0.000m;
					OnPropertyChanged("Menge");
				}
				OnPropertyChanged("MengenArt");
                if (_Pos != null)
                {
                    _Pos.OnPropertyChanged("Teilmenge");
				}
			}
        }
        #endregion

        #region MengeText
        public string MengeText { get; set; }
        #endregion

        #region MengeEff
        public decimal MengeEff { get; set; }
        #endregion

		#region MengeEffText
		public string MengeEffText { get; set; }
		#endregion MengeEffText

        #region Ausmass
        private Ausmasszeilen _Ausmass;
        /// <summary>
        /// The getter creates an empty collection when none exists, so it never returns null.
        /// Assigning null is allowed, and the next read replaces it with an empty collection.
        /// </summary>
        public Ausmasszeilen Ausmass
        {
			get
			{
				if (_Ausmass == null) _Ausmass = new Ausmasszeilen(); ;
				return _Ausmass;
			}
            set { _Ausmass = value;
                OnPropertyChanged("Ausmass");
            }
        }

        #region HasAusmasszeilen
        /// <summary>
        /// Reads the field directly, so no collection is created. It is true only if at least one
        /// measurement line belongs to a stage whose status the document reports as active. When
        /// lines exist, Pos must be set and its parent must be an INPKDevis, since both are used
        /// without a null check.
        /// </summary>
        public bool HasAusmasszeilen
        {
            get
            {
                if (_Ausmass == null || _Ausmass.CountAusmasszeilen == 0) return false;
				Ausmasszeile aZeile;
				INPKDevis devis = Pos.Parent as INPKDevis;
				for (int iAusm = 0; iAusm < _Ausmass.CountAusmasszeilen; ++iAusm)
                {
                    aZeile = _Ausmass.GetAusmasszeile(iAusm);
					if (devis.IsAbrechnungsstatusAktiv(aZeile.Etappe.Status.Status)) return true;
				}
				return false;
            }
        }

        public Visibility HasAusmasszeilenVisibility
        {
            get { return HasAusmasszeilen ? Visibility.Visible : Visibility.Collapsed; }
        }

        /// <summary>
        /// Uses the same test as HasAusmasszeilenVisibility.
        /// </summary>
        public Visibility HasDetailmengenVisibility
        {
            get { return HasAusmasszeilen ? Visibility.Visible : Visibility.Collapsed; }
        }
        #endregion HasAusmasszeilen
        #endregion

        #region FertigAusgemessen

		private bool _FertigAusgemessen;
        /// <summary>
        /// Stored as given and announced to listeners, with no check against the measurement lines.
        /// </summary>
        public bool FertigAusgemessen
        {
            get { return _FertigAusgemessen; }
            set { _FertigAusgemessen = value;
                OnPropertyChanged("FertigAusgemessen");
            }
        }
        #endregion

        #region PreisArt
        private char _PreisArt;
        /// <summary>
        /// Accepts only A, F, I, N or R. When the position belongs to an INPKDevis, that document
        /// checks the change from the old to the new price type and returns an error text, where ""
        /// means accepted. Any other text becomes the exception message. The events fire even when
        /// the value is unchanged.
        /// </summary>
        public char PreisArt
        {
            get { return _PreisArt; }
            set
            {
                if ("AFINR".Contains(value) == false) throw new ArgumentOutOfRangeException("Preisart", "Preistyp darf nur 'A', 'F', 'I', 'N' oder 'R' sein");
                if (_Pos != null)
                {
                    IPosition pos = _Pos;
                    if (pos != null)
                    {
                        INPKDevis devis = pos.Parent as INPKDevis;
                        if (devis != null)
                        {
                            string sErr = devis.IsPreisArtValid(value, this._PreisArt);
                            if (sErr != "") throw new ArgumentOutOfRangeException("Preisart", sErr);
                        }
                    }
                }

					_PreisArt = value;
					OnPropertyChanged("PreisArt");
					if (_Pos != null)
						{
						_Pos.OnPropertyChanged("Teilmenge");
                        }
			}
        }
        #endregion

        #region PreisKV
        private decimal _PreisKV;
        /// <summary>
        /// Allows ±9,999,999,999.99, two decimal places against the three of Menge. When the
        /// position has GleicherPreis, the new price is pushed to every sub-quantity of that
        /// position. The recursion ends because the value is stored first: setting A with siblings
        /// A and B skips A, sets B, and B's own loop finds both equal. When _Pos is set it must be
        /// a DevisPosition.
        /// </summary>
        public decimal PreisKV
        {
            get { return _PreisKV; }
            set
            {
                if (value < -9999999999.99m) throw new ArgumentOutOfRangeException("Preis", "Wert darf nicht kleiner als -9'999'999'999.99 sein");
                if (value >  9999999999.99m) throw new ArgumentOutOfRangeException("Preis", "Wert darf nicht grösser als 9'999'999'999.99 sein");
                _PreisKV = value;
                OnPropertyChanged("PreisKV");
                if (_Pos != null)
                {
                    DevisPosition pos = _Pos as DevisPosition;
					if (pos.GleicherPreis && pos.Teilmengen != null)
					{
						Teilmenge tm;
						for (int i = 0; i < pos.Teilmengen.CountTeilmengen; ++i) {
							tm = pos.Teilmengen.GetTeilmenge(i) as Teilmenge;
							if (tm._PreisKV != value) tm.PreisKV = value;
						}
					}
                    _Pos.OnPropertyChanged("Teilmenge");
                }
            }
        }

        /// <summary>
        /// False only while _PreisKV holds the marker value written by SetIsUniformPreisKV. Any
        /// real price, zero included, reads as true.
        /// </summary>
        public bool IsUniformPreisKV
        {
            get
            {
                return _PreisKV != -1.00007E-28m;
            }
        }
        #endregion

        #region PreisWV
        /// <summary>
        /// Same range as PreisKV. Unlike PreisKV, the value is not pushed to other sub-quantities.
        /// </summary>
        private decimal _PreisWV;
        public decimal PreisWV
        {
            get { return _PreisWV; }
            set
            {
                if (value < -9999999999.99m) throw new ArgumentOutOfRangeException("Preis", "Wert darf nicht kleiner als -9'999'999'999.99 sein");
                if (value > 9999999999.99m) throw new ArgumentOutOfRangeException("Preis", "Wert darf nicht grösser als 9'999'999'999.99 sein");
                _PreisWV = value;
                OnPropertyChanged("PreisWV");
                if (_Pos != null)
                {
                    _Pos.OnPropertyChanged("Teilmenge");
                }
            }
        }
        #endregion

        #region vRG
        private decimal? _vRG;
        /// <summary>
        /// Null means no value. Lifted comparison makes null &lt; 0 false, so null passes; zero and
        /// positive amounts are stored, and negative ones throw.
        /// </summary>
        public decimal? vRG
        {
			get { return _vRG; }
            set {
				if (value < 0) throw new ArgumentOutOfRangeException("vRG", "Betrag muss >= 0.00 sein");
				_vRG = value;
				OnPropertyChanged("vRG");
			}
        }
        #endregion

        #region MWStSatz
        private decimal? _MWStSatz;
        /// <summary>
        /// Same rule as vRG: null and non-negative rates are accepted, negative rates throw.
        /// </summary>
        public decimal? MWStSatz
        {
            get { return _MWStSatz; }
            set {
				if (value < 0) throw new ArgumentOutOfRangeException("MWSt. Satz", "Prozentzahl muss >= 0.00 sein");
				_MWStSatz = value;
                OnPropertyChanged("MWStSatz");
            }
        }
        #endregion

        #region MengenTotal
		/// <summary>Wird in RechnenBruttoNetto berechnet </summary>
        [System.NonSerialized()]private decimal? _MengenTotal;
        /// <summary>
        /// Set by RechnenBruttoNetto: equal to Menge for every quantity type except 'W', where it
        /// becomes null.
        /// </summary>
        public decimal? MengenTotal
        {
            get { return _MengenTotal; }
            set { _MengenTotal = value;
                OnPropertyChanged("MengenTotal");
            }
        }
        #endregion

        #region MengenTotalGeplant
		/// <summary>Wird in RechnenBruttoNetto berechnet. Nullable setzen! </summary>
		[System.NonSerialized()] private decimal? _MengenTotalGeplant;
        /// <summary>
        /// Null means that no measurement line of a planned stage was found. RechnenBruttoNetto
        /// replaces Menge with this sum only when it is not null.
        /// </summary>
        public decimal? MengenTotalGeplant
        {
            get { return _MengenTotalGeplant; }
            set { _MengenTotalGeplant = value;
                OnPropertyChanged("MengenTotalGeplant");
            }
        }
        #endregion

        #region MengenTotalUnverrechnet
		/// <summary>Wird in RechnenBruttoNetto berechnet </summary>
		[System.NonSerialized()] private decimal _MengenTotalUnverrechnet;
        /// <summary>
        /// Sum of the measured quantities in stages that are not yet invoiced; RechnenBruttoNetto
        /// resets it to zero before adding.
        /// </summary>
        public decimal MengenTotalUnverrechnet
        {
            get { return _MengenTotalUnverrechnet; }
            set { _MengenTotalUnverrechnet = value;
                OnPropertyChanged("MengenTotalUnverrechnet");
            }
        }
        #endregion

        #region MengenTotalVerrechnet
		/// <summary>Wird in RechnenBruttoNetto berechnet </summary>
		[System.NonSerialized()] private decimal _MengenTotalVerrechnet;
        /// <summary>
        /// Sum of the measured quantities in invoiced stages.
        /// </summary>
        public decimal MengenTotalVerrechnet
        {
            get { return _MengenTotalVerrechnet; }
            set { _MengenTotalVerrechnet = value;
                OnPropertyChanged("MengenTotalVerrechnet");
            }
        }
        #endregion

        #region MengenTotalRechnung
		/// <summary>Wird in RechnenBruttoNetto berechnet </summary>
		[System.NonSerialized()] private decimal _MengenTotalRechnung;
        /// <summary>
        /// Sum of the quantities that are invoiced plus those not yet invoiced; planned stages are
        /// not included.
        /// </summary>
        public decimal MengenTotalRechnung
        {
            get { return _MengenTotalRechnung; }
            set { _MengenTotalRechnung = value;
                OnPropertyChanged("MengenTotalRechnung");
            }
        }
        #endregion

        #region Betrag
		/// <summary>Wird in RechnenBruttoNetto berechnet </summary>
		[System.NonSerialized()] private decimal _Betrag;
        /// <summary>
        /// Gross amount, Menge times PreisKV, and 0.00 for quantity type 'W'.
        /// </summary>
        public decimal Betrag
        {
            get { return _Betrag; }
            set { _Betrag = value;
                OnPropertyChanged("Betrag");
            }
        }
        #endregion

        #region BetragTotalUnverrechnet
		/// <summary>Wird in RechnenBruttoNetto berechnet </summary>
		[System.NonSerialized()] private decimal _BetragTotalUnverrechnet;
        public decimal BetragTotalUnverrechnet
        {
            get { return _BetragTotalUnverrechnet; }
            set { _BetragTotalUnverrechnet = value;
                OnPropertyChanged("BetragTotalUnverrechnet");
            }
        }
        #endregion

        #region BetragTotalVerrechnet
		/// <summary>Wird in RechnenBruttoNetto berechnet </summary>
		[System.NonSerialized()] private decimal _BetragTotalVerrechnet;
        public decimal BetragTotalVerrechnet
        {
            get { return _BetragTotalVerrechnet; }
            set { _BetragTotalVerrechnet = value;
                OnPropertyChanged("BetragTotalVerrechnet");
            }
        }
        #endregion

        #region BetragTotalRechnung
		/// <summary>Wird in RechnenBruttoNetto berechnet </summary>
		[System.NonSerialized()] private decimal _BetragTotalRechnung;
        public decimal BetragTotalRechnung
        {
            get { return _BetragTotalRechnung; }
            set { _BetragTotalRechnung = value;
                OnPropertyChanged("BetragTotalRechnung");
            }
        }
        #endregion

        #region Einzurechnen
		/// <summary>Wird in RechnenBruttoNetto berechnet </summary>
		[System.NonSerialized()] private bool _Einzurechnen;
        /// <summary>
        /// False only for the variant types Q, R and U. It decides whether RechnenBruttoNetto hands
        /// the amounts to the net calculation.
        /// </summary>
        public bool Einzurechnen
        {
            get { return _Einzurechnen; }
            set { _Einzurechnen = value;
                OnPropertyChanged("Einzurechnen");
            }
        }
        #endregion

        #region DifferenzBetrag
		/// <summary>Wird in RechnenBruttoNetto nicht berechnet </summary>
		[System.NonSerialized()] private decimal? _DifferenzBetrag;
        /// <summary>
        /// Nothing in this class assigns it apart from its own setter; the value must come from
        /// outside.
        /// </summary>
        public decimal? DifferenzBetrag
        {
            get { return _DifferenzBetrag; }
            set { _DifferenzBetrag = value;
                OnPropertyChanged("DifferenzBetrag");
            }
        }
        #endregion

        #region DifferenzBetragProzent
		/// <summary>Wird in RechnenBruttoNetto nicht berechnet </summary>
		[System.NonSerialized()] private decimal? _DifferenzBetragProzent;
        /// <summary>
        /// Same as DifferenzBetrag: set only from outside, with a change event on each assignment.
        /// </summary>
        public decimal? DifferenzBetragProzent
        {
            get { return _DifferenzBetragProzent; }
            set { _DifferenzBetragProzent = value;
                OnPropertyChanged("DifferenzBetragProzent");
            }
        }
        #endregion

        #endregion

        #region Methoden
        /// <summary>
        /// Uses the copy constructor: same position, a cloned PreisRelVB and no measurement lines.
        /// </summary>
        public object Clone()
        {
            return new Teilmenge(this);
        }

        /// <summary>
        /// Orders by SortNr alone, so equal numbers compare as 0. Any argument that is not an
        /// ITeilmenge, null included, throws ArgumentException.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is ITeilmenge)
            {
                return SortNr.CompareTo(((ITeilmenge)obj).SortNr);
            }
            throw new ArgumentException("Es können nur ITeilmenge Objekte verglichen werden");
        }

        /// <summary>
        /// s2 is the pattern and null counts as "". Without '*' the strings must match exactly and
        /// case-sensitively. With '*', s1 only has to match the pattern up to that point, and the
        /// rest of the pattern is ignored. " *" is looked for first, so "A1 *" also matches a bare
        /// "A1": the prefix ends at index 2, which "A1" reaches. "V*" matches "V12" through the
        /// prefix "V". A pattern of "*" matches everything, including an empty s1.
        /// </summary>
        public bool IsStringMatchTo(string s1, string s2)
        {
            if (s1 == null) s1 = "";
            if (s2 == null) s2 = "";
            int iStar = s2.IndexOf(" *");
            if (iStar < 0) iStar = s2.IndexOf("*");
            if (iStar < 0)
            {
                if (s1 != s2) return false;
            }
            else
            {
                if (s1.Length < iStar) return false;
                if (s1.Substring(0, iStar) != s2.Substring(0, iStar)) return false;
            }
            return true;
        }

		/// <summary>Vergleichen, ob die Parameter KostenArt, ObjPos, ElementArt, Nutzungsgliederung, Raumgliederung, VarGr und (Vergleich/ohne) EinrTyp gleich sind </summary>
        public bool IsKeyMatchTo(bool bDiffVB, ITeilmenge tm)
        {
            // tm acts as the pattern. If facility types are not to be kept apart, or the pattern
            // has no facility type, the six other codes must all match and EinrTyp is ignored.
            // Otherwise only EinrTyp is compared. PreisRelVB never takes part here. An empty
            // pattern code with no '*' matches only an empty code.
            if (!bDiffVB || string.IsNullOrEmpty(tm.EinrTyp))
            {
                if (!IsStringMatchTo(KostenArt, tm.KostenArt)) return false;
                if (!IsStringMatchTo(ObjPos, tm.ObjPos)) return false;
                if (!IsStringMatchTo(ElementArt, tm.ElementArt)) return false;
                if (!IsStringMatchTo(Nutzungsgliederung, tm.Nutzungsgliederung)) return false;
                if (!IsStringMatchTo(Raumgliederung, tm.Raumgliederung)) return false;
                if (!IsStringMatchTo(VarGr, tm.VarGr)) return false;
            }
            else if (bDiffVB && !string.IsNullOrEmpty(tm.EinrTyp))
            {
                if (!IsStringMatchTo(EinrTyp, tm.EinrTyp)) return false;
            }
            else return false;
            return true;
        }

		/// <summary>Vergleichen, ob die Parameter KostenArt, ObjPos, ElementArt, Nutzungsgliederung, Raumgliederung, VarGr und (Vergleich/ohne) EinrTyp gleich sind </summary>
        public int KeyCompareTo(ITeilmenge tm)
        {
            // Compares KeyMGL strings with string.CompareTo, which is culture-sensitive and,
            // unlike IsKeyMatchTo, also covers EinrTyp and the PreisRelVB number.
            return KeyMGL.CompareTo(tm.KeyMGL);
        }

		/// <summary>Vergleichen, ob die Parameter in mindestens einem Element von tmList auf den this-Parameter matchen. Positionsnummer ist irrelevant
		/// Die für Ausmasszeilen zuständige 7. Mengengliederung (/Einrichtungstyp) spielt hier keine Rolle </summary>
        public bool IsMatchingTo(ArrayList tmList)
        {
            // Stops at the first match, and an empty list gives false. Each element is cast to
            // ITeilmenge by foreach, so any other element type throws InvalidCastException.
            foreach (ITeilmenge tm in tmList)
            {
                if (this.IsKeyMatchTo(false, tm)) return true;
            }
            return false;
        }

        /// <summary>
        /// Maps both null and "" to null, so IsKeyEqualTo treats the two as equal. Upper-casing
        /// follows the current culture.
        /// </summary>
        private string ToUpper(string s)
        {
            if (string.IsNullOrEmpty(s)) return null;
            return s.ToUpper();
        }

		/// <summary>Vergleichen, ob die Parameter KostenArt, ObjPos, ElementArt, Nutzungsgliederung, Raumgliederung, VarGr, PreisRelVB, NachtragCode gleich sind </summary>
        public bool IsKeyEqualTo(ITeilmenge tm)
        {
            // Each code is compared only if at least one side has it, and then without regard to
            // case, with no wildcards. PreisRelVB must be missing on both sides or present on both
            // with the same Posnum. NachtragCode is compared exactly, though null and "" still
            // count as equal because the comparison is skipped when both are empty.
            if (!string.IsNullOrEmpty(KostenArt) || !string.IsNullOrEmpty(tm.KostenArt))
            {
                if (ToUpper(KostenArt) != ToUpper(tm.KostenArt)) return false;
            }
            if (!string.IsNullOrEmpty(ObjPos) || !string.IsNullOrEmpty(tm.ObjPos))
            {
                if (ToUpper(ObjPos) != ToUpper(tm.ObjPos)) return false;
            }
            if (!string.IsNullOrEmpty(ElementArt) || !string.IsNullOrEmpty(tm.ElementArt))
            {
                if (ToUpper(ElementArt) != ToUpper(tm.ElementArt)) return false;
            }
            if (!string.IsNullOrEmpty(EinrTyp) || !string.IsNullOrEmpty(tm.EinrTyp))
            {
                if (ToUpper(EinrTyp) != ToUpper(tm.EinrTyp)) return false;
            }
            if (!string.IsNullOrEmpty(Nutzungsgliederung) || !string.IsNullOrEmpty(tm.Nutzungsgliederung))
            {
                if (ToUpper(Nutzungsgliederung) != ToUpper(tm.Nutzungsgliederung)) return false;
            }
            if (!string.IsNullOrEmpty(Raumgliederung) || !string.IsNullOrEmpty(tm.Raumgliederung))
            {
                if (ToUpper(Raumgliederung) != ToUpper(tm.Raumgliederung)) return false;
            }
            if (!string.IsNullOrEmpty(VarGr) || !string.IsNullOrEmpty(tm.VarGr))
            {
                if (ToUpper(VarGr) != ToUpper(tm.VarGr)) return false;
            }
            if (PreisRelVB != null || tm.PreisRelVB != null)
            {
                if (PreisRelVB != null && tm.PreisRelVB != null)
                {
                    if (PreisRelVB.Posnum != tm.PreisRelVB.Posnum) return false;
                }
                else
                {
                    return false;
                }
            }
            if (!string.IsNullOrEmpty(NachtragCode) || !string.IsNullOrEmpty(tm.NachtragCode))
            {
                if (NachtragCode != tm.NachtragCode) return false;
            }
            return true;
        }

		/// <summary>Vergleichen, ob  die Parameter Menge, MengeEff, Ausmass, FertigAusgemessen, MengenArt, MWStSatz, NachtragCode, PreisArt, PreisKV, PreisWV  gleich sind
		/// aber ohne Key-Parameter KostenArt, ObjPos, ElementArt, EinrTyp, Nutzungsgliederung, Raumgliederung, VarGr, PreisRelVB </summary>
		public bool IsValuesEqualTo(ITeilmenge tm)
        {
            // Quantities, prices, types and tax values must match exactly. Any measurement line on
            // either side makes the result false. Reading Ausmass here also creates empty
            // collections on both objects.
            if (Menge != tm.Menge) return false;
            if (MengeEff != tm.MengeEff) return false;
            if ((Ausmass != null && Ausmass.CountAusmasszeilen > 0) || (tm.Ausmass != null && tm.Ausmass.CountAusmasszeilen > 0)) return false;
            if (FertigAusgemessen != tm.FertigAusgemessen) return false;
            if (MengenArt != tm.MengenArt) return false;
            // One rate null and the other set means unequal.
            if (MWStSatz == null && tm.MWStSatz != null || MWStSatz != null && tm.MWStSatz == null) return false;
            // The line above ensures that both rates have values here, so reading
            // tm.MWStSatz.Value is safe.
            if (MWStSatz.HasValue && MWStSatz.Value != tm.MWStSatz.Value) return false;
            if (NachtragCode != tm.NachtragCode) return false;
            if (PreisArt != tm.PreisArt) return false;
            if (PreisKV != tm.PreisKV) return false;
            if (PreisWV != tm.PreisWV) return false;
            // A missing vRG and a vRG of 0.00 count as different, because HasValue is compared as
            // well as the value.
            if (vRG.GetValueOrDefault() != tm.vRG.GetValueOrDefault() || vRG.HasValue != tm.vRG.HasValue) return false;
            return true;
        }

		/// <summary>Testen, ob sich diese Teilmenge für die übergebene Position sinnvoll verarbeiten lässt.
		/// Beim Setzen in DesignDevis Spalten Kostenart, ObjektPos, Elemente, EinrTyp, Nutzungsgl., Raumgl., Variantengr., Prüfung der bereits vorhandenen
		/// Beim Setzen in DesignDevis Spalte PreisrelVB Prüfung, ob es im zugehörigen Fenster bzw. im Devis existiert.
		/// Der Rückgabestring im Fehlerfall ist restriktiv eingestellt. Insbesondere ist Groß/Kleinschreibung relevant.</summary>
		public bool IsValid(IPosition pos, Positionen<DevisPosition> positionen, AllMGLDefs AllMGL, out string fehlermeldung, out int fehlercode)
        {
            // Returns true when the codes suit the position's level. Otherwise it returns false
            // with a message and a code. pos must not be null. Case duplicates give 9, wildcards
            // on a sub-position 1, a preliminary note outside the window 3, a note missing from
            // the document 4, facility type mixed with other codes 5, no codes at all 6, and a
            // level that allows no codes 7.
            fehlermeldung = "";
            fehlercode = 0;
            ePosLevel eLev = pos.Posnum.Level();
            if (eLev == ePosLevel.Unterposition || eLev == ePosLevel.Unterpositionsgruppe || eLev == ePosLevel.Unterpositionsuntergruppe)
            {
                if (AllMGL != null)
                {
                    Teilmenge tm = this;
                    string s = "";
                    // Each kind of code adds its own bit (1, 2, 4 … 64); for example duplicates in
                    // cost type and variant group sum to 65. The sum only decides whether to fail,
                    // and the reported code is always 9.
                    int i = 0;    // Fehlercode Accumulator 
                    if (AllMGL.KostenArtDefs.IsDuplicateNoCase(tm.KostenArt))
                    {
                        s += "\n'" + tm.KostenArt + "' ist bereits vorhanden mit anderer Gross/Klein-Schreibung";
                        i += 1;
                    }
                    if (AllMGL.ObjPosDefs.IsDuplicateNoCase(tm.ObjPos))
                    {
                        s += "\n'" + tm.ObjPos + "' ist bereits vorhanden mit anderer Gross/Klein-Schreibung";
                        i += 2;
                    }
                    if (AllMGL.ElementArtDefs.IsDuplicateNoCase(tm.ElementArt))
                    {
                        s += "\n'" + tm.ElementArt + "' ist bereits vorhanden mit anderer Gross/Klein-Schreibung";
                        i += 4;
                    }
                    if (AllMGL.EinrTypDefs.IsDuplicateNoCase(tm.EinrTyp))
                    {
                        s += "\n'" + tm.EinrTyp + "' ist bereits vorhanden mit anderer Gross/Klein-Schreibung";
                        i += 8;
                    }
                    if (AllMGL.NutzungsgliederungDefs.IsDuplicateNoCase(tm.Nutzungsgliederung))
                    {
                        s += "\n'" + tm.Nutzungsgliederung + "' ist bereits vorhanden mit anderer Gross/Klein-Schreibung";
                        i += 16;
                    }
                    if (AllMGL.RaumgliederungDefs.IsDuplicateNoCase(tm.Raumgliederung))
                    {
                        s += "\n'" + tm.Raumgliederung + "' ist bereits vorhanden mit anderer Gross/Klein-Schreibung";
                        i += 32;
                    }
                    if (AllMGL.VarGrDefs.IsDuplicateNoCase(tm.VarGr))
                    {
                        s += "\n'" + tm.VarGr + "' ist bereits vorhanden mit anderer Gross/Klein-Schreibung";
                        i += 64;
                    }
                    if (i > 0)
                    {
                        fehlermeldung = "Doppelter Schlüssel" + s;
                        fehlercode = 9;
                        return false;
                    }
				}
            }
            if (eLev == ePosLevel.Unterposition)
            {
                // Null codes concatenate as empty text, so s holds only the codes that are
                // present; any '*' among them makes the check fail.
                string s = KostenArt + ObjPos + ElementArt + Nutzungsgliederung + Raumgliederung + VarGr + EinrTyp;
                if (PreisRelVB != null) s += PreisRelVB.Posnum;
                if (s.Contains('*'))
                {
                    fehlermeldung = "Jokerzeichen (*) sind auf Unterpositionen nicht zulässig";
                    fehlercode = 1;
                    return false;
                }

                // The note must lie in the window allowed for this position number. If a position
                // list is given, the note must also exist in it.
                if (PreisRelVB != null)
                {
                    if (!PreisRelVB.IsPreisRelVBFenster(pos.Posnum))
                    {
                        fehlermeldung = "Preisrelevante Vorbemerkung ist ungültig";
                        fehlercode = 3;
                        return false;
                    }
                    if (positionen != null && positionen.GetPosition(PreisRelVB) == null)
                    {
                        fehlermeldung = "Preisrelevante Vorbemerkung existiert nicht im Devis";
                        fehlercode = 4;
                        return false;
                    }
                }
            }
            else if (eLev == ePosLevel.Unterpositionsgruppe || eLev == ePosLevel.Unterpositionsuntergruppe)
            {
                string s = "";
                // On group levels a sub-quantity is either a facility type alone or a combination
                // of the other six codes, and at least one of the two forms must be present.
                s +=  KostenArt + ObjPos + ElementArt + Nutzungsgliederung + Raumgliederung + VarGr;
                if (!string.IsNullOrEmpty(EinrTyp))
                {
                    if (!string.IsNullOrEmpty(s))
                    {
                        fehlermeldung = "Einrichtungstyp und die übrigen Mengengliederungen schliessen sich gegenseitig aus";
                        fehlercode = 5;
                        return false;
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(s))
                    {
                        fehlermeldung = "Leere Mengengliederungen sind als Vorbemerkungszuordnung nicht erlaubt";
                        fehlercode = 6;
                        return false;
                    }

                }
            }
            else
            {
                fehlermeldung = "Auf dieser Stufe der Nummernhierarchie sind keine Mengengliederungen erlaubt";
                fehlercode = 7;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only false is accepted. The marker is written to the field directly, so no range check,
        /// event or sibling update happens. IsUniformPreisKV then reports false until a price is
        /// set through PreisKV.
        /// </summary>
        public void SetIsUniformPreisKV( bool value )
        {
            if (value) throw new System.ArgumentException("nur false erlaubt", "value");
            _PreisKV = -1.00007E-28m;
        }
        #region RechnenBruttoNetto

        /// <summary>Berechnung der neuen DevisCore-Detailbeträge ausgehend von etappen-Informationen
        /// und Teilmengen-Werten zur Anzeige im DataGrid als Summe über der Teilmenge
        /// (Detailmengenbeträge kommen direkt aus der Etappenauswertung)
		/// Diese Routine berechnet alle unterordneten Summen- und Detailwerte</summary>
		public void RechnenBruttoNetto(EtappenListe etappen, Konditionen konditionen)
        {
            // Resets the computed totals first, so each call starts again. MengenTotalGeplant
            // starts as null, meaning "no planned line yet".
            MengenTotalGeplant = null;
            MengenTotalUnverrechnet = 0.000m;
            MengenTotalVerrechnet = 0.000m;
            MengenTotalRechnung = 0.000m;
            BetragTotalUnverrechnet = 0.00m;
            BetragTotalVerrechnet = 0.00m;
            BetragTotalRechnung = 0.00m;
            Ausmasszeile aZeile = null;
            Etappe etappe = null;

			// Ausmass never returns null, so etappen decides whether lines are counted. The list
			// itself is not read: each line brings its own stage.
			if (etappen != null && Ausmass != null)
			{
                for (int i = 0; i < Ausmass.CountAusmasszeilen; ++i)
                {
                    aZeile = Ausmass.GetAusmasszeile(i);
                    // Each line computes its own gross quantity before its Menge is added.
                    aZeile.RechnenBrutto();
                    // A line that points to another sub-quantity is reported in a message box, and
                    // its quantity is still counted.
                    if (aZeile.Teilmenge != this)
                    {
                        string sMessage = "";
                        if (Pos != null) sMessage = "\nPosition " + Pos.Posnum.ToString();
                        MessageBox.Show("inkonsistente Ausmasszeile: Nr. " + aZeile.ZeileNr.ToString() + "\nauf Teilmenge " + ToString() + sMessage);
                    }

                    etappe = aZeile.Etappe;
                    // Counted by stage status: planned stages feed the planned sum, stages not yet
                    // invoiced and invoiced stages feed their own sums and the invoice sum, and
                    // other statuses are left out. Example: 2.000 invoiced plus 3.000 not invoiced
                    // gives 2.000, 3.000 and an invoice sum of 5.000.
                    if (etappe.Status.Status == Abrechnungsstatus.eStatus.geplant)
                    {
                        if (MengenTotalGeplant == null) MengenTotalGeplant = 0.000m;
                        MengenTotalGeplant = MengenTotalGeplant + aZeile.Menge;
                    }

                    if (etappe.Status.Status == Abrechnungsstatus.eStatus.nicht_verrechnet)
                    {
                        MengenTotalUnverrechnet = MengenTotalUnverrechnet + aZeile.Menge;
                        MengenTotalRechnung = MengenTotalRechnung + aZeile.Menge;
                    }
                    if (etappe.Status.Status == Abrechnungsstatus.eStatus.verrechnet)
                    {
                        MengenTotalVerrechnet = MengenTotalVerrechnet + aZeile.Menge;
                        MengenTotalRechnung = MengenTotalRechnung + aZeile.Menge;
                    }
                }
            }

            // A null planned total means no planned measurement line was seen, and Menge is kept.
            // Otherwise Menge becomes the planned sum: lines of 2.500 and 1.500 set Menge to 4.000
            // through the setter, which notifies the position. A 'W' position has no quantity of
            // its own and keeps Menge at zero.
            if (MengenTotalGeplant != null && MengenArt != 'W')
            {
                if (Menge != MengenTotalGeplant.Value) Menge = MengenTotalGeplant.Value;
            }
            // Every type except 'W' sets Betrag to Menge times PreisKV; 4.000 × 12.50 gives
            // 50.00000, since decimal multiplication adds the scales. The stage totals use PreisKV
            // only when etappen was given. Q, R and U are left out of the net calculation. 'W'
            // keeps a zero amount, but its measured stage totals are still priced.
            switch (MengenArt)
            {
                    // Positionen, die in den Gesamtbetrag der Vorbemerkung eingerechnet sind
                case 'A':
                case 'B':
                case 'C':
                case 'D':
                    Betrag               = Menge * PreisKV;
					MengenTotal = Menge;
					if (etappen != null)
                    {
                        BetragTotalUnverrechnet = MengenTotalUnverrechnet * PreisKV;
                        BetragTotalVerrechnet = MengenTotalVerrechnet * PreisKV;
                        BetragTotalRechnung = MengenTotalRechnung * PreisKV;
                    }
                    Einzurechnen = true;
                    break;
                    // Primärvariantenpositionen, die in den Gesamtbetrag der Vorbemerkung eingerechnet sind
                case 'J':
                case 'K':
                case 'M':
					Betrag        = Menge * PreisKV;
					MengenTotal = Menge;
					if (etappen != null)
					{
						BetragTotalUnverrechnet     = MengenTotalUnverrechnet * PreisKV;
						BetragTotalVerrechnet     = MengenTotalVerrechnet * PreisKV;
						BetragTotalRechnung     = MengenTotalRechnung * PreisKV;
					}
					Einzurechnen = true;
                    break;
                // Variantenpositionen, die nicht in den Gesamtbetrag der Vorbemerkung eingerechnet sind
                case 'Q':
                case 'R':
                case 'U':
					Betrag        = Menge * PreisKV;
					MengenTotal = Menge;
					if (etappen != null)
					{
						BetragTotalUnverrechnet     = MengenTotalUnverrechnet * PreisKV;
						BetragTotalVerrechnet     = MengenTotalVerrechnet * PreisKV;
						BetragTotalRechnung     = MengenTotalRechnung * PreisKV;
					}
					Einzurechnen = false;
                    break;
                    // keine Teilmenge
                case 'W':
					Betrag        = 0.00m;
					MengenTotal = null;
					if (etappen != null)
					{
						BetragTotalUnverrechnet     = MengenTotalUnverrechnet * PreisKV;
						BetragTotalVerrechnet     = MengenTotalVerrechnet * PreisKV;
						BetragTotalRechnung     = MengenTotalRechnung * PreisKV;
					}
					Einzurechnen = true;
                    break;
                default:
                    // An unknown quantity type, such as '\0', throws here, after the totals above
                    // have already been reset.
                    throw new ArgumentOutOfRangeException("MengenArt");
            }

            decimal dBetrag = 0.00m;
            decimal dBetragTotalRechnungNetto = 0.00m;
            decimal dBetragTotalUnverrechnet = 0.00m;
            decimal dBetragTotalVerrechnet = 0.00m;
            // Only included sub-quantities go through the conditions, and each gross amount is
            // passed together with an out variable for its net result.
            if (konditionen != null && Einzurechnen)
            {
                konditionen.RechnenNetto(this, Betrag,
                                        out dBetrag,
                                        BetragTotalRechnung,
                                        out dBetragTotalRechnungNetto,
                                        BetragTotalUnverrechnet,
                                        out dBetragTotalUnverrechnet,
                                        BetragTotalVerrechnet,
                                        out dBetragTotalVerrechnet );
            }
        }
        #endregion RechnenBruttoNetto

        /// <summary>
        /// Colon-delimited summary of five codes. Usage, room and the preliminary note are left
        /// out. Example: KostenArt "K1" and VarGr "V1 A" give ":K1::::V1 A:". It is used in the
        /// message about an inconsistent measurement line.
        /// </summary>
        public override string ToString()
        {
            return ":" + KostenArt  + ":" + ObjPos  + ":" + ElementArt  + ":" + EinrTyp  + ":" + VarGr  + ":";
        }

        #endregion

        #region INotify Interface
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Public, so a position or other code can raise events for this object; nothing happens
        /// when there are no subscribers.
        /// </summary>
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
