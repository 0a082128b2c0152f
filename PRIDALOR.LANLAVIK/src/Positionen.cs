/*
 * Holds the positions of one document in an observable list sorted by position number and offers
 * insertion, lookup, removal, binary search, hierarchy navigation and search over them.
 * AddNewPosition sets the position's Parent and stores it under its Posnum. It also subscribes the
 * position's TeilmengenChanged event, so sub-quantity changes are forwarded through
 * UpdatePosition_Teilmengen to UpdateNotification, and then it announces the new position and
 * raises a Reset on the list. Removal raises RemoveNotification before the entry leaves the list.
 * Index and number lookups share the list order, which GetBestMatchingPosition searches binarily
 * and on which GetHierarchie and Find build to collect the ancestors and children of a position.
 * SuspendUpdateCollection and ResumeUpdateCollection bracket bulk loads so that
 * UpdateCollectionNotification fires once at the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Xml.Serialization;

namespace PRIDALOR.LANLAVIK
{
    /// <summary>
    /// ViewModel für die Liste der verfügbaren Positionen
    /// </summary>
    /// <typeparam name="TPosition"></typeparam>
    [Serializable()]
    public class Positionen<TPosition> : IPositionen<TPosition> where TPosition : IPosition , new()
    {
        #region members

        /// <summary>
        /// Dokument
        /// </summary>
        private IDokument parent;
        /// <summary>
        /// Liste mit allen Positionen als Notification Liste zur direkten Anzeige
        /// Liste muss vom angezeigten Kontrol unterstützt werden
        /// </summary>
        private ObservableSortedList<IPositionsnummer, TPosition> posListe;

        #endregion members

        #region constructor

        #region public constructor

        /// <summary>
        /// Konstuktor
        /// </summary>
        /// <param name="dok"></param>
        public Positionen(IDokument dok)
        {
            // The document is kept only to be handed on: AddPosition writes it into the Parent of
            // every position it stores.
            this.parent = dok;
            // The list starts empty and is keyed by the position number. The binary search in
            // GetBestMatchingPosition relies on its values being in ascending Posnum order by
            // CompareTo.
            this.posListe = new ObservableSortedList<IPositionsnummer, TPosition>();
        }

        #endregion public constructor

        #endregion constructor

        #region properties


        /// <summary>
        /// Parent liefert das aktuelle Dokument, in dem diese Positionen eingebettet sind
        /// </summary>
        public IDokument Parent
        {
            get { return parent; }
        }

        /// <summary>
        /// sortierte Liste der Positionen
        /// </summary>
        public ObservableSortedList<IPositionsnummer, TPosition> SortedListe
        {
            get
            {
                // The live list is returned, so callers that change it bypass AddPosition and its
                // event subscription.
                return this.posListe;
            }

            set
            {
                // Replacing the list leaves the TeilmengenChanged subscriptions that AddPosition
                // made on positions of the old list in place.
                this.posListe = value;
            }
        }

        /// <summary>
        /// Liste der Positionen
        /// </summary>
        public System.Collections.Generic.IList<TPosition> Liste
        {
            // Values shares its index order with the keys, so an index from IndexOf can be used
            // directly with GetPosition(int).
            get { return this.posListe.Values; }
        }

        /// <summary>
        /// EditedPosition liefert die Position, die ggf zuletzt mittels EditPosition ausgewählt und ausgeliefert wurde.
        /// </summary>
        private TPosition EditedPosition { get; set; }

        #endregion properties

        #region methods

        /// <summary>
        /// Anzahl der Positionen
        /// </summary>
        public int Count
        {
            get { return posListe.Count; }
        }

        /// <summary>
        /// Index der Position liefern
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        public int IndexOf(TPosition pos)
        {
            // The index is looked up by pos.Posnum, not by object identity, so another object
            // carrying the same number gets the index of the stored one.
            return posListe.IndexOfKey(pos.Posnum);
        }

        /// <summary>
        /// Hinzufügen einer Position
        /// </summary>
        /// <param name="p"></param>
        /// <returns>true falls es geklappt hat, false bei einer Fehlermeldung</returns>
        private bool AddPosition(TPosition p)
        {
            // The result stays true unless any step inside the try block throws.
            bool success = true;

            try
            {
                // Parent is set before the insertion, so a position whose Add fails still points
                // at this document.
                p.Parent = this.Parent;

                // Any exception from Add, for instance for a key the list rejects, is caught below
                // and becomes false. In that case the handler below is never subscribed.
                this.posListe.Add(p.Posnum, p);

                // Änderungen der Teilmengen melden, ohne doppelte Registrierung
                p.TeilmengenChanged -= new NotificationPos(this.UpdatePosition_Teilmengen);
                // Removing first and then adding keeps exactly one subscription if the same
                // position is added again. Removing a handler that was never subscribed has no
                // effect, and delegates built from the same method and target compare equal.
                p.TeilmengenChanged += new NotificationPos(this.UpdatePosition_Teilmengen);
            }
            catch (Exception)
            {
                // The exception itself is dropped; callers only see false.
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Forwards a change of the sub-quantities of a position to the UpdateNotification
        /// subscribers. Without a subscriber there is nothing to forward and the result is true.
        /// </summary>
        public bool UpdatePosition_Teilmengen(IPosition pos, string property)
        {
            // Meldung weiterleiten
            if (UpdateNotification != null)
            {
                // With several subscribers, the return value of the last one invoked is what comes
                // back.
                return UpdateNotification(pos, property);
            }
            return true;
        }

        /// <summary>
        /// Füge Position ein
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        public bool AddNewPosition(TPosition pos)
        {
            bool ret = AddPosition(pos);
            if (ret)
            {
                // melden, daß diese Position neu eingefügt wurde
                if (UpdateNotification != null)
                {
                    // An empty property string marks a newly inserted position rather than a
                    // changed property. The subscriber's answer replaces ret, so false here makes
                    // the method return false although the position stays in the list. The Reset
                    // that follows is raised whenever the insertion itself succeeded.
                    ret = UpdateNotification(pos, "");
                }
                // bewirkt, daß alle Observer (GUI) die Änderungen und hinzugefügte Position anzeigen
                this.posListe.OnCollectionChanged(NotifyCollectionChangedAction.Reset);
            }
            return ret;
        }

        /// <summary>
        /// Erstelle neue leere Position mit gegebener Posnum und einfügen in Liste
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        public TPosition AddNewPosition(IPositionsnummer num)
        {
            // Neue Position erzeugen und einfügen
            TPosition pos = new TPosition();
            // The number has to be set before inserting, because AddPosition takes the key from
            // Posnum at that moment.
            pos.Posnum = num;
            bool ret = AddNewPosition(pos);
            if (ret)
            {
                return pos;
            }
            // A failed insertion yields the default value (null for reference types); the
            // discarded object's Parent has already been set by AddPosition.
            return default(TPosition);
        }


        /// <summary>
        /// Position zur Posnum liefern oder null falls nicht vorhanden
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        public TPosition GetPosition(IPositionsnummer num)
        {
            TPosition pos = default(TPosition);
            // When the number is absent, TryGetValue leaves pos at its default, so the caller gets
            // null for reference types.
            posListe.TryGetValue(num, out pos);
            return pos;
        }

        /// <summary>
        /// Position an Listenposition idx liefern
        /// </summary>
        /// <param name="idx"></param>
        /// <returns></returns>
        public TPosition GetPosition(int idx)
        {
            try
            {
                // Values is indexed by list position, which is the sort order of the numbers.
                return posListe.Values[idx];
            }
            catch
            {
                // Any failure on the index, such as one outside 0..Count-1, is turned into an
                // ArgumentException whose parameter name is the string "GetPosition(idx)".
                throw new ArgumentException("Index ungültig", "GetPosition(idx)");
            }
        }

        /// <summary>
        /// Liefert Position, deren Posnum größer oder gleich num ist und deren Nummer kleiner oder gleich limit ist.
        /// Position wird mittels binärer Suche in Positons-Liste gesucht.
        /// </summary>
        /// <param name="num"></param>
        /// <param name="limit"></param>
        public TPosition GetBestMatchingPosition(IPositionsnummer num, IPositionsnummer limit)
        {
            // Lower-bound search: it finds the first index whose Posnum is at least num, or the
            // last index if every stored number is smaller. Example with stored numbers 100, 200,
            // 300 and num 150: lo=0, hi=2; mid=1 gives 200>=150, so hi=1; mid=0 gives 100<150, so
            // lo=1; the loop stops and the candidate is 200. With limit 199 the result is null;
            // with limit null it is 200.
            TPosition pos = default(TPosition);

            // binäre Suche nach gewünschter Position
            int lo = 0;
            // On an empty list hi is -1, so the loop is skipped, the check below fails and the
            // result is the default.
            int hi = this.Count - 1;
            // The loop runs while lo<hi, not lo<=hi, because hi itself is always a valid
            // candidate; it ends with lo == hi.
            while (lo < hi)
            {
                // The midpoint rounds down, so mid < hi and either branch shrinks the range.
                int mid = (lo + hi) / 2;
                IPositionsnummer posnumMid = this.GetPosition(mid).Posnum;
                if (posnumMid.CompareTo(num) >= 0)
                {
                    hi = mid;
                }
                else
                {
                    lo = mid + 1;
                }
            }

            if (hi >= 0)
            {
                // If num is greater than every stored number, hi ends on the last index and the
                // check below rejects it. Example: num 400 with 100, 200, 300 ends on 300, which
                // is less than 400, so the result is null.
                pos = GetPosition(hi);

                // falls die gefundene Position vor num liegt --> Ergebnis ist leer
                if (pos.Posnum.CompareTo(num) < 0)
                {
                    pos = default(TPosition);
                }
                // falls die gefundene Position hinter limit liegt --> Ergebnis ist leer
                else if (limit != null && pos.Posnum.CompareTo(limit) > 0)
                {
                    // A null limit means no upper bound, so only the lower check applies.
                    pos = default(TPosition);
                }
            }

            return pos;
        }


        /// <summary>
        /// Merkt sich bei Devis-Positionen eine geklonte Kopie der ausgewählten Position.
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        public bool EditPosition(ref TPosition pos)
        {
            // Only an exact DevisPosition type clones; for every TPosition the method returns true
            // and does not reassign pos.
            if (typeof(TPosition) == typeof(DevisPosition))
            {
                // The cast through object back to TPosition is valid because the check above makes
                // TPosition exactly DevisPosition; the clone is kept in EditedPosition.
                EditedPosition = (TPosition) (pos as DevisPosition).Clone();
            }
            return true;
        }
        #endregion methods

        #region notification

        /// <summary>
        /// UpdateCollectionNotification
        /// </summary>
        [field: NonSerialized()]
        public event NotificationCollection UpdateCollectionNotification;
        /// <summary>
        /// Bei Aufruf von SuspendUpdateCollection nicht auf UpdateCollectionNotification reagieren
        /// Wird bei Bulk-Ladung von Werten gebraucht.
        /// </summary>
        private bool bSuspendUpdateCollection = false;

        /// <summary>
        /// Notification on UpdateCollection aussetzen. Wird bei Bulk-Ladungen von Werten benötigt.
        /// </summary>
        public void SuspendUpdateCollection()
        {
            // A single flag, not a counter: any number of Suspend calls is ended by one Resume.
            this.bSuspendUpdateCollection = true;
        }

        /// <summary>
        /// Notification on UpdateCollection wieder aktiv.
        /// </summary>
        public void ResumeUpdateCollection()
        {
            // Only a Resume that follows a Suspend sends the catch-up notification, so repeated
            // Resume calls fire once.
            if (this.bSuspendUpdateCollection == true)
            {
                this.bSuspendUpdateCollection = false;
                this.OnCollectionUpdated();
            }
        }

        /// <summary>
        /// Calls made while suspended are dropped, not queued; ResumeUpdateCollection makes up for
        /// them with one call.
        /// </summary>
        public void OnCollectionUpdated()
        {
            // trigger event/notification
            if (this.UpdateCollectionNotification != null && this.bSuspendUpdateCollection == false)
            {
                this.UpdateCollectionNotification();
            }
        }

        /// <summary>
        /// Registrieren für Update einer Position
        /// </summary>
        [field: NonSerialized()]
        public event NotificationPos UpdateNotification;

        /// <summary>
        /// Update der gegebenen Position, z.B. nach Änderung von Mengen
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="property"></param>
        /// <returns></returns>
        public bool UpdatePosition(TPosition pos, string property)
        {
            // trigger event/notification
            if (UpdateNotification != null)
            {
                // The subscribers' return value is ignored here, so UpdatePosition returns true
                // whatever they answer.
                UpdateNotification(pos, property);
            }

            // The collection notification comes after the position notification and is swallowed
            // while updates are suspended.
            this.OnCollectionUpdated();

            return true;
        }

        /// <summary>
        /// Registrieren für Remove einer Position
        /// </summary>
        [field: NonSerialized()]
        public event NotificationNum RemoveNotification;

        /// <summary>
        /// Lösche Position
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        public bool RemovePosition(IPositionsnummer num)
        {
            // trigger event/notification
            if (RemoveNotification != null)
            {
                // The notification is raised before the removal, so subscribers can still find the
                // position through GetPosition. It is raised even when num is not in the list.
                RemoveNotification(num);
            }

            // ret reports whether an entry with this number was actually removed.
            bool ret = posListe.Remove(num);

            // bewirkt, daß alle Observer (GUI) die Änderungen anzeigen
            this.posListe.OnCollectionChanged(NotifyCollectionChangedAction.Reset);

            // The Reset above is raised even when nothing was removed.
            return ret;
        }

        /// <summary>
        /// Mehrerer Positionen löschen
        /// </summary>
        /// <param name="loeschen"></param>
        /// <returns></returns>
        public bool RemovePositionRange(System.Collections.Generic.IList<TPosition> loeschen)
        {
            // ret turns false as soon as one removal fails, but the loop goes on with the
            // remaining positions.
            bool ret = true;

            // disable notifications for removal
            this.posListe.SuspendCollectionChangedNotification();

            // remove all
            foreach (TPosition pos in loeschen)
            {
                // Every call to RemovePosition raises its own RemoveNotification and list Reset;
                // the Resets happen between the list's Suspend and Resume calls.
                if (!RemovePosition(pos.Posnum))
                    ret = false;
            }

            // enable notifications for removal
            this.posListe.ResumeCollectionChangedNotification();

            // If loeschen is empty, no removal runs and the result is true.
            return ret;
        }

        #endregion notification

        #region hierarchie

        /// <summary>
        /// Results are delivered only by appending to ueber (ancestors) and unter (descendants); a
        /// null collection skips that half, and an entry already in it is not added twice. The
        /// returned count is 0 on every path. bNextLevelOnly limits descendants to the next level
        /// by building candidate numbers from text; otherwise the whole range below position is
        /// collected.
        /// </summary>
        public int GetHierarchie(string text, TPosition position, ref ObservableCollection<TPosition> ueber, ref ObservableCollection<TPosition> unter, bool bNextLevelOnly)
        {
            // nErgebnisse is never changed, so both return statements give 0.
            int nErgebnisse = 0;

            // pos and posnum are reused as scratch values by every branch below.
            TPosition pos = default(TPosition);
            IPositionsnummer posnum = null;

            // kompletten Suchpfad nach oben bestimmen, also Liste der Elemente, in denen das Element position selber enthalten ist
            if (ueber != null)
            {
                // eBKP Elemente
                if (typeof(TPosition) == typeof(eBKPPosition))
                {
                    // von der obersten Ebene bis eine Ebene über position
                    for (eBkpLevel l = eBkpLevel.maingroup; l <= position.Posnum.BkpLevel() - 1; l++)
                    {
                        // Walks from the top eBKP level down to the level just above position and
                        // converts the number to each of these levels. If position is already at
                        // the top level, the loop body does not run.
                        posnum = position.Posnum.ToBkpLevel(l);

                        // The != compares the two IPositionsnummer references.
                        if (posnum != position.Posnum)
                        {
                            pos = GetPosition(posnum);

                            if (pos != null && !ueber.Contains(pos))
                            {
                                ueber.Add(pos);
                            }
                        }
                    }
                }
                else
                {
                    // ePosLevel-Elemente
                    ePosLevel level_ueber_min;
                    // The top level for the ancestor walk depends on the position type. Any other
                    // type throws before anything is added to ueber.
                    if (typeof(TPosition) == typeof(KapitelPosition))
                    {
                        // KP
                        level_ueber_min = ePosLevel.Kapitelgruppe;
                    }
                    else if (typeof(TPosition) == typeof(KatalogPosition))
                    {
                        // KA
                        level_ueber_min = ePosLevel.Abschnitt000;
                    }
                    else if (typeof(TPosition) == typeof(DevisPosition))
                    {
                        // DV
                        level_ueber_min = ePosLevel.Kapitelgruppe;
                    }
                    else
                    {
                        throw new ArgumentException("TPosition Typ wird hier nicht unterstützt");
                    }

                    // Enum minus one gives the level directly above position; when that lies below
                    // level_ueber_min, the loop does not run.
                    ePosLevel level_ueber_max = position.Posnum.Level() - 1;

                    for (ePosLevel l = level_ueber_min; l <= level_ueber_max; l++)
                    {
                        // ToLevel with '0' fills the digits beyond level l with zeros, which gives
                        // the ancestor number at that level.
                        posnum = position.Posnum.ToLevel(l, '0');

                        if (posnum != null && posnum != position.Posnum)
                        {
                            if (typeof(TPosition) == typeof(KapitelPosition))
                            {
                                // Chapter entries need not sit exactly on the zero-filled number.
                                // The first stored position from posnum up to the first three
                                // characters followed by "999" is taken instead.
                                pos = GetBestMatchingPosition(posnum, new Positionsnummer(posnum.Posnum.Substring(0, 3) + "999"));
                            }
                            else if (typeof(TPosition) == typeof(KatalogPosition))
                            {
                                pos = GetPosition(posnum);
                            }
                            else if (typeof(TPosition) == typeof(DevisPosition))
                            {
                                pos = GetPosition(posnum);
                            }

                            // An ancestor that is missing from the list is skipped.
                            if (pos != null && !ueber.Contains(pos))
                            {
                                ueber.Add(pos);
                            }
                        }
                    }
                }
            }

            // Elemente unterhalb der Position bestimmen
            if (unter != null)
            {
                // sucht alle Untergruppen aller Ebenen
                if (!bNextLevelOnly)
                {
                    // The full subtree is everything from position's own number up to max_posnum,
                    // collected in list order.
                    IPositionsnummer max_posnum = null;
                    string Text_DV = "";

                    // DV - Suchanfrage für Kapitel wegnehmen
                    if (typeof(TPosition) == typeof(DevisPosition))
                    {
                        // For Devis positions, the first three characters of text are the chapter
                        // and are cut off before the range is built. The original text stays in
                        // Text_DV.
                        Text_DV = text;
                        if (text.Length >= 3)
                        {
                            text = text.Substring(3); // nur den DV-Rest-Text für die Suche nach den Positionen "unter" anwenden
                        }
                    }

                    // A short remaining text narrows the upper bound; an empty or long text falls
                    // back to the bound of position's own level.
                    if (text.Length > 0 && text.Length < 6)
                    {
                        string szMax;
                        // Text_DV of length 1 or 2 leaves text uncut, and the bound is the text
                        // padded with '9' to 12 characters, for example "01" gives "019999999999".
                        // A Text_DV of exactly 3 leaves text empty, so this branch is not reached.
                        if (Text_DV.Length > 0 && Text_DV.Length <= 3)
                        {
                            // nur Kapitel angegeben: alle Positionen im Kapitel finden
                            szMax = text.PadRight(12, '9');
                        }
                        else
                        {
                            // Example: position number starting "123000" and text "45" give
                            // "123000" + "459999", so only numbers starting 12300045 are covered.
                            szMax = position.Posnum.Posnum.Substring(0, 6) + text.PadRight(6, '9');
                        }

                        max_posnum = new Positionsnummer(szMax);
                    }
                    else
                    {
                        ePosLevel l = position.Posnum.Level();
                        // ToLevel with '9' gives the highest number below position at its own
                        // level.
                        max_posnum = position.Posnum.ToLevel(l, '9');
                    }

                    // The walk starts at the first stored number not below position's own number,
                    // so position itself is included if it is stored.
                    pos = GetBestMatchingPosition(position.Posnum, max_posnum);

                    if (pos != null)
                    {
                        int i = this.IndexOf(pos);

                        // The loop runs while i < Count. After the last element, i equals Count,
                        // pos keeps its value and the condition ends the loop.
                        while (i + 1 <= this.Count && pos.Posnum.CompareTo(max_posnum) <= 0)
                        {
                            if (!unter.Contains(pos))
                            {
                                unter.Add(pos);
                            }

                            i++;

                            if (i + 1 <= this.Count)
                            {
                                pos = GetPosition(i);
                            }
                        }
                    }
                }
                else
                {
                    // es wird jeweils nur eine Ebene unter position gesucht
                    int level_filter, minval;
                    // eBKP children: a candidate number is built for each possible character at
                    // the index given by minval, and each candidate is looked up exactly.
                    if (typeof(TPosition) == typeof(eBKPPosition))
                    {
                        // ordne level (eBkpLevel) entsprechenden char zu, um hieraus den String für den Filter zusammenzubauen
                        int cmin, cmax;
                        int maxch = char.ConvertToUtf32("Z", 0);
                        int minch = char.ConvertToUtf32("A", 0);

                        eBkpLevel l = position.Posnum.BkpLevel();
                        // Which character index is varied and its range depend on the level:
                        // letters A–Z at index 0, digits 1–9 at index 1, 1–10 at index 2 with 10
                        // written as 'a', and 1–9 at index 3. Deeper levels make a single pass
                        // with c = 0.
                        if (l < eBkpLevel.element)
                        {
                            cmin = minch;
                            cmax = maxch;
                            minval = 0;
                        }
                        else if (l < eBkpLevel.subelement)
                        {
                            cmin = 1;
                            cmax = 9;
                            minval = 1;
                        }
                        else if (l < eBkpLevel.zuschlag)
                        {
                            cmin = 1;
                            cmax = 10;  // 10=a
                            minval = 2;
                        }
                        else if (l <= eBkpLevel.zuschlag)
                        {
                            cmin = 1;
                            cmax = 9;
                            minval = 3;
                        }
                        else
                        {
                            cmin = 0;
                            cmax = 0;
                            minval = 0;
                        }

                        for (int c = cmin; c <= cmax; c++)  // c füllt nur den Suchstring
                        {
                            string szc;
                            // minval 0 means letters, so c is taken as a code point; otherwise c
                            // is written as a decimal number.
                            if (minval == 0)
                            {
                                szc = char.ConvertFromUtf32(c);
                            }
                            else
                            {
                                szc = c.ToString();
                            }

                            // The replacement is applied to text inside the loop, so it is
                            // repeated on every pass.
                            if (minval >= 2)
                            {
                                // 10 wird als 'a' geschrieben
                                text = text.Replace("10", "a");
                            }

                            // Suchstring mit gegebenem char an der Stelle minval zusammenbauen
                            string szb = "";
                            // If text is shorter than minval, elem stays the whole text and the
                            // varied character is appended at its end.
                            string elem = text;
                            string elem2 = "";

                            if (l != eBkpLevel.ungueltig && text.Length >= minval)
                            {
                                // The varied character replaces the character at index minval of
                                // text. Example: minval 1, text "B3" and c 5 give elem "B", elem2
                                // "" and szb "B5".
                                elem = text.Substring(0, minval);
                            }

                            if (l != eBkpLevel.ungueltig && text.Length > minval)
                            {
                                elem2 = text.Substring(minval + 1);
                            }

                            szb = elem + szc + elem2;

                            // The first character is upper-cased because eBKP numbers start with a
                            // capital letter; the A–Z range above produces capitals as well.
                            szb = szb.Substring(0, 1).ToUpper() + szb.Substring(1);

                            // With c = 10 the candidate contains "10", which becomes 'a' here.
                            if (minval >= 2)
                            {
                                // 10 wird als 'a' geschrieben
                                szb = szb.Replace("10", "a");
                            }

                            // The first six characters of position's number are kept as the prefix
                            // for every candidate.
                            posnum = new Positionsnummer(position.Posnum.Posnum.Substring(0, 6) + szb);

                            // falls Position existiert, füge sie zum Ergebnis hinzu
                            pos = GetPosition(posnum);

                            // A candidate only counts if it really lies on a deeper level than
                            // position.
                            if (pos != null && l < posnum.BkpLevel())
                            {
                                if (!unter.Contains(pos))
                                {
                                    unter.Add(pos);
                                }
                            }
                        }
                    }
                    else
                    {
                        ePosLevel l = position.Posnum.Level();

                        // A Devis position without a valid level or above the section level gets
                        // the list of chapters instead: the walk below jumps from chapter to
                        // chapter.
                        if (l == ePosLevel.ungueltig || l < ePosLevel.Abschnitt000)
                        {
                            if (typeof(TPosition) == typeof(DevisPosition))
                            {
                                bool bUngueltig = l == ePosLevel.ungueltig;
                                // GetPosition(0) throws ArgumentException on an empty list, so
                                // this path needs at least one stored position.
                                pos = GetPosition(0);

                                while (pos != null)
                                {
                                    posnum = pos.Posnum;

                                    pos = GetPosition(posnum);

                                    // Unless the level is invalid, a position whose number does
                                    // not start with text is dropped. When text is longer than the
                                    // number, no filter is applied.
                                    if (pos != null && !bUngueltig && pos.Posnum.Posnum.Length >= text.Length && pos.Posnum.Posnum.Substring(0, text.Length) != text)
                                    {
                                        pos = default(TPosition);
                                    }

                                    // Only entries at section level or deeper are added; chapter
                                    // headers themselves are not.
                                    if (pos != null && pos.Posnum.Level() >= ePosLevel.Abschnitt000 && !unter.Contains(pos))
                                    {
                                        unter.Add(pos);
                                    }

                                    // The first three characters are parsed as the chapter number,
                                    // so they must be digits or int.Parse throws.
                                    int nNaechstesKapitel = int.Parse(posnum.Posnum.Substring(0, 3)) + 1;

                                    if (nNaechstesKapitel <= 999)
                                    {
                                        // Example: a number starting "012" continues with "013" +
                                        // "000" + the rest after index 6, and the best match finds
                                        // the first stored position at or after it. The walk ends
                                        // after chapter 999 or when nothing follows.
                                        posnum = new Positionsnummer(nNaechstesKapitel.ToString("D3") + "000" + posnum.Posnum.Substring(6));
                                        pos = GetBestMatchingPosition(posnum, new Positionsnummer("999999999999"));
                                    }
                                    else
                                    {
                                        pos = default(TPosition);
                                    }
                                }

                                return nErgebnisse;
                            }
                        }

                        // For non-eBKP types, level_filter is the index of the character to vary
                        // and minval the first digit tried. The minval of 10 in the last branch
                        // means the loop below does not run for the deepest levels.
                        if (l < ePosLevel.Kapitelgruppe)
                        {
                            level_filter = 0;
                            minval = 0;
                        }
                        else if (l < ePosLevel.Abschnitt000)
                        {
                            // At chapter group levels, a single typed character makes the digit
                            // range start at 1 instead of 0.
                            level_filter = (int)l + 1;
                            if (text.Length == 1)
                            {
                                minval = 1;
                            }
                            else
                            {
                                minval = 0;
                            }
                        }
                        else if (l < ePosLevel.Hauptposition)
                        {
                            level_filter = 1;
                            minval = 0;
                        }
                        else if (l == ePosLevel.Hauptposition)
                        {
                            level_filter = (int)l + 1 - 4;
                            minval = 0;
                        }
                        else if (l < ePosLevel.Unterposition)
                        {
                            level_filter = (int)l + 1 - 4;
                            minval = 1;
                        }
                        else
                        {
                            level_filter = 0;
                            minval = 10;
                        }


                        string Text_DV = "";
                        // DV - Suchanfrage für Kapitel wegnehmen
                        if (typeof(TPosition) == typeof(DevisPosition))
                        {
                            // As in the subtree branch, the chapter part of a Devis search text is
                            // cut off and restored from Text_DV after the loop.
                            Text_DV = text;
                            if (text.Length >= 3)
                            {
                                text = text.Substring(3); // nur den DV-Rest-Text für die Suche nach den Positionen "unter" anwenden
                            }
                        }


                        // Each digit c from minval to 9 is tried at index level_filter of text.
                        for (int c = minval; c < 10; c++)       // c füllt nur den Suchstring
                        {
                            string szb;
                            string szc = c.ToString();
                            string posnum_max = "";
                            string szt;


                            szt = text;
                            // Suchstring mit gegebenem Zeichen an der Stelle level_filter zusammenbauen
                            string elem2 = "";
                            if (l != ePosLevel.ungueltig && text.Length >= level_filter)
                            {
                                // Example: text "12" with level_filter 1 and c 3 gives szt "1",
                                // elem2 "" and szb "13", which becomes "130000" with bound
                                // "139999".
                                szt = text.Substring(0, level_filter);
                            }

                            if (l != ePosLevel.ungueltig && text.Length > level_filter)
                            {
                                elem2 = text.Substring(level_filter + 1);
                            }

                            szb = szt + szc + elem2;

                            // Only candidates of up to six characters get a bound; longer ones
                            // keep posnum_max empty.
                            if (szb.Length <= 6)
                            {
                                posnum_max = szb.PadRight(6, '9');
                                szb = szb.PadRight(6, '0');
                            }


                            // Candidates must still start with the typed text. With text "12" and
                            // level_filter 1, only c = 2 passes, while text "1" lets every digit
                            // through.
                            if (szb.Substring(0, text.Length) == text)
                            {
                                // nur für Kapitel, wo qasi 6Stellen--> 3Stellen wird
                                if (typeof(TPosition) == typeof(KapitelPosition))
                                {
                                    // Chapter numbers are three characters, so only the first
                                    // three characters of the candidate are used and the best
                                    // match within that chapter is taken.
                                    posnum = new Positionsnummer(szb.Substring(0, 3));
                                    pos = this.GetBestMatchingPosition(posnum, new Positionsnummer(szb.Substring(0, 3) + "999"));
                                }
                                else if (typeof(TPosition) == typeof(KatalogPosition))
                                {
                                    // Katalog and Devis candidates are prefixed with the first six
                                    // characters of position's number and looked up exactly.
                                    posnum = new Positionsnummer(position.Posnum.Posnum.Substring(0, 6) + szb);
                                    pos = GetPosition(posnum);
                                }
                                else if (typeof(TPosition) == typeof(DevisPosition))
                                {
                                    posnum = new Positionsnummer(position.Posnum.Posnum.Substring(0, 6) + szb);
                                    pos = GetPosition(posnum);
                                }
                                else
                                {
                                    throw new ArgumentException("TPosition Typ wird hier nicht unterstützt");
                                }

                                // A found candidate counts only if it lies deeper than position.
                                if (pos != null && l < posnum.Level())
                                {
                                    if (!unter.Contains(pos))
                                    {
                                        unter.Add(pos);
                                    }
                                }
                                else if (l < ePosLevel.Abschnitt000 || l >= ePosLevel.Hauptposition + 2)
                                {
                                    // nur für leere Levels

                                    string posnum_max_full;
                                    // When no entry exists at the next level, every stored number
                                    // from the candidate up to the '9'-padded bound is taken
                                    // instead, so deeper positions below an empty level still
                                    // appear.
                                    if (l <= ePosLevel.Abschnitt000)
                                    {
                                        posnum_max_full = posnum_max;
                                    }
                                    else
                                    {
                                        posnum_max_full = posnum.Posnum.Substring(0, 6) + posnum_max;
                                    }

                                    IPositionsnummer max_posnum = new Positionsnummer(posnum_max_full);

                                    // With a null limit, the best match only guarantees a number
                                    // at least posnum; the loop below enforces the upper bound.
                                    pos = GetBestMatchingPosition(posnum, null);

                                    if (pos != null)
                                    {

                                        int i = this.IndexOf(pos);

                                        while (i < this.Count && pos.Posnum.CompareTo(max_posnum) <= 0)
                                        {
                                            if (!unter.Contains(pos))
                                            {
                                                unter.Add(pos);
                                            }


                                            i++;

                                            if (i < this.Count)
                                            {
                                                pos = GetPosition(i);
                                            }
                                        }
                                    }
                                }

                                // pos is cleared so the next candidate starts without a leftover
                                // match.
                                pos = default(TPosition);
                            }


                        }

                        if (typeof(TPosition) == typeof(DevisPosition))
                        {
                            text = Text_DV;
                        }
                    }
                }
            }


            return nErgebnisse;

        }


        /// <summary>
        /// GetNextPosition
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="level"></param>
        /// <param name="direction">+1: search forward, -1: search backward</param>
        /// <returns></returns>
        public TPosition GetNextPosition(TPosition pos, ePosLevel level, int direction, bool bFiltered)
        {
            // Only +1 and -1 are accepted because i moves by exactly direction.
            if (direction != 1 && direction != -1)
            {
                throw new ArgumentException("Suchrichtung ist ungültig (muss 1 oder -1 sein)", "direction");
            }

            TPosition p = default(TPosition);
            // The search starts next to pos, so pos itself is never returned.
            int i = this.IndexOf(pos);
            bool success = false;

            // hole erste Position mit richtigem Level in Suchrichtung. Pos selber ist nicht gefragt!
            for (i += direction; i >= 0 && i < this.Count && !success; i += direction)
            {
                p = GetPosition(i);

                // With bFiltered, only positions whose IsFiltered is true match;
                // ePosLevel.ungueltig as level accepts any level.
                success = ((bFiltered == false || p.IsFiltered == true) && (level == ePosLevel.ungueltig || p.Posnum.Level() == level));
            }

            if (success)
            {
                return p;
            }

            // if level not found return default value = null
            return default(TPosition);
        }

        /// <summary>
        /// Suche nach Position Erste Position muss exakt passen, danach wird nur nach Posnum gefiltert
        /// </summary>
        /// <param name="Text"></param>
        /// <param name="FindOptions"></param>
        public ObservableCollection<TPosition> Find(string Text, bool bNachNummer, object FindOptions, out TPosition bestMatch)
        {
            IPositionsnummer posnum = null;
            TPosition pos = default(TPosition);
            // Ergebnisliste
            ObservableCollection<TPosition> ueber;
            ObservableCollection<TPosition> unter;

            unter = null;
            // ueber is the single result list returned to the caller; unter stays null, so the
            // first GetHierarchie call only collects ancestors.
            ueber = new ObservableCollection<TPosition>();
            ueber.Clear();

            bestMatch = default(TPosition);
            if (this.Count == 0)
            {
                // With an empty list nothing is searched and bestMatch stays at its default.
                return ueber;
            }

            // suche nach beliebigem Text
            if (bNachNummer == false)
            {
                // Text search: every position whose Postext or Suchtiteltext matches is returned
                // in list order, and the first of them becomes bestMatch.
                for (int i = 0; i < this.Count; i++)
                {
                    pos = this.GetPosition(i);

                    // alle zum Text passenden Positionen werden in die Liste aufgenommen
                    if (pos.Postext.Find(Text) || pos.Suchtiteltext.Find(Text))
                    {
                        ueber.Add(pos);

                        // setze bestes Match
                        if (bestMatch == null)
                        {
                            bestMatch = pos;
                        }
                    }
                }
            }
            // suche nach Nummer
            else
            {
                // erstelle Positionsnummer, die mit der ersten passenden Position beginnen muss
                if (typeof(TPosition) == typeof(KapitelPosition))
                {
                    // For numeric searches a probe position is built with the number the matches
                    // must start with; it is never added to the list.
                    if (Text.Length == 0)
                    {
                        posnum = new Positionsnummer(Text);
                    }
                    else
                    {
                        // The text is padded with '0' to six characters, for example "12" becomes
                        // "120000".
                        posnum = new Positionsnummer(Text.PadRight(6, '0'));
                    }
                    pos = new TPosition();
                    pos.Posnum = posnum;
                }
                else if (typeof(TPosition) == typeof(eBKPPosition))
                {
                    try
                    {
                        TPosition posErste = this.GetPosition(0);
                        // eBKP numbers take their six-character prefix from the first stored
                        // position; ToBkpIntern then supplies the internal form of the part after
                        // that prefix.
                        posnum = new Positionsnummer(posErste.Posnum.Posnum.Substring(0, 6) + Text.ToUpper());
                        posnum.Posnum = posnum.Posnum.Substring(0, 6) + posnum.ToBkpIntern().Substring(6);
                        pos = new TPosition();
                        pos.Posnum = posnum;
                    }
                    catch (Exception)
                    {
                        // If building the number fails, the still empty result list is returned.
                        return ueber;
                    }
                }
                else if (typeof(TPosition) == typeof(KatalogPosition))
                {
                    try
                    {
                        TPosition posErste = this.GetPosition(0);
                        // Katalog numbers share the six-character prefix of the first stored
                        // position; the text is padded with '0' to six characters behind it.
                        string praefix = posErste.Posnum.Posnum.Substring(0, 6);
                        posnum = new Positionsnummer(praefix + Text.PadRight(6, '0'));
                        pos = new TPosition();
                        pos.Posnum = posnum;
                    }
                    catch (Exception)
                    {
                        return ueber;
                    }
                }
                else if (typeof(TPosition) == typeof(DevisPosition))
                {
                    TPosition posImKapitel = default(TPosition);
                    if (Text.Length == 0)
                    {
                        posnum = new Positionsnummer(Text);
                    }
                    else if (Text.Length <= 3)
                    {
                        // Up to three characters are taken as a chapter and padded with '0' to six
                        // characters; longer texts use only their first three characters for this
                        // step.
                        posnum = new Positionsnummer(Text.PadRight(6, '0'));
                    }
                    else
                    {
                        posnum = new Positionsnummer(Text.Substring(0, 3).PadRight(6, '0'));
                    }
                    pos = new TPosition();
                    pos.Posnum = posnum;

                    // ergaenze Kapitel so dass nur Positionsnummern gesucht werden, die mit dem Text anfangen
                    if (Text.Length >= 3)
                    {
                        // The upper bound is posnum with each '0' replaced by '9'. Only a match
                        // whose first three characters equal the typed chapter is accepted below.
                        posImKapitel = GetBestMatchingPosition(posnum, new Positionsnummer(posnum.Posnum.Replace('0', '9')));
                        if (posImKapitel != null && posImKapitel.Posnum.Posnum.Substring(0, 3) == Text.Substring(0, 3))
                        {
                            if (Text.Length > 3)
                            {
                                // Assigning posnum.Posnum changes the object that the earlier
                                // probe also references; a fresh probe is created right after
                                // anyway.
                                posnum.Posnum = posImKapitel.Posnum.Posnum.Substring(0, 6) + Text.Substring(3).PadRight(6, '0');
                            }
                            else
                            {
                                posnum = posImKapitel.Posnum;
                            }
                            pos = new TPosition();
                            pos.Posnum = posnum;
                        }
                    }
                }
                else
                {
                    throw new ArgumentException("TPosition Typ wird hier nicht unterstützt");
                }

                // Hierarchie oberhalb von pos
                GetHierarchie(Text, pos, ref ueber, ref unter, true);

                // search BestMatch
                TPosition treffer = default(TPosition);
                // The exact hit is looked up by number, except for chapters, where the best match
                // up to first three characters + "999" is used.
                if (typeof(TPosition) == typeof(KapitelPosition))
                {
                    if (posnum.Posnum.Length >= 3)
                    {
                        treffer = GetBestMatchingPosition(posnum, new Positionsnummer(posnum.Posnum.Substring(0, 3) + "999"));
                    }
                }
                else if (typeof(TPosition) == typeof(eBKPPosition))
                {
                    treffer = GetPosition(posnum);
                }
                else if (typeof(TPosition) == typeof(KatalogPosition))
                {
                    treffer = GetPosition(posnum);
                }
                else if (typeof(TPosition) == typeof(DevisPosition))
                {
                    treffer = GetPosition(posnum);
                }
                else
                {
                    throw new ArgumentException("TPosition Typ wird hier nicht unterstützt");
                }

                if (treffer != null && !ueber.Contains(treffer))
                {
                    ueber.Add(treffer);
                }

                // The count before the child search is kept so the number of children added can be
                // derived.
                int nUeber = ueber.Count;

                // Suche die „unteren“ Elemente (Tiefe 1)
                GetHierarchie(Text, pos, ref unter, ref ueber, true);

                // In the call above, passing unter (null) in the ancestor slot and ueber in the
                // child slot skips the ancestor pass and appends the children to ueber.
                int nErgebnisse = ueber.Count - nUeber;

                if (nErgebnisse < 1)
                {
                    // If the next level gave no result, the whole range below the probe is
                    // appended instead.
                    GetHierarchie(Text, pos, ref unter, ref ueber, false);
                }

                // Bestimme bestMatch als identisches Element zu der Filter-Eingabe "Text"
                for (int i = 0; i < ueber.Count; i++)
                {
                    // The first result whose number, formatted and stripped of separators and cut
                    // to the length of Text, equals the upper-cased Text becomes bestMatch.
                    // Example: a formatted "12.345" becomes "12345" and, with Text "123", is cut
                    // to "123", which matches.
                    TPosition p = ueber[i];
                    string sNummer = null;
                    string sNummer_versteckt = null;

                    if (typeof(TPosition) == typeof(KapitelPosition))
                    {
                        sNummer = p.Posnum.ToString(eToStringFormat.Kap_KKK);
                        sNummer_versteckt = sNummer;
                    }
                    else if (typeof(TPosition) == typeof(eBKPPosition))
                    {
                        sNummer = p.Posnum.ToString(eToStringFormat.Bkp_M_GpE);
                        // eBKP numbers also lose their spaces before the comparison.
                        sNummer_versteckt = (sNummer.Replace(".", "")).Replace(" ", "");
                    }
                    else if (typeof(TPosition) == typeof(KatalogPosition))
                    {
                        sNummer = p.Posnum.ToString(eToStringFormat.Pos_PPP);
                        sNummer_versteckt = (sNummer.Replace(".", ""));
                    }
                    else if (typeof(TPosition) == typeof(DevisPosition))
                    {
                        sNummer = p.Posnum.ToString(eToStringFormat.Kap_KKK);
                        if (p.Posnum.Level() > ePosLevel.Abschnitt000)
                        {
                            // Devis entries below section level add the position part to the
                            // chapter part.
                            sNummer += p.Posnum.ToString(eToStringFormat.Pos_PPP);
                        }
                        sNummer_versteckt = (sNummer.Replace(".", ""));
                    }
                    else
                    {
                        throw new ArgumentException("TPosition Typ wird hier nicht unterstützt");
                    }

                    if (sNummer_versteckt.Length > Text.Length)
                    {
                        sNummer_versteckt = sNummer_versteckt.Remove(Text.Length);
                    }
                    if (Text.ToUpper().CompareTo(sNummer_versteckt) == 0 && bestMatch == null)
                    {
                        bestMatch = p;
                    }
                }
            }

            // The list holds the ancestors first, then the hit, then the children or the whole
            // range below.
            return ueber;
        }
        #endregion hierarchie
    }
}
