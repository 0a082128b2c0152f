/*
 * Holds one pricing condition: its settings, the results of a calculation for each of four totals
 * (plain, Rechnung, Unverrechnet, Verrechnet), and a list of assignment links that limit where the
 * condition applies. Konditionen.RechnenReset sets the result properties to zero, and RechnenNetto
 * then adds to them. That order is required, because RechnenNetto reads .Value of these nullable
 * results. RechnenNetto calls IsLinkedTo and IsLinkedToTeilmenge to decide whether the condition
 * counts for a Teilmenge. Links are built by MakeLink and stored by AddLink, and instances compare
 * by ConditionID.
 */
using System;
using System.Collections;

namespace PRIDALOR.LANLAVIK
{
    /// <summary>
    /// entspricht der Column-Struktur der HANA CRB.Kondition
    /// </summary>
    [Serializable]
    public class Kondition : IKondition, IComparable, ICloneable
    {

        #region Felder
        /// <summary>
        /// These per-total result fields are excluded from serialization, so a deserialized
        /// instance has them null until RechnenReset runs; the copy constructor leaves them null as
        /// well.
        /// </summary>
        [NonSerialized]
        private decimal? _NetConditionValueRechnung;
        [NonSerialized]
        private decimal? _NetConditionValueUnverrechnet;
        [NonSerialized]
        private decimal? _NetConditionValueVerrechnet;
        [NonSerialized]
        private decimal? _NetConditionValuePRechnung;
        [NonSerialized]
        private decimal? _NetConditionValuePUnverrechnet;
        [NonSerialized]
        private decimal? _NetConditionValuePVerrechnet;
        [NonSerialized]
        private decimal? _ConditionAmountRechnung;
        [NonSerialized]
        private decimal? _ConditionAmountUnverrechnet;
        [NonSerialized]
        private decimal? _ConditionAmountVerrechnet;
        [NonSerialized]
        private decimal? _GrossConditionValueRechnung;
        [NonSerialized]
        private decimal? _GrossConditionValueUnverrechnet;
        [NonSerialized]
        private decimal? _GrossConditionValueVerrechnet;
        #endregion

        #region Eigenschaften
        public eKonditionArt ConditionType { get; set; }

        public int ConditionID { get; set; }

        public int Level { get; set; }

        /// <summary>
        /// Null or 0 makes RechnenNetto use the incoming gross total as its base; otherwise it is a
        /// 1-based index into the running totals of the conditions processed earlier, so RefLevel 2
        /// uses the total after the second condition and must not point past the conditions already
        /// processed.
        /// </summary>
        public int? RefLevel { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// RechnenNetto adds this condition's amount to the running total only when this is "+";
        /// any other value carries the previous total forward but still accumulates
        /// ConditionAmount.
        /// </summary>
        public string Considered { get; set; }

        public decimal? NetConditionValue { get; set; }

        public decimal? NetConditionValueRechnung
        {
            get { return _NetConditionValueRechnung; }
            set { _NetConditionValueRechnung = value; }
        }

        public decimal? NetConditionValueUnverrechnet
        {
            get { return _NetConditionValueUnverrechnet; }
            set { _NetConditionValueUnverrechnet = value; }
        }

        public decimal? NetConditionValueVerrechnet
        {
            get { return _NetConditionValueVerrechnet; }
            set { _NetConditionValueVerrechnet = value; }
        }

        /// <summary>
        /// For a non-percentage condition, a nonzero value spreads ConditionValue proportionally,
        /// e.g. 50 / 1000 * tm.Betrag 200 = 10; zero means the full ConditionValue is taken.
        /// </summary>
        public decimal? NetConditionValueP { get; set; }

        public decimal? NetConditionValuePRechnung
        {
            get { return _NetConditionValuePRechnung; }
            set { _NetConditionValuePRechnung = value; }
        }

        public decimal? NetConditionValuePUnverrechnet
        {
            get { return _NetConditionValuePUnverrechnet; }
            set { _NetConditionValuePUnverrechnet = value; }
        }

        public decimal? NetConditionValuePVerrechnet
        {
            get { return _NetConditionValuePVerrechnet; }
            set { _NetConditionValuePVerrechnet = value; }
        }

        public decimal ConditionValue { get; set; }

        public decimal? ConditionAmount { get; set; }

        public decimal? ConditionAmountRechnung
        {
            get { return _ConditionAmountRechnung; }
            set { _ConditionAmountRechnung = value; }
        }

        public decimal? ConditionAmountUnverrechnet
        {
            get { return _ConditionAmountUnverrechnet; }
            set { _ConditionAmountUnverrechnet = value; }
        }

        public decimal? ConditionAmountVerrechnet
        {
            get { return _ConditionAmountVerrechnet; }
            set { _ConditionAmountVerrechnet = value; }
        }

        /// <summary>
        /// "%" makes RechnenNetto take ConditionValue as a percentage of the base, e.g. base 200
        /// and value 5 give 10; any other value is treated as an amount.
        /// </summary>
        public string CalcType { get; set; }

        public decimal? GrossConditionValue { get; set; }

        public decimal? GrossConditionValueRechnung
        {
            get { return _GrossConditionValueRechnung; }
            set { _GrossConditionValueRechnung = value; }
        }

        public decimal? GrossConditionValueUnverrechnet
        {
            get { return _GrossConditionValueUnverrechnet; }
            set { _GrossConditionValueUnverrechnet = value; }
        }

        public decimal? GrossConditionValueVerrechnet
        {
            get { return _GrossConditionValueVerrechnet; }
            set { _GrossConditionValueVerrechnet = value; }
        }

        public DateTime? ValidDate { get; set; }

        public int? ValidPeriod { get; set; }

        public eKonditionPflicht Pflicht { get; set; }
        #endregion

        #region Konstrutoren
        public Kondition() { Pflicht = eKonditionPflicht.WertFrei; }
        public Kondition(Kondition that)
        {
            ConditionType = that.ConditionType;
            ConditionID = that.ConditionID; Level = that.Level; RefLevel = that.RefLevel; Name = that.Name; Considered = that.Considered;
            NetConditionValue = that.NetConditionValue; NetConditionValueP = that.NetConditionValueP; ConditionValue = that.ConditionValue; ConditionAmount = that.ConditionAmount; CalcType = that.CalcType; GrossConditionValue = that.GrossConditionValue;
            ValidDate = that.ValidDate; ValidPeriod = that.ValidPeriod; Pflicht = that.Pflicht;
            // LinkList is already created by its field initializer; the new list holds the same
            // link objects as the source, so changing a link affects both.
            for (int i = 0; i < that.LinkList.Count; i++) LinkList.Add(that.LinkList[i]);
        }
        #endregion

        #region "ICloneable Members"
        public Object Clone()
        {
            return new Kondition(this);
        }
        #endregion

        #region "IComparable Members"
        /// <summary>
        /// Orders by ConditionID only, which ArrayList.Sort in Konditionen.SortByID relies on; null
        /// or any non-IKondition argument throws ArgumentException.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is IKondition)
            {
                IKondition co = (IKondition)obj;
                return this.ConditionID.CompareTo(co.ConditionID);
            }
            else throw new ArgumentException("Es können nur IKondition Objekte verglichen werden");
        }
        #endregion

