/*
 * Tests whether a Teilmenge belongs to a filter made of elements, each pairing a list of main
 * chapter numbers with a list of Teilmengen. An element accepts a Teilmenge when its position is a
 * DevisPosition whose number starts with a listed chapter, and when its key appears in the
 * element's list, either exactly or through IsKeyMatchTo. The whole filter accepts when any
 * element does, so elements are combined with OR while the chapter and Teilmenge conditions inside
 * one element are combined with AND. The filter also builds chapter summary text for headers and
 * condenses several chapters or several elements to "*".
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIDALOR.LANLAVIK
{
    public class TeilmengenUNDKapitelFilterElement
    {
        /// <summary>
        /// Only its Liste is read here; it holds the Teilmengen this element accepts.
        /// </summary>
        public TeilmengenFilterDescription d_tmgDesc = new TeilmengenFilterDescription();
        public List<string> d_sChapNumList = new List<string>();                // 123 (nur Hauptkapitel-Nr.!) 

        public TeilmengenUNDKapitelFilterElement()
        {
        }

        private enum CompareKindE { eKeyExact, eKeyWildcardMatch };
        public bool IsInFilterByKeyIdent(Teilmenge tmg)
        {
            return IsInFilter(tmg, CompareKindE.eKeyExact);
        }

        public bool IsInFilterByKeyWildcardMatch(Teilmenge tmg)
        {
            return IsInFilter(tmg, CompareKindE.eKeyWildcardMatch);
        }

        /// <summary>
        /// The chapter is checked first, and the Teilmenge list is consulted only when the chapter
        /// matches. A position that is not a DevisPosition is never accepted.
        /// </summary>
        private bool IsInFilter(Teilmenge tmg, CompareKindE eCmp)
        {
            bool bRes = false;

            // Kapitel
            DevisPosition devisPos = tmg.Pos as DevisPosition;
            if (devisPos == null)
            {
                bRes = false;
            }
            else
            {
                bool bInChaptersFilter = false;
                bool bInTmgFilter = false;

                string posNum = devisPos.Posnum.Posnum;

                // The first three characters have to equal an entry exactly. Example: position
                // number "241.115" gives "241". A number shorter than three characters makes
                // Substring throw.
                string sChapNum = posNum.Substring(0, 3);
                if (d_sChapNumList.Contains(sChapNum)) bInChaptersFilter = true;

                if (bInChaptersFilter)
                {
                    // TMG
                    if (eCmp == CompareKindE.eKeyExact && d_tmgDesc.Liste.ContainsKey(tmg.KeyMGL))
                    {
                        bInTmgFilter = true;
                    }

                    // Wildcard mode calls IsKeyMatchTo(true, tmg) on every list entry and keeps
                    // scanning after a match.
                    if (eCmp == CompareKindE.eKeyWildcardMatch)
                    {
                        for (int i = 0; i < d_tmgDesc.Liste.Count; i++)
                        {
                            Teilmenge i_tmgInList = d_tmgDesc.Liste.ElementAt<KeyValuePair<string, Teilmenge>>(i).Value;
                            if (i_tmgInList.IsKeyMatchTo(true, tmg))
                            {
                                bInTmgFilter = true;
                            }
                        }
                    }
                }

                bRes = (bInTmgFilter && bInChaptersFilter);
            }

            return bRes; 
        }

        /// <summary>
        /// With zFs set, the result is condensed: no chapters give an empty list, one chapter gives
        /// that number, and several give "*". Without zFs, every number is returned in list order.
        /// </summary>
        public List<string> GetChaptersInfoString(bool zFs)
        {
            List<string> sRes = new List<string>();
            
            if (zFs)
            {
                int nCount = d_sChapNumList.Count;
                if (nCount == 0)
                {
                }
                else if (nCount == 1)
                {
                    string s = d_sChapNumList.First();
                    sRes.Add(s);
                }
                else
                {
                    string s = "*";
                    sRes.Add(s);
                }
            }
            else
            {
                foreach (string s in d_sChapNumList)
                {
                    sRes.Add(s);
                }
            }

            return sRes;
        }
   }

    public class TeilmengenUNDKapitelFilter
    {
        public List<TeilmengenUNDKapitelFilterElement> d_elemList;

        public bool IsActive { get; set; }

        public TeilmengenUNDKapitelFilter()
        {
            d_elemList = new List<TeilmengenUNDKapitelFilterElement>();
        }

        /// <summary>
        /// An empty element list returns false. Otherwise the first accepting element decides.
        /// </summary>
        public bool IsInFilterByKeyIdent(Teilmenge tmg)
        {
            bool bRes = false;

            // Passende Elements suchen und über die einzelnen Filter-Elemente testen
            foreach (TeilmengenUNDKapitelFilterElement elem in this.d_elemList)
            {
                if (elem.IsInFilterByKeyIdent(tmg))
                {
                    bRes = true;
                    break;
                }
            }

            return bRes; 
        }

        public bool IsInFilterByKeyWildcardMatch(Teilmenge tmg)
        {
            bool bRes = false;

            // Passende Elements suchen und über die einzelnen Filter-Elemente testen
            foreach (TeilmengenUNDKapitelFilterElement elem in this.d_elemList)
            {
                if (elem.IsInFilterByKeyWildcardMatch(tmg))
                {
                    bRes = true;
                    break;
                }
            }

            return bRes;
        }

        /// <summary>
        /// With several elements the result is "*" whatever zFs is. With no elements it is a list
        /// holding "", not an empty list.
        /// </summary>
        public List<string> GetChaptersInfoString(bool zFs)
        {
            List<string> sRes = new List<string>();

            int nCount = d_elemList.Count;
            if (nCount == 0)
            {
                string s = "";
                sRes.Add(s);
            }
            else if (nCount == 1)
            {
                sRes = d_elemList.First().GetChaptersInfoString(zFs);
            }
            else
            {
                string s = "*";
                sRes.Add(s);
            }

            return sRes;
        }

        /// <summary>
        /// A detail limit of 1 means a single chapter is written out and more than one collapse to
        /// the condensed text.
        /// </summary>
        public string GetChaptersInfoStringForDevisHeader()
        {
            int iDetailMax = 1;

            return GetChaptersInfoStringForDevisHeader(iDetailMax);
        }

        /// <summary>
        /// Returns null when the condensed list is empty, which happens when a single element has
        /// no chapters. Chapters beyond iDetailMax are replaced by the condensed text; otherwise
        /// they are joined and end with a dot. Examples with iDetailMax 1: chapter "241" gives
        /// "241.", while "241" and "242" give "*". Several elements give "*.", because both lists
        /// are then ["*"]. No elements give ".".
        /// </summary>
        public string GetChaptersInfoStringForDevisHeader(int iDetailMax)
        {
            string sRes = null;

            // Filter
            List<string> lCondensed = GetChaptersInfoString(true);
            if (lCondensed.Count > 0)
            {
                string s = "";
                string sJoined = "";

                // eine Kapitelnummer, einer Zwischenüberschrift und/oder Devis-Überschrift einsetzen
                if (lCondensed.Count == 1)
                {
                    s = lCondensed.First();
                }

                // Liste aller Kapitel ohne Unterbaum
                List<string> lAllChaps = GetChaptersInfoString(false);

                bool bTooManyChapText = false;

                if (lAllChaps.Count > iDetailMax)
                {
                    bTooManyChapText = true;
                }


                if (bTooManyChapText)
                {
                    sRes = s;
                }
                else
                {
                    foreach (string i_s in lAllChaps)
                    {
                        if (!string.IsNullOrEmpty(sJoined))
                        {
                            sJoined += ", ";
                        }

                        sJoined += i_s;
                    }

                    sJoined += ".";
                    // sRes im else, da die Anzeige im Header, wenn nur Einträge der Ebene 1 ausgegeben werden, als "123." enden sollte (Trennpunkt)
                    sRes = sJoined;
                }
            }

            return sRes;
        }

        /// <summary>
        /// Returns exactly the result of GetChaptersInfoStringForDevisHeader for the same limit.
        /// </summary>
        public string GetChaptersInfoStringForOffertCompareHeader(int iDetailMax)
        {
            // Id. mit anderem Namen aus architektonischen Gründen..
            return GetChaptersInfoStringForDevisHeader(iDetailMax);
        }

    }
}
