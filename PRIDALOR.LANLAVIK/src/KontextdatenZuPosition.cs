namespace PRIDALOR.LANLAVIK
{
    using System.Collections.Generic;
    using System;

    /// <summary>
    /// Enthaelt Kontextdaten zur Position, insbesondere zu Bildern, Dokumenten, Eco-Bemerkungen und Korrekturinformationen 
    /// </summary>
    [Serializable]
    public class KontextdatenZuPosition
    {
        /// <summary>
        /// ZuVariable - Eigenschaft (vom Typ Dictionary&lt;string, Kontextdatum&gt;), die die Kontextdaten, die auf Variablenebene gelten, enthält
        /// </summary>
        private Dictionary<string, Kontextdatum> ZuVariable;

        /// <summary>
        /// Deep Copy von Kontextdaten auf Variablenebene.
        /// Hierbei werden alle Kontextdaten kopiert, auf die der Benutzer Einfluss hat
        /// - Eco-Devis-Daten
        /// - PRD-Detail-Daten 
        /// - Posteneigene Anhänge (Pos-Dateien)
        /// Es muessen aber nicht alle Kontextdaten kopiert werden, da einige zentrale Kontextdaten nicht von PosId und nicht von Variabelnr abhaengen,
        /// und somit auch fuer das kopierte Element passend sind.
        /// Zentrale Kontextdaten:
        /// - Korrekturinformationen
        /// Kontextdaten:
        /// - PRD-Eintraege
        /// - Projektanhaenge
        /// </summary>
        /// <returns>
        /// Falls Kontextdaten existieren, wird das Kontextdatenobjekt zurueckgegeben.
        /// Falls keine Kontextdaten existieren auf Variablenebene existieren, wird Null zurueckgegeben.
        /// </returns>
        public KontextdatenZuPosition Clone()
        {
            // Default ist hier null: Falls also keine Kontextdaten auf Variablenebene existieren,
            // soll die Funktion null zurueckgeben.
            KontextdatenZuPosition kontextdatenZuPositionClone = null;

            // Without a dictionary the clone stays null, so callers must handle a null result, not
            // an empty instance.
            if (ZuVariable != null)
            {
                Kontextdatum kontextdatumClone = null;

                // Alle Elemente durchlaufen und die zu kopierenden Elemente klonen
                foreach (KeyValuePair<string, Kontextdatum> kvPair in ZuVariable)
                {
                    Kontextdatum kontextdatum = kvPair.Value;

                    // Pruefen, ob das Element kopiert werden soll. Hier eigentlich noch eleganter mit Delegates, einem Visitor, o.ae realisierbar.
                    kontextdatumClone = null;
                    // Only EcoDevis, PRDDetail and PosDateien entries are carried over; correction
                    // notes and PRD entries stay with the source.
                    if (kontextdatum is EcoDevis)
                    {
                        kontextdatumClone = ((EcoDevis)kontextdatum).Clone();
                        if (kontextdatenZuPositionClone == null)
                        {
                            // The clone is created lazily on the first copied entry, so a
                            // dictionary holding only other kinds still yields null.
                            kontextdatenZuPositionClone = new KontextdatenZuPosition();
                            kontextdatenZuPositionClone.Init();
                        }
                        // Keys are unique in the source, and each value matches at most one of
                        // these kinds, so each Add gets a new key.
                        kontextdatenZuPositionClone.ZuVariable.Add(kvPair.Key, kontextdatumClone);
                    }
                    if (kontextdatum is PRDDetail)
                    {
                        kontextdatumClone = ((PRDDetail)kontextdatum).Clone();
                        if (kontextdatenZuPositionClone == null)
                        {
                            kontextdatenZuPositionClone = new KontextdatenZuPosition();
                            kontextdatenZuPositionClone.Init();
                        }
                        kontextdatenZuPositionClone.ZuVariable.Add(kvPair.Key, kontextdatumClone);
                    }
                    if (kontextdatum is PosDateien)
                    {
                        kontextdatumClone = ((PosDateien)kontextdatum).Clone();
                        if (kontextdatenZuPositionClone == null)
                        {
                            kontextdatenZuPositionClone = new KontextdatenZuPosition();
                            kontextdatenZuPositionClone.Init();
                        }
                        kontextdatenZuPositionClone.ZuVariable.Add(kvPair.Key, kontextdatumClone);
                    }
                }
            }

            return kontextdatenZuPositionClone;
        }

        /// <summary>
        /// Verzeichnis, das die Kontextdaten zu dieser Variablennummer enthält
        /// </summary>
        public Dictionary<string, Kontextdatum> Verzeichnis
        {
            get
            {
                return ZuVariable;
            }
        }
			
		#region PRDZuPosition
        /// <summary>
        /// Initialisiert das Verzeichnis, falls noch nicht vorhanden
        /// </summary>
        private void Init()
        {
            if (ZuVariable == null)
            {
                ZuVariable = new Dictionary<string, Kontextdatum>();
            }
        }

        /// <summary>
        /// Kopiert die Kontextdaten von der gegebenen Kontextdaten-Instanz zu diesen Kontextdaten
        /// </summary>
        /// <param name="src">Die Kontextdaten zum kopieren</param>
        /// <param name="bEcoDevis">EcoDevis-? true/false</param>
        /// <param name="bPRDEintrag">PRDEintrag-? true/false</param>
        /// <param name="bPRDDetail">PRDDetail-? true/false</param>
        /// <param name="bKorrekturinformation">Korrekturinfomation? true/false</param>
        public void CopyFrom(KontextdatenZuPosition src, bool bEcoDevis,
            bool bPRDEintrag, bool bPRDDetail, bool bKorrekturinformation)
        {
            // Throws if the source has no dictionary, because Verzeichnis then returns null.
            foreach (KeyValuePair<string, Kontextdatum> vkp in src.Verzeichnis)
            {
                if (bEcoDevis && vkp.Value is EcoDevis)
                {
                    // Init runs only when something is actually copied, so the target dictionary
                    // stays null if nothing matches.
                    Init();
                    EcoDevis ecoDevisClone = new EcoDevis((EcoDevis)vkp.Value);
                    // Add throws on a key that already exists in this instance; copying into a
                    // target that holds the same keys fails part way, leaving earlier entries in
                    // place.
                    ZuVariable.Add(vkp.Key, ecoDevisClone);
                }
                if (bPRDEintrag && vkp.Value is PRDEintrag)
                {
                    Init();
                    PRDEintrag prdEintrag=new PRDEintrag((PRDEintrag)vkp.Value);
                    ZuVariable.Add(vkp.Key, prdEintrag);
                }
                if (bPRDDetail && vkp.Value is PRDDetail)
                {
                    Init();
                    PRDDetail prdDetail=new PRDDetail((PRDDetail)vkp.Value);
                    ZuVariable.Add(vkp.Key, prdDetail);
                }
                if (bKorrekturinformation && vkp.Value is Korrekturinformation)
                {
                    Init();
                    Korrekturinformation korr=new Korrekturinformation((Korrekturinformation)vkp.Value);
                    ZuVariable.Add(vkp.Key, korr);
                }
            }
        }
		#endregion

        /// <summary>
        /// Fügt zu diesen Kontextdaten die Daten der gewählten Arten aus der gegebenen Kontextdaten-Instanz hinzu.
        /// Die Daten werden dabei nicht kopiert, sondern als Referenz übernommen.
        /// </summary>
        /// <param name="src">Die hinzuzufügenden Kontextdaten</param>
        /// <param name="bEcoDevis">EcoDevis-? true/false</param>
        /// <param name="bPRDEintrag">PRDEintrag-? true/false</param>
        /// <param name="bPRDDetail">PRDDetail-? true/false</param>
        /// <param name="bKorrekturinformation">Korrekturinformation? true/false</param>
        /// <param name="bPosDateien">PosDateien? true/false</param>
        public void AppendFrom(KontextdatenZuPosition src, bool bEcoDevis,
            bool bPRDEintrag, bool bPRDDetail, bool bKorrekturinformation, bool bPosDateien)
        {
            // Unlike CopyFrom, entries are shared by reference, so a change to a value shows in
            // both instances.
            foreach (KeyValuePair<string, Kontextdatum> v in src.Verzeichnis)
            {
                if (bEcoDevis && v.Value is EcoDevis)
                {
                    Init();
                    // Add throws if the key already exists here, for example when the same source
                    // is appended twice.
                    ZuVariable.Add(v.Key, v.Value);
                }
                if (bPRDEintrag && v.Value is PRDEintrag)
                {
                    Init();
                    ZuVariable.Add(v.Key, v.Value);
                }
                if (bPRDDetail && v.Value is PRDDetail)
                {
                    Init();
                    ZuVariable.Add(v.Key, v.Value);
                }
                if (bKorrekturinformation && v.Value is Korrekturinformation)
                {
                    Init();
                    ZuVariable.Add(v.Key, v.Value);
                }
                if (bPosDateien && v.Value is PosDateien)
                {
                    Init();
                    ZuVariable.Add(v.Key, v.Value);
                }
            }
        }
		
        #region upperStuff - PRDEintrag = Ökobilanz (Variablenebene), PRDZuVariable


        /// <summary>
        /// Setzt die PRD-Eintragsdaten zu dieser Variablennummer
        /// </summary>
        /// <param name="varnr">Die Variablennummer</param>
        /// <param name="prd">Die PRD-Eintragsdaten</param>
        public void setPRDEintragZuVariable(string varnr, PRDEintrag prd)
        {
            Init();
            // The "p" prefix keeps PRD keys apart from Eco-Devis ("e"), attachment ("x") and
            // correction ("k") keys. PRD entries and PRD details share this prefix, so a variable
            // can hold only one of the two, and a second set for the same varnr throws.
            ZuVariable.Add("p" + varnr, prd);
        }

        /// <summary>
        /// Gibt die PRD-Eintragsdaten zu dieser Variable zurück.
        /// </summary>
        /// <returns>Die PRD-Eintragsdaten</returns>
        public PRDEintrag getPRDEintragZuVariable(string varnr)
        {
            if (ZuVariable == null)
            {
                return null;
            }

            Kontextdatum kontextdatum = null;
            // A missing key leaves the value null, and "as" also yields null when the key holds a
            // PRDDetail instead of a PRDEintrag.
            ZuVariable.TryGetValue("p" + varnr, out kontextdatum);

            return kontextdatum as PRDEintrag;
        }

        /// <summary>
        /// Setzt Detail-Daten des Produktdeklarationsblatts (PRD) zu dieser Variablennummer
        /// </summary>
        /// <param name="varnr">Die Variablennummer</param>
        /// <param name="prd">Die Produktdeklarationsdetaildaten</param>
        public void setPRDDetailZuVariable(string varnr, PRDDetail prd)
        {
            Init();
            ZuVariable.Add("p" + varnr, prd);
        }

        /// <summary>
        /// Gibt Detail-Daten des Produktdeklarationsblatts zu dieser Variable zurück.
        /// </summary>
        /// <returns>Die Produktdeklarationsdetaildaten</returns>
        public PRDDetail getPRDDetailZuVariable(string varnr)
        {
            if (ZuVariable == null)
            {
                return null;
            }

            Kontextdatum kontextdatum = null;
            // The key is shared with PRDEintrag, so a stored PRDEintrag makes this return null.
            ZuVariable.TryGetValue("p" + varnr, out kontextdatum);

            return kontextdatum as PRDDetail;
        }

        /// <summary>
        /// Gibt Detail-Daten des Produktdeklarationsblatts zu dieser Position zurück.
        /// </summary>
        /// <returns>Die Produktdeklarationsdetaildaten</returns>
        public List<PRDDetail> getPRDDetailsZuPosition()
        {
            // Always returns a list, possibly empty, never null.
            List<PRDDetail> listPrd = new List<PRDDetail>();

            if (ZuVariable != null)
            {
                foreach (KeyValuePair<string, Kontextdatum> kvPair in ZuVariable)
                {
                    PRDDetail prd = kvPair.Value as PRDDetail;
                    if (prd != null)
                    {
                        listPrd.Add(prd);
                    }
                }
            }

            return listPrd;
        }

        /// <summary>
        /// Löscht Detail-Daten des Produktdeklarationsblatts zu dieser Variable.
        /// </summary>
        public void removePRDDetailZuVariable(string varnr)
        {
            if (ZuVariable != null)
            {
                // Removes whatever sits under "p"+varnr, including a PRDEintrag.
                ZuVariable.Remove("p" + varnr);
            }
        }

        #endregion


        #region Posteneigene Anhänge (Pictures,Documents)

        /// <summary>
        /// Setzt die Posteneigenen Anhänge zu dieser Variable
        /// </summary>
        /// <param name="varnr">Die Variablennummer</param>
        /// <param name="pd">Die Posteneigenen Anhänge (Picture's,Document's)</param>
        public void setPosDateienZuVariable(string varnr, PosDateien pd)
        {
            Init();
            // Throws if attachments for this variable already exist; addPosDateiZuVariable is the
            // way to extend them.
            ZuVariable.Add("x" + varnr, pd);
        }

        /// <summary>
        /// Gibt die Posteneigenen Anhänge zu dieser Variable zurück.
        /// </summary>
        /// <returns>Die Posteneigenen Anhänge Eintragsdaten</returns>
        public PosDateien getPosDateienZuVariable(string varnr)
        {
            if (ZuVariable == null)
            {
                return null;
            }

            Kontextdatum kontextdatum = null;
            ZuVariable.TryGetValue("x" + varnr, out kontextdatum);

            return kontextdatum as PosDateien;
        }

        /// <summary>
        /// Löscht Posteneigenen Anhänge zu dieser Variable
        /// </summary>
        public void removePosDateienZuVariable(string varnr)
        {
            if (ZuVariable != null)
            {
                ZuVariable.Remove("x" + varnr);
            }
        }

        /// <summary>
        /// Hinzufügen einer Posteneigenen Anhänge bzw. Fügt die Objekte zu den bereits bestehenden (existieren) hinzu.
        /// Es kann entweder eine Abbildung, Dokument oder beides hinzufügen und in ein Objekt gebündelt werden.
        /// </summary>
        /// <param name="varnr">Die Variablennummer</param>
        /// <param name="picture">Datei-Info als Bild hinzufügen. Null => nicht hinzufügen</param>
        /// <param name="document">Dokumenten-Info hinzufügen. Null => nicht hinzufügen</param>
        public void addPosDateiZuVariable(string varnr, PictureData picture, Mediainfo document)
        {
            // Reuses the existing bundle, so pictures and documents accumulate across calls in
            // call order.
            PosDateien posDateiZuVariable = getPosDateienZuVariable(varnr);

            if (posDateiZuVariable == null)
            {
                posDateiZuVariable = new PosDateien();
                // The new bundle is registered before filling it, and since it is the same object
                // the later Adds show in the dictionary.
                setPosDateienZuVariable(varnr, posDateiZuVariable);
            }
            if (picture != null)
            {
                posDateiZuVariable.PosPictures.Add(picture);
            }
            if (document != null)
            {
                posDateiZuVariable.PosDocuments.Add(document);
            }
        }

        #endregion



        #region Ecobemerkung = Epkte (Variablenebene), ZuVariable
		
        /// <summary>
        /// Setzt die Eco-Devis-Daten zu dieser Variablennummer
        /// </summary>
        /// <param name="varnr">Die Variablennummer</param>
        /// <param name="mark">Die Kennzeichnung (e,E)</param>
        /// <param name="eco">Die Eco-Devis-Daten</param>
        public void setEcoDevisZuVariable(string varnr, string mark, EcoDevis eco)
        {
            Init();
            // The key is "e" + mark + varnr, e.g. mark "E" and varnr "03" give "eE03"; the same
            // variable may hold one entry per mark.
            ZuVariable.Add("e" + mark + varnr, eco);
        }

        /// <summary>
        /// Gibt die Eco-Devis-Daten zu dieser Variable zurück.
        /// </summary>
        /// <returns>Die Eco-Devis-Daten</returns>
        public EcoDevis getEcoDevisZuVariable(string varnr, string mark)
        {
            if (ZuVariable == null)
            {
                return null;
            }

            Kontextdatum kontextdatum = null;
            ZuVariable.TryGetValue("e" + mark + varnr, out kontextdatum);

            return kontextdatum as EcoDevis;
        }

        /// <summary>
        /// Gibt die Kennzeichnung der Eco-Devis-Daten zu dieser Variable zurück.
        /// </summary>
        public string getEcoKennzeichnungZuVariable(string varnr)
        {
            string EKennzeichnung = "";

            if (ZuVariable != null)
            {
                // The lower-case mark "e" is checked first, so if both exist the result is "e"; an
                // empty string means none was found.
                string key = "ee" + varnr;
                Kontextdatum kontextdatum;
                if (ZuVariable.TryGetValue(key, out kontextdatum))
                {
                    EKennzeichnung = "e";
                }
                else
                {
                    key = "eE" + varnr;
                    if (ZuVariable.TryGetValue(key, out kontextdatum))
                    {
                        EKennzeichnung = "E";
                    }
                }
            }
            return EKennzeichnung;
        }

        /// <summary>
        /// Gibt den Eco-Text der Eco-Devis-Daten zu dieser Variable zurück.
        /// </summary>
        public string getEcoTextZuVariable(string varnr)
        {
            string ecoText = "";

            if (ZuVariable != null)
            {
                foreach (KeyValuePair<string, Kontextdatum> kvPair in ZuVariable)
                {
                    EcoDevis eco = kvPair.Value as EcoDevis;
                    if (eco != null)
                    {
                        // The key is built as in setEcoDevisZuVariable, so only entries of this
                        // varnr match. When several marks exist for it, the last one in
                        // enumeration order wins.
                        if (kvPair.Key == "e" + eco.Mark + varnr)
                        {
                            ecoText = eco.EcoText;
                        }
                    }
                }
            }
            return ecoText;
        }
		
        /// <summary>
        /// Gibt die aneinandergereihten, unterschiedlichen <em>Eco_Devis</em>-Kennzeichnungen dieser Position zurück.
        /// </summary>
        /// <returns>Die Kennzeichnungen</returns>
        public string getEcoDevisKennzeichnungenZuPosition()
        {
            string result = "";
			
            if (ZuVariable != null) {
                foreach(KeyValuePair<string, Kontextdatum> kvPair in ZuVariable) {
                    EcoDevis eco = kvPair.Value as EcoDevis;
                    if (eco != null) {
                        string mark = eco.Mark;
                        // Deduplication is by substring; a multi-character mark already contained
                        // in result is not added again, and a null mark throws in Contains.
                        if (!result.Contains(mark)) {
                            result += mark;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Gibt eine Auflistung aller <em>Eco_Devis</em>-Kennzeichnungen inkonkret Kennzeichnung_npk dieser Position zurück.
        /// </summary>
        /// <returns>Die Kennzeichnungen als Liste</returns>
        public List<string> getListOfEcoDevisKennzeichnungenZuPosition(bool bNurEcoText)
        {
            List<string> listOfKennzeichnungen = new List<string>();
			
            if (ZuVariable != null) {
                foreach(KeyValuePair<string, Kontextdatum> kvPair in ZuVariable) {
                    EcoDevis eco = kvPair.Value as EcoDevis;
                    if (eco != null) {
                        // When bNurEcoText is true, entries without an eco text are skipped.
                        // Otherwise every EcoDevis is listed.
                        if(!bNurEcoText || (bNurEcoText && !String.IsNullOrEmpty(eco.EcoText))){
                            // Renders npkVariable with at least two digits followed by the mark,
                            // e.g. 3 and "E" give "03E"; D2 requires npkVariable to be an integral
                            // type.
                            string kennzeichnung=String.Format("{0:D2}{1}",eco.npkVariable,eco.mark);
                            listOfKennzeichnungen.Add(kennzeichnung);
                        }
                    }
                }
            }

            return listOfKennzeichnungen;
        }

        #endregion

        #region Korrekturinformation (Variablenebene)

        /// <summary>
        /// Setzt die Korrekturinformationsdaten zu dieser Variablennummer
        /// </summary>
        /// <param name="varnr">Die Variablennummer</param>
        /// <param name="korr">Die Korrekturinformationsdaten</param>
        public void setKorrekturinformationZuVariable(string varnr, Korrekturinformation korr)
        {
            Init();
            // Throws if a correction note already exists for this varnr.
            ZuVariable.Add("k" + varnr, korr);
        }

        /// <summary>
        /// Gibt die Korrekturinformationsdaten zu dieser Variable zurück.
        /// </summary>
        /// <returns>Die Korrekturinformationsdaten</returns>
        public Korrekturinformation getKorrekturinformationZuVariable(string varnr)
        {
            if (ZuVariable == null)
            {
                return null;
            }

            Kontextdatum kontextdatum = null;
            ZuVariable.TryGetValue("k" + varnr, out kontextdatum);

            return kontextdatum as Korrekturinformation;
        }

        #endregion




		#region Finish uninteresting stuff

        /// <summary>
        /// Vergleicht die Instanz 'This' in einer Richtung mit der Instanz 'That' und gibt als Ergebnis 'True' falls gleich, sonst 'False' zurück.
        /// Für den vollständigen Vergleich die öffentliche Funktion 'EqualTo' des Objekts aufrufen.
        /// </summary>
        /// <returns>
        ///     Sind Instanz 'This' und und Instanz 'That' gleich ? True/Ungleich ? False</returns>
        /// <remarks>
        /// Enthält 'This' PRD-Details, gelten die Instanzen als ungleich.
        /// Posteneigene Bilder und Dokumente müssen in Anzahl und Reihenfolge übereinstimmen.
        /// </remarks>
        private bool EqualTo(KontextdatenZuPosition This, KontextdatenZuPosition That)
        {
            // This is one direction only. Entries other than PRDDetail and PosDateien never affect
            // the result, and This without a dictionary counts as equal.
            bool bGleich = true;

            if (This.ZuVariable != null)
            {
                foreach (KeyValuePair<string, Kontextdatum> kvPair in This.ZuVariable)
                {
                    // "Ungleich" falls: PRD-Details vorhanden
                    PRDDetail prdDtlZuVariable = kvPair.Value as PRDDetail;
					
                    // A PRDDetail on this side makes the instances unequal even against an
                    // identical copy.
                    if(prdDtlZuVariable!=null)
					{
                        bGleich = false;
                        break;
                    }
					else
					{
                        // "Gleich" falls: posteneigene Bilddateien und Posteneigene Dokumente sind gleich
                        PosDateien pd_This = kvPair.Value as PosDateien;
                        if (pd_This != null)
                        {

                            Kontextdatum kontextdatumThat = null;
                            if (That.ZuVariable != null)
                            {
                                That.ZuVariable.TryGetValue(kvPair.Key, out kontextdatumThat);
                            }
                            PosDateien pd_That = kontextdatumThat as PosDateien;

                            // A missing bundle or a different kind under the same key on the other
                            // side counts as unequal.
                            if (pd_That == null)
                            {
                                bGleich = false;
                                break;
                            }

                            // Pruefung ob PictureData 'This' gleich PictureData 'That'
                            if (pd_This.PosPictures.Count != pd_That.PosPictures.Count)
                            {
                                bGleich = false;
                                break;
                            }

                            for (int i = 0; i < pd_This.PosPictures.Count; i++)
                            {
                                PictureData pd_ThisPic = pd_This.PosPictures[i];
                                PictureData pd_ThatPic = pd_That.PosPictures[i];

                                // A break here only leaves the picture loop; the outer loop goes
                                // on, but bGleich stays false, so the result is still correct.
                                if (!pd_ThisPic.EqualTo(pd_ThatPic))
                                {
                                    bGleich = false;
                                    break;
                                }
                            }

                            // Pruefung ob Mediainfo 'This' gleich Mediainfo 'That'
                            if (pd_This.PosDocuments.Count != pd_That.PosDocuments.Count)
                            {
                                bGleich = false;
                                break;
                            }

                            // A break in this loop likewise leaves only the document loop.
                            for (int i = 0; i < pd_This.PosDocuments.Count; i++)
                            {
                                Mediainfo m_ThisDoc = pd_This.PosDocuments[i];
                                Mediainfo m_ThatDoc = pd_That.PosDocuments[i];

                                if (!m_ThisDoc.EqualTo(m_ThatDoc))
                                {
                                    bGleich = false;
                                    break;
                                }
                            }

                        }
                    }
				}
			}

            return bGleich;
        }

        /// <summary>
        /// Gibt zurück, ob die Instanz This gleich der Instanz That ist
        /// </summary>
        /// <returns>Das Ergebnis des Vergleichs</returns>
        public bool EqualTo(KontextdatenZuPosition that)
        {
            bool bGleich = true;

            // Both directions are needed because each side only checks keys it holds itself;
            // "that" must be non-null.
            if (!EqualTo(this, that))
            {
                bGleich = false;
            }
            else if (!EqualTo(that, this))
            {
                bGleich = false;
            }

            return bGleich;
        }

		#endregion
    }
}
