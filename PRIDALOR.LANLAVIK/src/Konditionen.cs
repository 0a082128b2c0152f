using System;
using System.Collections.Generic;
using System.Collections;


namespace PRIDALOR.LANLAVIK
{
    /// <summary>
    /// Liste der zulässigen Konditionen
    /// </summary>
    [Serializable]
    public class Konditionen : IKonditionen
    {


        public Konditionen()
        {
        }

        private bool _ListeIstAbschliessend;

        public bool ListeIstAbschliessend
        {
            get { return _ListeIstAbschliessend; }
            set { _ListeIstAbschliessend = value; }
        }


        private ArrayList koListe = new ArrayList();

        public ArrayList Liste
        {
            get { return koListe; }
        }


        /// <summary>
        /// Every add re-sorts the list by level, so indexes from GetKondition can shift after an
        /// add. A duplicate ConditionID is not checked and the result is always true. RechnenNetto
        /// relies on this level order, because RefLevel addresses earlier entries by position.
        /// </summary>
        public bool AddKondition(IKondition ko)
        {
            bool returnValue = true;

            koListe.Add(ko);
            SortByLevel();
            return returnValue;
        }


        /// <summary>
        /// ermittelt den Index des IKondition Objeltes mit der gleichen ID
        /// </summary>
        /// <param name="ko">die gesuchte Kondition</param>
        /// <returns>-1 , falls noch nicht Element in der Liste</returns>
        public int IndexOf(IKondition ko)
        {
            for (int i = 0; i < koListe.Count; i++)
            {
                // Each entry must be a Kondition, otherwise the cast throws.
                if (((Kondition)koListe[i]).ConditionID == ko.ConditionID) return i;
            }
            return -1;
        }

        /// <summary>
        /// gibt die Anzahl der Konditionen zurück
        /// </summary>
        public int CountKonditionen
        {
            get { return koListe.Count; }
        }

        /// <summary>
        /// gibt die Kondition zum Index z
        /// </summary>
        /// <param name="idx">der gewünschte Index</param>
        public IKondition GetKondition(int idx)
        {
            if (idx > -1 && idx < koListe.Count)
            {
                return (IKondition)koListe[idx];
            }
            else return null;
        }


        /// <summary>
        /// Returns the first condition with this type and an equal value; decimal comparison
        /// ignores scale, so 8 matches 8.00. Returns null when none matches.
        /// </summary>
        public IKondition GetKondition(eKonditionArt art, decimal wert)
        {
            IKondition kond;

            for (int i = 0; i < koListe.Count; i++)
            {
                kond = koListe[i] as IKondition;

                if (kond.ConditionType == art && kond.ConditionValue == wert)
                {
                    return kond;
                }
            }
            return null;
        }




        /// <summary>
        /// führt die Liste aller IKondition-Objekt nach ID
        /// 
        /// für CRB sollten diese immer nach ID sortiert sein
        /// </summary>
        public void SortByID()
        {
            // Re-sorting by ID gives up the level order that AddKondition sets and RechnenNetto
            // relies on.
            koListe.Sort();
        }

        public void SortByLevel()
        {
            IComparer myComparer = new CompareKonditionByStufe();
            koListe.Sort(myComparer);
        }


        /// <summary>
        /// gibt die nächste freie ID zurück
        /// </summary>
        public int GetNextID()
        {
            // Takes the highest ID in the list plus one, whatever order the list is sorted in.
            // With an empty list the result is 1.
            int id;
            Kondition ko;

            id = 1;
            if (koListe.Count > 0)
            {
                id = ((Kondition)koListe[0]).ConditionID;
                for (int i = 1; i < koListe.Count; i++)
                {
                    ko = (Kondition)koListe[i];
                    if (ko.ConditionID > id)
                        id = ko.ConditionID;
                }
                if (id < Int32.MaxValue)
                {
                    id = id + 1;
                }
                else
                {
                    for (int i = 0; i < koListe.Count; i++)
                    {
                        if (((Kondition)koListe[i]).ConditionID != i)
                        {
                            return i;
                        }
                    }
                    throw new OverflowException("alle Condition.ConditionID sind belegt");
                }
            }
            return id;
        }

        /// <summary>
        /// gibt den nächsten freien Level zurück
        /// </summary>
        public int GetNextLevel()
        {
            // Count plus one, for example 3 conditions give level 4. This assumes levels run from
            // 1 to n.
            int lvl;

            lvl = koListe.Count;
            if (lvl < Int32.MaxValue)
            {
                lvl = lvl + 1;
            }
            else
            {
                throw new OverflowException("alle Condition.Level sind belegt");
            }
            return lvl;
        }


