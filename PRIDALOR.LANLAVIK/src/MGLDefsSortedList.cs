/*
 * Keeps definition tables for each classification. Each MGLDefsSortedList maps a code to an MGLDef
 * and also carries the name, source and edition of the classification it came from. MergeNewItem
 * copies one code from a source list into this list. For KostenArt and ElementArt lists it first
 * adopts or checks the source list's name, source and edition. MarkAsUsed sets the Used flag on
 * every entry and RemoveUnusedItems deletes entries whose flag is false, so a caller can mark what
 * it still needs between the two calls. HasDuplicatesNoCase checks a planned renaming for
 * case-insensitive collisions, and AllMGLDefs bundles seven such lists.
 */
using System.Collections.Generic;
using System;


namespace PRIDALOR.LANLAVIK
{

    /// <summary>
    /// One definition entry, stored as the value under its code in an MGLDefsSortedList.
    /// </summary>
    [Serializable]
    public class MGLDef
    {
        public string Title;
        public string eCode;
        public bool Primary;
        public bool Used;


        /// <summary>
        /// Copies all four fields, so the new entry can be stored without sharing the instance with
        /// the list it came from; that must not be null.
        /// </summary>
        public MGLDef(MGLDef that)
        {
            this.Title = that.Title;
            this.eCode = that.eCode;
            this.Primary = that.Primary;
            this.Used = that.Used;

        }

        /// <summary>
        /// Used starts as true, so a fresh entry survives RemoveUnusedItems unless something clears
        /// the flag first.
        /// </summary>
        public MGLDef()
        {
            this.Title = "";
            this.eCode = "";
            this.Primary = false;
            this.Used = true;
        }
    }

    /// <summary>
    /// Keys use the default string comparer, which tells case apart, so codes that differ only in
    /// case can both be stored; the two NoCase methods detect exactly that.
    /// </summary>
    [Serializable]
    public class MGLDefsSortedList : SortedList<string, MGLDef>
    {

        public string Classification;
        public string Name;
        public string Source;
        public string Edition;
        public int Reihenfolge;
        public bool bAutoInsert; //KostenArt oder Objpos, die automatisch eingefügt wurde

        /// <summary>
        /// MGLDef is a class, so changing kv.Value changes the stored entry itself and no
        /// write-back is needed; the enumeration changes no keys and so does not break.
        /// </summary>
        public void MarkAsUsed(bool bUsed)
        {
            foreach (KeyValuePair<string, MGLDef> kv in this)
            {
                MGLDef mgldef = kv.Value;
                mgldef.Used = bUsed;
            }
        }

        public void RemoveUnusedItems()
        {
            // Keys are gathered first because removing inside the index loop would shift later
            // entries down and skip them: with flags [true, false, false], removing index 1 moves
            // index 2 to 1 while ix moves on to 2.
            List<string> keysUnusedItems = new List<string>();
            for (int ix = 0; ix < this.Count; ix++)
            {
                string key = this.Keys[ix];
                MGLDef mgldef = this.Values[ix];
                if (!mgldef.Used)
                {
                    keysUnusedItems.Add(key);
                }
            }
            for (int ix = 0; ix < keysUnusedItems.Count; ix++)
            {
                this.Remove(keysUnusedItems[ix]);
            }
        }
 