        /// <summary>
        /// ermöglicht eine vereinfachte Darstellung des Objektes 
        /// für Ausgabe der Konditionen rein als Text
        /// </summary>
        public override string ToString()
        {
            // For ConditionID 7 and Name "Rabatt" this gives "7:Rabatt".
            return this.ConditionID.ToString() + ":" + this.Name;
        }

        /// <summary>
        /// Holds the assignment links; an empty list means the condition applies to every position
        /// and Teilmenge.
        /// </summary>
        ArrayList LinkList = new ArrayList();


        /// <summary>
        /// gibt die Anzahl der Zuordnungen zurück
        /// </summary>
        public int CountLink
        {
            get { return LinkList.Count; }
        }

        /// <summary>
        /// fügt ein  Konditionszuordnung Objekt zu 
        /// </summary>
        /// <param name="link"> die zuzuordnende Konditionszuordnung</param>
        public bool AddLink(object link)
        {
            // Accepts any object and always returns true; entries must be Konditionszuordnung,
            // because IsLinkedTo casts each one with as and then reads its lists.
            LinkList.Add(link);
            return true;
        }

        /// <summary>
        /// Builds a link limited to the Teilmenge's position number and to the Teilmenge itself,
        /// without storing it; PosnumList is assumed to exist after construction, while
        /// TeilmengeList is created when null.
        /// </summary>
        public Konditionszuordnung MakeLink(Teilmenge tm)
        {
            Konditionszuordnung koz = new Konditionszuordnung();
            koz.PosnumList.Add(tm.Pos.Posnum);
            if (koz.TeilmengeList == null) koz.TeilmengeList = new ArrayList();
            koz.TeilmengeList.Add(tm);
            return koz;
        }

        /// <summary>
        /// ordnet die Kondition einer Teilmenge direkt zu
        /// dies ist in der Rechnung unzulässig!
        /// </summary>
        public bool AddLink(Teilmenge tm)
        {
            AddLink(MakeLink(tm));
            return true;
        }

        public bool IsLinkedToTeilmenge
        {
            get
            {
                // Only the first link is inspected; with no links GetLink returns null and the
                // result is false.
                Konditionszuordnung koz = GetLink(0) as Konditionszuordnung;
                return (koz != null && koz.IsLinkedToTeilmenge);
            }
        }

        /// <summary>
        /// gibt die Konditionszuordnung zum Index zurück
        /// </summary>
        /// <param name="idx">der gewünschte Index</param>
        public object GetLink(int idx)
        {
            // Out-of-range indexes, including negatives, return null instead of throwing.
            if (idx > -1 && idx < LinkList.Count)
            {
                return LinkList[idx];
            }
            else return null;
        }


        /// <summary>
        /// löscht alle Verknüpfungen
        /// </summary>
        public void ClearLinks()
        {
            LinkList.Clear();
        }

        public bool IsLinkedTo(IPositionsnummer num, ITeilmenge tm)
        {
            Konditionszuordnung koz;
            bool ok = false;
            bool matchPos = false;
            bool matchTeilm = false;

            // No links means no restriction, so every position and Teilmenge match.
            if (LinkList.Count == 0) return true;

            for (int i = 0; i < LinkList.Count; i++)
            {
                koz = LinkList[i] as Konditionszuordnung;
                // A null or empty position list matches anything; a null num matches only in that
                // case.
                matchPos = (koz.PosnumList == null) || (koz.PosnumList.Count == 0) || (((num != null) && num.IsMatchingTo(koz.PosnumList)));
                // tm is only dereferenced when the link lists Teilmengen, so a null tm works only
                // for links without them.
                matchTeilm = (koz.TeilmengeList == null) || (koz.TeilmengeList.Count == 0) || (tm.IsMatchingTo(koz.TeilmengeList));

                // One link matching both position and Teilmenge is enough; e.g. a link with an
                // empty position list and a Teilmenge list that does not match tm fails here, and
                // the loop moves on to the next link.
                if (matchPos)
                {
                    if (matchTeilm)
                    {
                        ok = true;
                        break;
                    }
                }
            }
            return ok;
        }
    }
}