        /// <summary>
        /// sucht nach einer Condition, die "text" im Namen enthält
        /// </summary>
        /// <param name="text">der zu suchende Text, Groß/Kleinschreibung wird nicht beachtet</param>
        /// <returns>erste Condition mit dem Text im Namen, null falls keine gefunden wird</returns>
        public IKondition Find(string text)
        {
            for (int i = 0; i < koListe.Count; i++)
            {
                // Name and text must be non-null. ToUpper uses the current culture.
                if (((IKondition)koListe[i]).Name.ToUpper().Contains(text.ToUpper()))
                {
                    return koListe[i] as IKondition;
                }
            }
            return null;
        }


        /// <summary>
        /// löscht die Ergebnisvariablen und bereitet damit die Rechnung vor
        /// </summary>
        public void RechnenReset()
        {
            // Nullable "+=" with a null operand stays null, so every result field gets 0 here.
            // This covers the NonSerialized ones, which are null after deserialization.
            Kondition ko;
            for (int i = 0; i < CountKonditionen; i++)
            {
                ko = GetKondition(i) as Kondition;
                ko.NetConditionValue = 0.00M;
                ko.NetConditionValueRechnung = 0.00M;
                ko.NetConditionValueUnverrechnet = 0.00M;
                ko.NetConditionValueVerrechnet = 0.00M;
                ko.NetConditionValueP = 0.00M;
                ko.NetConditionValuePRechnung = 0.00M;
                ko.NetConditionValuePUnverrechnet = 0.00M;
                ko.NetConditionValuePVerrechnet = 0.00M;
                ko.ConditionAmount = 0.00M;
                ko.ConditionAmountRechnung = 0.00M;
                ko.ConditionAmountUnverrechnet = 0.00M;
                ko.ConditionAmountVerrechnet = 0.00M;
                ko.GrossConditionValue = 0.00M;
                ko.GrossConditionValueRechnung = 0.00M;
                ko.GrossConditionValueUnverrechnet = 0.00M;
                ko.GrossConditionValueVerrechnet = 0.00M;
            }
        }