        /// <summary>
        /// Returns false with a message only when a standard classification would be overwritten by
        /// another source or edition; in every other case it returns true, even when nothing was
        /// added.
        /// </summary>
        public bool MergeNewItem(MGLDefsSortedList quellList, string code, out string fehlermeldung)
        {
            fehlermeldung = "";
            bool bUpdateTitleAndPrimary = false;
            bool bInsert = false;

            MGLDef mgldefReference = null;

            MGLDef mgldefExisting = null;
            MGLDef mgldefNew = null;

            // Only these two classifications compare or adopt the list header; all others go
            // straight to the per-code merge below.
            if (this.Classification == cGliederungsart.KostenArt || this.Classification == cGliederungsart.ElementArt)
            {
                if (this.Count == 0)
                {
                    // (1) wenn die Ziel-Gliederung noch nicht initialisiert ist, dann kommt die Definition der hinzuzufügenden Quell-Gliederung als Ganzes in die Ziel-Gliederung
                    this.Name = quellList.Name;
                    this.Source = quellList.Source;
                    this.Edition = quellList.Edition;
                }
                else
                {
                    // (2) wenn die Ziel-Gliederung schon initialisiert wurde und die Gliederung von der Gliederung der Quell-Definition abweicht, dann kommt eine Fehlermeldung
                    if (this.Source != quellList.Source || this.Edition != quellList.Edition)
                    {
                        // The decision rests on the target's current Source, not on the incoming
                        // one.
                        if (!cGliederungsart.IsStandardGliederungLANLAVIK(this.Classification, this.Source))
                        {
                            // parametrische Gliederung darf (von Hand) überschrieben werden
                            this.Name = quellList.Name;
                            this.Source = quellList.Source;
                            this.Edition = quellList.Edition;
                        }
                        else 
                        {
                            // Standard-Gliederung (IG-Bau, LANLAVIK-LB) darf nicht überschrieben werden
                            fehlermeldung = "Im Zieldokument wurde bereits folgende andere Gliederung/Edition benutzt:" + "\n" + Name + " (Ausgabe " + Edition + ")";
                            fehlermeldung += "\n" + "(Quelle " + Source + ")";
                            return false;
                        }
                    }
                }
            }

            // Both branches set the update flag, so whenever the source also holds the code, an
            // existing entry gets its Title and Primary from the source, whether its title was
            // empty or not.
            if (this.ContainsKey(code))
            {
                mgldefExisting = this[code];
                if (string.IsNullOrEmpty(mgldefExisting.Title))
                {
                    // (3) im Ziel ist etwas abgespeichert, aber der Titel ist nicht initialisiert - dann bestimme ich den initialen neuen Eintrag
                    bUpdateTitleAndPrimary = true;
                }
                else
                {
                    // (4) im Ziel ist etwas abgespeichert, aber der Titel ist schon initialisiert - dann bestimme ich dabei, obs nötig ist, den Eintrag zu aktualisieren  
                    bUpdateTitleAndPrimary = true;
                }
            }
            else
            {
                // (5) im Ziel ist noch nichts abgespeichert - ich muss einen reinen Einfügevorgang vorbereiten
                bInsert = true;
            }

            if (bInsert || bUpdateTitleAndPrimary)
            {
                // If the source lacks the code, nothing changes and the method still returns true.
                if (quellList.ContainsKey(code))
                {
                    mgldefReference = quellList[code];

                    if (bInsert)
                    {
                        // (3) wenn noch kein MGLDef existiert, deren Titeltext zu initialisieren
                        mgldefNew = new MGLDef(mgldefReference);
                        // A copy is stored, so later flag changes in this list do not reach the
                        // source list.
                        this.Add(code, mgldefNew);
                    }
                    else if (bUpdateTitleAndPrimary)
                    {
                        // (4) wenn das Titeltext des bestehenden MGLDef nicht initialisiert wurde, den Titeltext aus der Quelldefinition (bzw die Primary-Eigenschaft) ergänzen
                        mgldefExisting.Title = mgldefReference.Title;
                        // The existing entry keeps its eCode and its Used flag.
                        mgldefExisting.Primary = mgldefReference.Primary;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Finds a key that equals code only when case is ignored, using ToUpper in the current
        /// culture. With keys "ab" and "AB" and code "ab", the key "AB" counts. An exact match
        /// alone does not count, and a null or empty code gives false.
        /// </summary>
        public bool IsDuplicateNoCase(string code)
        {
            bool bFound = false;

            if (!string.IsNullOrEmpty(code))
            {
                foreach (KeyValuePair<string, LANLAVIK.MGLDef> mgldefEntry in this)
                {
                    if (mgldefEntry.Key != code && mgldefEntry.Key.ToUpper() == code.ToUpper())
                    {
                        bFound = true;
                        break;
                    }
                }
            }
            return bFound;
        }

        /// <summary>
        /// Works out each entry's code after renaming and reports the first pair whose new codes,
        /// or whose eCodes, are equal when case is ignored.
        /// </summary>
        public bool HasDuplicatesNoCase(MGLDefsRenameList RenameListe, out string oldCode, out string newCode, out string oldeCode, out string neweCode)
        {
            MGLDefsRenameList sortedNewValues = new MGLDefsRenameList();

            for (int ix = 0; ix < this.Count; ix++)
            {
                oldCode = this.Keys[ix];
                oldeCode = this.Values[ix].eCode;
                MGLDefRename newCodeItem = new MGLDefRename();
                newCodeItem.Code = oldCode;
                newCodeItem.NewCode = oldCode;
                newCodeItem.eCode = oldeCode;
                // The first rename entry whose Code matches exactly wins; a code with no rename
                // entry keeps its name.
                for (int jx = 0; jx < RenameListe.Count; jx++)
                {
                    if (RenameListe[jx].Code == oldCode)
                    {
                        newCodeItem.NewCode = RenameListe[jx].NewCode;
                        break;
                    }
                }
                sortedNewValues.Add(newCodeItem);
            }

            // Every ordered pair is compared, so each pair is seen twice; the first hit returns.
            // Example: "A1" renamed to "X" and "B2" renamed to "x" gives true with oldCode "X" and
            // newCode "x".
            for (int ix = 0; ix < sortedNewValues.Count; ix++)
            {
                for (int jx = 0; jx < sortedNewValues.Count; jx++)
                {
                    if (ix == jx) continue;
                    if (sortedNewValues[ix].NewCode.ToUpper() == sortedNewValues[jx].NewCode.ToUpper() && !string.IsNullOrEmpty(sortedNewValues[ix].NewCode))
                    {
                        // On a code collision both outs hold the two clashing new codes, and the
                        // eCode outs stay empty.
                        oldCode = sortedNewValues[ix].NewCode;
                        newCode = sortedNewValues[jx].NewCode;
                        oldeCode = "";
                        neweCode = "";
                        return true;
                    }
                    else if (sortedNewValues[ix].eCode.ToUpper() == sortedNewValues[jx].eCode.ToUpper() && !string.IsNullOrEmpty(sortedNewValues[ix].eCode))
                    {
                        oldCode = "";
                        newCode = "";
                        oldeCode = sortedNewValues[ix].eCode;
                        neweCode = sortedNewValues[jx].eCode;
                        return true;
                    }
                }
            }
            // No collision found: all four outs are set to empty.
            oldCode = newCode = oldeCode = neweCode = "";
            return false;
        }

        /// <summary>
        /// Returns "" for a null or empty code, an unknown code or a null eCode, so callers never
        /// get null.
        /// </summary>
        public string GeteCode(string code)
        {
            // The guard runs before TryGetValue, which throws on a null key.
            if (!string.IsNullOrEmpty(code))
            {
                string eCode = "";
                MGLDef mgldef;
                // The bool result is not used; for a missing key mgldef comes back null, and the
                // next check handles that.
                this.TryGetValue(code, out mgldef);
                if (mgldef != null)
                {
                    if (mgldef.eCode != null)
                    {
                        eCode = mgldef.eCode;
                    }
                    return eCode;
                }
            }
            return "";
        }
    }


    /// <summary>
    /// One planned rename: the current key, its new code and the entry's eCode.
    /// </summary>
    public class MGLDefRename
    {
        public string Code;
        public string NewCode;
        public string eCode;
    }

    public class MGLDefsRenameList : List<MGLDefRename>
    {
        //für eine bestimmte Klasse
        public string Classification;
    }


    /// <summary>
    /// Holds references to the seven lists passed in, not copies, so changes made through this
    /// object are seen by the caller and the other way round.
    /// </summary>
    public class AllMGLDefs
    {
        public MGLDefsSortedList KostenArtDefs;
        public MGLDefsSortedList ObjPosDefs;
        public MGLDefsSortedList ElementArtDefs;
        public MGLDefsSortedList EinrTypDefs;
        public MGLDefsSortedList NutzungsgliederungDefs;
        public MGLDefsSortedList RaumgliederungDefs;
        public MGLDefsSortedList VarGrDefs;

        public AllMGLDefs(MGLDefsSortedList KostenArtDefs, MGLDefsSortedList ObjPosDefs, MGLDefsSortedList ElementArtDefs, MGLDefsSortedList EinrTypDefs, MGLDefsSortedList NutzungsgliederungDefs, MGLDefsSortedList RaumgliederungDefs, MGLDefsSortedList VarGrDefs)
        {
            this.KostenArtDefs = KostenArtDefs;
            this.ObjPosDefs = ObjPosDefs;
            this.ElementArtDefs = ElementArtDefs;
            this.EinrTypDefs = EinrTypDefs;

            this.NutzungsgliederungDefs = NutzungsgliederungDefs;
            this.RaumgliederungDefs = RaumgliederungDefs;
            this.VarGrDefs = VarGrDefs;
        }

        public bool dummymethode()
        {
            return false;
        }

    }
}