        /// <summary>
        /// rechnet die Konditionen für die Teilmenge und Positionsnummer zu einem Netto auf
        /// </summary>
        public bool RechnenNetto(Teilmenge tm, decimal totalbrutto, out decimal totalnetto, decimal totalbrutto_rechnung, out decimal totalnetto_rechnung, decimal totalbrutto_unverrechnet, out decimal totalnetto_unverrechnet, decimal totalbrutto_verrechnet, out decimal totalnetto_verrechnet)
        {
            bool ok = false;

            totalnetto = 0.00M;
            totalnetto_rechnung = 0.00M;
            totalnetto_unverrechnet = 0.00M;
            totalnetto_verrechnet = 0.00M;
            List<decimal> totalbruttoList = new List<decimal> ();
            List<decimal> totalbruttoList_rechnung = new List<decimal>();
            List<decimal> totalbruttoList_unverrechnet = new List<decimal>();
            List<decimal> totalbruttoList_verrechnet = new List<decimal>();;
            decimal betragfuerKondition, betragfuerKonditionRechnung, betragfuerKonditionUnverrechnet, betragfuerKonditionVerrechnet;
            decimal gesamtbetrag, gesamtbetragR, gesamtbetragU, gesamtbetragV;
            decimal totalalt, totalaltR, totalaltU, totalaltV;
            Kondition ko;
            bool kondCondition;

            try
            {
                for (int i = 0; i < CountKonditionen; i++)
                {
                    ko = GetKondition(i) as Kondition;

                    // auf die Kondition "Mehrwertsteuer" muss immer geprüft werden, ob es zur Teilmenge passt
                    // außer die Mehrwertsteiz der Teilmenge ist 0 , diese Prüfung ist bei Ausgang 0% immer nötig
                    kondCondition = false;
                    // A VAT condition whose first link is a subset link applies only when its rate
                    // equals the subset's rate, for example 19 == 19.00, since decimal equality
                    // ignores scale.
                    if (ko.ConditionType == eKonditionArt.Mehrwertsteuer && ko.IsLinkedToTeilmenge && tm != null && tm.MWStSatz != null && tm.MWStSatz == ko.ConditionValue)
                    {
                        // wir müssen anhand der Zuordnung keine Posnummer suchen, sondern rufen direkt die Teilmenge auf
                        kondCondition = true;
                    }


                    // Grundbetrag ist entweder der Gesamtbetrag (RefLevel ist keiner angegeben)
                    // oder das Ergebnis aus vorherigen Konditionen
                    gesamtbetrag = ko.NetConditionValue.Value;

                    // RefLevel 0 or null means the base is the incoming gross amount. Otherwise
                    // RefLevel is a 1-based position into the running totals of the conditions
                    // already processed, so RefLevel must be at most i. For example, RefLevel 2
                    // reads index 1, the total after the second condition.
                    if ((ko.RefLevel == 0) || (!ko.RefLevel.HasValue))
                    {
                        gesamtbetrag = totalbrutto;
                        gesamtbetragR = totalbrutto_rechnung;
                        gesamtbetragU = totalbrutto_unverrechnet;
                        gesamtbetragV = totalbrutto_verrechnet;
                    }
                    else
                    {
                        gesamtbetrag = totalbruttoList[ko.RefLevel.Value - 1];
                        gesamtbetragR = totalbruttoList_rechnung[ko.RefLevel.Value - 1];
                        gesamtbetragU = totalbruttoList_unverrechnet[ko.RefLevel.Value - 1];
                        gesamtbetragV = totalbruttoList_verrechnet[ko.RefLevel.Value - 1];
                    }

                    // der Betrag von der Teilmenge kann von mehreren Konditionen verrechnet werden 
                    // daher dürfen die einfach nicht pauschal auf die Kondition verteilt werden, 
                    // sondern müssen bei Gesamtbetrag Kondition bezogen auf Teilmenge/Position ermittelt werden
                    betragfuerKondition = 0.00M;
                    betragfuerKonditionRechnung = 0.00M;
                    betragfuerKonditionUnverrechnet = 0.00M;
                    betragfuerKonditionVerrechnet = 0.00M;
                    // With a subset given, every condition except the matching VAT one contributes
                    // nothing for it when it is not linked to the subset's position, or when the
                    // subset carries a VAT rate at all. In that case the base amounts are also
                    // zeroed, so nothing is added to NetConditionValue*.
                    if (tm != null && ((kondCondition == false) && ((ko.IsLinkedTo(tm.Pos.Posnum, tm) == false) || (tm.MWStSatz != null))))// nur wenn keine Mehrwertsteuer oder richtiger Satz
                    {
                        betragfuerKondition = 0.00M;
                        betragfuerKonditionRechnung = 0.00M;
                        betragfuerKonditionUnverrechnet = 0.00M;
                        betragfuerKonditionVerrechnet = 0.00M;
                        gesamtbetrag = 0.00M;
                        gesamtbetragR = 0.00M;
                        gesamtbetragU = 0.00M;
                        gesamtbetragV = 0.00M;
                    }
                    else if (ko.CalcType == "%")
                    {
                        // Prozentuell Aufschlagspunkt 
                        betragfuerKondition = gesamtbetrag * ko.ConditionValue / 100M;
                        // Percentage condition, for example a base of 1000 with ConditionValue 5
                        // gives 50.
                        betragfuerKonditionRechnung = gesamtbetragR * ko.ConditionValue / 100M;
                        betragfuerKonditionUnverrechnet = gesamtbetragU * ko.ConditionValue / 100M;
                        betragfuerKonditionVerrechnet = gesamtbetragV * ko.ConditionValue / 100M;
                    }
                    else
                    {
                        // der Betrag, den diese Kondition in der Summer einzeln zg (ggf anteilig) beiträgt ...
                        if (ko.NetConditionValueP.Value != 0) betragfuerKondition = ko.ConditionValue / ko.NetConditionValueP.Value * tm.Betrag;
                        else betragfuerKondition = ko.ConditionValue;
                        // A fixed amount is shared out by proportion: ConditionValue / total base
                        // * subset amount. For example, 200 over a total of 4000 with a subset of
                        // 1000 gives 50. A zero total charges the full ConditionValue. tm must be
                        // non-null on this path.
                        if (ko.NetConditionValuePRechnung.Value != 0) betragfuerKonditionRechnung = ko.ConditionValue / ko.NetConditionValuePRechnung.Value * tm.BetragTotalRechnung;
                        else betragfuerKonditionRechnung = ko.ConditionValue;
                        if (ko.NetConditionValuePUnverrechnet.Value != 0) betragfuerKonditionUnverrechnet = ko.ConditionValue / ko.NetConditionValuePUnverrechnet.Value * tm.BetragTotalUnverrechnet;
                        else betragfuerKonditionUnverrechnet = ko.ConditionValue;
                        if (ko.NetConditionValuePVerrechnet.Value != 0) betragfuerKonditionVerrechnet = ko.ConditionValue / ko.NetConditionValuePVerrechnet.Value * tm.BetragTotalVerrechnet;
                        else betragfuerKonditionVerrechnet = ko.ConditionValue;
                    }

                    // The first condition starts from the gross amount. Every later one continues
                    // from the previous running total, so the totals chain through the list in
                    // level order.
                    if (i == 0)
                    {
                        // erste Kondition, immer von Brutto Aus
                        totalalt = totalbrutto;
                        totalaltR = totalbrutto_rechnung;
                        totalaltU = totalbrutto_unverrechnet;
                        totalaltV = totalbrutto_verrechnet;
                    }
                    else
                    {
                        // Folgekonditionen, kann auch innermahb ab Kondition von einer anderen ab Kondition abhängig sein
                        totalalt = totalbruttoList[i - 1];
                        totalaltR = totalbruttoList_rechnung[i - 1];
                        totalaltU = totalbruttoList_unverrechnet[i - 1];
                        totalaltV = totalbruttoList_verrechnet[i - 1];
                    }

                    // für diese Zelle das Teil in totalalt ist nur im '-', nicht aber im '+' 
                    if (ko.Considered == "+")
                    {
                        // Only "+" adds the amount to the running total. With any other Considered
                        // value the total passes through unchanged, but the amount is still added
                        // to ConditionAmount*.
                        totalnetto = totalalt + betragfuerKondition;
                        totalnetto_rechnung = totalaltR + betragfuerKonditionRechnung;
                        totalnetto_unverrechnet = totalaltU + betragfuerKonditionUnverrechnet;
                        totalnetto_verrechnet = totalaltV + betragfuerKonditionVerrechnet;
                    }
                    else
                    {
                        totalnetto = totalalt;
                        totalnetto_rechnung = totalaltR;
                        totalnetto_unverrechnet = totalaltU;
                        totalnetto_verrechnet = totalaltV;
                    }
                    // Entry i always belongs to condition i, which the RefLevel - 1 and i - 1
                    // lookups depend on.
                    totalbruttoList.Add(totalnetto);
                    totalbruttoList_rechnung.Add(totalnetto_rechnung);
                    totalbruttoList_unverrechnet.Add(totalnetto_unverrechnet);
                    totalbruttoList_verrechnet.Add(totalnetto_verrechnet);
                    // These add up across calls, one call per subset, so RechnenReset must run
                    // before the first call.
                    ko.NetConditionValue += gesamtbetrag;
                    ko.NetConditionValueRechnung += gesamtbetragR;
                    ko.NetConditionValueUnverrechnet += gesamtbetragU;
                    ko.NetConditionValueVerrechnet += gesamtbetragV;

                    ko.ConditionAmount += betragfuerKondition;
                    ko.ConditionAmountRechnung += betragfuerKonditionRechnung;
                    ko.ConditionAmountUnverrechnet += betragfuerKonditionUnverrechnet;
                    ko.ConditionAmountVerrechnet += betragfuerKonditionVerrechnet;
                    ko.GrossConditionValue += totalnetto;
                    ko.GrossConditionValueRechnung += totalnetto_rechnung;
                    ko.GrossConditionValueUnverrechnet += totalnetto_unverrechnet;
                    ko.GrossConditionValueVerrechnet += totalnetto_verrechnet;
                }
                // With no conditions the net equals the gross.
                if (CountKonditionen == 0) 
                {
                    totalnetto = totalbrutto;
                    totalnetto_rechnung = totalbrutto_rechnung;
                    totalnetto_unverrechnet = totalbrutto_unverrechnet;
                    totalnetto_verrechnet = totalbrutto_verrechnet;
                }
                else 
                {             
                    // The result is the running total after the last condition.
                    totalnetto = totalbruttoList[CountKonditionen - 1];
                    totalnetto_rechnung = totalbruttoList_rechnung[CountKonditionen - 1];
                    totalnetto_unverrechnet = totalbruttoList_unverrechnet[CountKonditionen - 1];
                    totalnetto_verrechnet = totalbruttoList_verrechnet[CountKonditionen - 1];
                }
                ok = true;
            }
            catch (Exception ex)
            {
                string s = ex.Message;
                ok = false;
            }
            return ok;
        }

    }
}
