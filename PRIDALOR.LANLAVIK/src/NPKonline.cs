/*
 * Turns downloaded catalog structures into document positions. The chapter Read fills an
 * NPKKatalog: it stores language, version and stand, adds one chapter entry, then walks the
 * applications into Anwendung and the node tree into Positionen, both recursively. Each position
 * number is the first six characters of a chapter prefix plus the node's own number. The directory
 * Read fills an NPKVerzeichnis chapter list from an outline tree. Each Traverse catches its own
 * exceptions and shows them in a message box, so a failing node is skipped together with its
 * subtree while its siblings continue.
 */
using System;
using System.Windows;
using DrareBex.PRIDALOR.CRBLizServer;
using DrareBex.PRIDALOR.CRBProdServer;
using System.Diagnostics;
using System.Security;

namespace PRIDALOR.LANLAVIK
{
    public class NPKonline
    {
        /// <summary>
        /// Traverse calls this with a drawing ID. A null result makes it store a Drawing that holds
        /// only that ID.
        /// </summary>
        public delegate Drawing delegateBlickfangzeichnungLaden(string drawingID);

        #region online access

        /// <summary>
        /// dok must be an NPKKatalog, and it is checked before anything is changed.
        /// </summary>
        public void Read(NPKChapter nc, NPKChapterShort[] ncs, delegateBlickfangzeichnungLaden blickfangzeichnungladen, IDokument dok)
        {
            NPKKatalog npk = dok as NPKKatalog;
            if (npk == null)
                throw new ArgumentException(String.Format("dok vom Typ {0} wird hier erwartet", typeof(NPKKatalog)));

            npk.Mengeneinheiten.FillMengeneinheiten();

            // Sprachcode aktualisieren
            string sprachcode = new SPConline().getSprachcode(nc.language);
            // A language code the catalog already has is kept. The downloaded code in sprachcode
            // is still used below to build the position numbers.
            if (npk.Sprachcode.Length == 0)
                npk.Sprachcode = sprachcode;

            // akt. Version/Jahr übernehmen
            npk.Versionsjahr.Jahr4 = nc.version.ToString("D4");
            Jahreszahl jzrelease = new Jahreszahl();
            jzrelease.Jahr4 = nc.releaseYear.ToString("D4");
            npk.Stand = nc.stand;

            // Header-Daten erstellen
            string posnumString = nc.number.PadLeft(3) + sprachcode + npk.Versionsjahr.Jahr2;
            IPositionsnummer posNum = new Positionsnummer(posnumString);
            posnumString = nc.number.PadLeft(3) + sprachcode + jzrelease.Jahr2;
            IPositionsnummer kapnum = new Positionsnummer(posnumString);
            // Kapitel-Position Eintragen
            KatalogPosition pos = npk.Kapitelverzeichnis.AddNewPosition(kapnum);
            string[] aTeile;
            string[] sep = new string[] { "\n" };
            ITextzeile textzeile = new Textzeile();
            // Each title line becomes a numbered line "01", "02", … and the same Textzeile object
            // is added to both the position text and the search title.
            if (nc.title != null)
            {
                int iZeilenNr = 0;
                aTeile = nc.title.Split(sep, StringSplitOptions.None);
                foreach (string strZeile in aTeile)
                {
                    iZeilenNr++;
                    textzeile = new Textzeile();
                    textzeile.Text = strZeile;
                    textzeile.ZeileNr = iZeilenNr.ToString("D2");
                    pos.Postext.AddTextzeile(textzeile);
                    pos.Suchtiteltext.AddTextzeile(textzeile);
                }
            }
            npk.Kapitelverzeichnis.UpdatePosition(pos);

            // alle Anwendungen eintragen
            for (int i = 0; i < nc.application.Length; i++)
            {
                // The version-based posNum is passed as the prefix. The parameter named kapnum in
                // Traverse receives it.
                Traverse(posNum, nc.application[i], dok);
            }

            // alle Position in allen Subnodes eintragen
            for (int i = 0; i < nc.subNodes.Length; i++)
            {
                Traverse(posNum, nc.subNodes[i], blickfangzeichnungladen, dok);
            }
            dok = npk as IDokument;
        }

        public void Traverse(IPositionsnummer kapnum, NPKApplication app, IDokument dok)
        {
            try
            {
                NPKKatalog npk = dok as NPKKatalog;
                NPKApplicationTitle apptitle = app as NPKApplicationTitle;

                IPositionsnummer posnum = new Positionsnummer(kapnum.Posnum);
                // The prefix must be at least six characters long. With chapter " 21" and language
                // "1", the six characters are " 21", "1" and the two year characters, followed by
                // the application number.
                posnum.Posnum = posnum.Posnum.Substring(0, 6) + app.number;
                KatalogPosition pos = npk.Anwendung.AddNewPosition(posnum);
                ITextzeile textzeile = new Textzeile();
                if (app.description != null)
                {
                    string[] aTeile;
                    string[] sep = new string[] { "\n" };
                    int iZeilenNr = 0;
                    aTeile = app.description.Split(sep, StringSplitOptions.None);
                    foreach (string strZeile in aTeile)
                    {
                        iZeilenNr++;
                        textzeile = new Textzeile();
                        textzeile.Text = strZeile;
                        textzeile.ZeileNr = iZeilenNr.ToString("D2");
                        // Every description line of one application gets the same PubCode: "04"
                        // when it is contract relevant, otherwise "01".
                        if (app.contractRelevant == true)
                            textzeile.PubCode = "04";
                        else
                            textzeile.PubCode = "01";
                        pos.Postext.AddTextzeile(textzeile);
                    }
                }
                npk.Anwendung.UpdatePosition(pos);

                // Only application titles carry sub-applications, and they reuse the same prefix.
                if (apptitle != null)
                {
                    if (apptitle.subNodes != null)
                    {
                        for (int i = 0; i < apptitle.subNodes.Length; i++)
                            Traverse(kapnum, apptitle.subNodes[i], dok);
                    }
                }
            }
            catch (Exception e)
            {
                // An exception here abandons this application and its sub-applications. The
                // caller's loop goes on with the next one.
                MessageBox.Show(e.StackTrace, e.Message);
            }
        }

        public void Traverse(IPositionsnummer kapnum, NPKNode node, delegateBlickfangzeichnungLaden blickfangzeichnungladen, IDokument dok)
        {
            try
            {
                NPKKatalog npk = dok as NPKKatalog;
                NPKPositionBase poston = node as NPKPositionBase;
                NPKNodeWithVariables posnodeonly = node as NPKNodeWithVariables;
                NPKRepeatPosition posrep = node as NPKRepeatPosition;
                bool bAuswahl = false;
                ITextzeile textzeile = new Textzeile();
                IPositionsnummer posnum = new Positionsnummer(kapnum.Posnum);
                posnum.Posnum = posnum.Posnum.Substring(0, 6) + node.number;
                KatalogPosition pos = npk.Positionen.AddNewPosition(posnum);
                // A read-only title gets variable number "00", and an editable one gets "01". Any
                // other value throws, and the catch below then skips this node and its sub-nodes.
                if (poston != null)
                {
                    if (poston.titleReadOnly == 1)
                        textzeile.VariableNr = "00";
                    else if (poston.titleReadOnly == 0)
                        textzeile.VariableNr = "01";
                    else
                        throw new ArgumentOutOfRangeException("NPKPositionBase.titleReadOnly", "0 oder 1 wurde erwartet");
                }
                // A repeat position always gets "01", even after the check above.
                if (posrep != null)
                    textzeile.VariableNr = "01";
                textzeile.ZeileNr = "01";
                textzeile.AlternativGruppe = "";
                // Only an editable title, variable "01", gets a begin-entry marker.
                if (textzeile.VariableNr == "01")
                    textzeile.BeginnEintrag = "01";
                else
                    textzeile.BeginnEintrag = "";


                textzeile.Text = node.title;
                // Without a title, a repeat position uses its whole description. Other nodes use
                // its first 30 characters, so description must then be non-null.
                if (node.title == null)
                {
                    if (posrep != null)
                        textzeile.Text = node.description;
                    else if (node.description.Length > 30)
                        textzeile.Text = node.description.Substring(0, 30);
                    else
                        textzeile.Text = node.description;
                }
                // Only position and repeat nodes get a search title. Other nodes get only text
                // lines.
                if (poston != null || posrep != null)
                    pos.Suchtiteltext.AddTextzeile(textzeile);


                if (node.description != null)
                {
                    string[] aTeile;
                    string[] sep = new string[] { "\n" };
                    int iZeilenNr = 0;
                    aTeile = node.description.Split(sep, StringSplitOptions.None);
                    foreach (string strZeile in aTeile)
                    {
                        iZeilenNr++;
                        textzeile = new Textzeile();
                        textzeile.Text = strZeile;
                        textzeile.VariableNr = "00";
                        // Description lines are fixed text (variable "00"). Repeat positions mark
                        // each line with begin entry "01", and position nodes copy their
                        // publication code onto every line.
                        if (posrep != null)
                            textzeile.BeginnEintrag = "01";
                        textzeile.ZeileNr = iZeilenNr.ToString("D2");
                        textzeile.AlternativGruppe = "";
                        if (poston != null)
                            textzeile.PubCode = poston.publicationCode;
                        pos.Postext.AddTextzeile(textzeile);
                    }
                }


                if (posnodeonly != null)
                {
                    if (posnodeonly.variables != null)
                    {
                        for (int i = 0; i < posnodeonly.variables.Length; i++)
                        {
                            NPKVariable variable = posnodeonly.variables[i];
                            if( variable.number!="00")
                                bAuswahl = true;
                            string[] aTeile;
                            string[] sep = new string[] { "\n" };
                            int iZeilenNr = 0;
                            aTeile = variable.description.Split(sep, StringSplitOptions.None);
                            foreach (string strZeile in aTeile)
                            {
                                iZeilenNr++;
                                textzeile = new Textzeile();
                                textzeile.Text = strZeile;
                                // PadRight keeps the variable number two characters wide, for
                                // example "1" becomes "1 ".
                                textzeile.VariableNr = variable.number.PadRight(2);
                                textzeile.ZeileNr = iZeilenNr.ToString("D2");
                                textzeile.BeginnEintrag = "00";
                                // entryStart counts characters across the whole description. It is
                                // reduced by each line's length plus one for the newline until it
                                // falls within a line. For example, 25 with a first line of 20
                                // characters becomes 4 on the second line. Once the line is found
                                // it is set to 0, so no later line is marked. This changes the
                                // downloaded variable object itself.
                                if (variable.entryStart > 0)
                                {
                                    if (variable.entryStart > strZeile.Length)
                                        variable.entryStart -= strZeile.Length + 1;
                                    else
                                    {
                                        textzeile.BeginnEintrag = variable.entryStart.ToString("D2");
                                        variable.entryStart = 0;
                                    }
                                }
                                // A null group is stored as "" so every line has a non-null
                                // alternative group.
                                if( variable.group!=null )
                                    textzeile.AlternativGruppe = variable.group;
                                else 
                                    textzeile.AlternativGruppe = "";
                                textzeile.PubCode = variable.publicationCode;
                                pos.Postext.AddTextzeile(textzeile);
                            }

                            // requiredNodes and disallowedNodes must both be non-null. A switch is
                            // recorded only when at least one of them has entries.
                            if (variable.requiredNodes.Length > 0 || variable.disallowedNodes.Length > 0 )
                            {
                                SwitchVariable switchVariable = new SwitchVariable();
                                switchVariable.VarNr = variable.number;

                                switchVariable.requiredNum = new IPositionsnummer[variable.requiredNodes.Length];
                                int j = 0;
                                foreach (string sPosnumKurz in variable.requiredNodes)
                                {
                                    IPositionsnummer posnumv = new Positionsnummer(kapnum.Posnum);
                                    // A short node number becomes a full position number by
                                    // putting the same six-character chapter prefix in front, as
                                    // for the node itself.
                                    posnumv.Posnum = posnumv.Posnum.Substring(0, 6) + sPosnumKurz;
                                    switchVariable.requiredNum.SetValue(posnumv, j);
                                    j++;
                                }

                                switchVariable.disallowedNum = new IPositionsnummer[variable.disallowedNodes.Length];
                                j = 0;
                                foreach (string sPosnumKurz in variable.disallowedNodes)
                                {
                                    IPositionsnummer posnumv = new Positionsnummer(kapnum.Posnum);
                                    posnumv.Posnum = posnumv.Posnum.Substring(0, 6) + sPosnumKurz;
                                    switchVariable.disallowedNum.SetValue(posnumv, j);
                                    j++;
                                }

                                pos.SwitchListe.Add(switchVariable);
                            }

                            if (variable.hint != null)
                            {
                                // The hint holder is created on first need and is shared by
                                // variable hints and the position hint below.
                                if (pos.Hinweistextdaten == null)
                                    pos.Hinweistextdaten = new Hinweistexte();
                                pos.Hinweistextdaten.setHinweistextZuVariable(variable.number, variable.hint);
                            }
                        }
                    }
                }

                if (poston != null)
                {
                    if (poston.hint != null && poston.hint.Length>0)
                    {
                        if (pos.Hinweistextdaten == null)
                            pos.Hinweistextdaten = new Hinweistexte();
                        pos.Hinweistextdaten.setHinweistextZuPosition(poston.hint);
                    }
                }

                // A repeat position stores its template and its end position as full numbers with
                // the same chapter prefix.
                if (posrep != null)
                {
                    IPositionsnummer posnumv = new Positionsnummer(kapnum.Posnum);
                    posnumv.Posnum = posnumv.Posnum.Substring(0, 6) + posrep.template;
                    pos.TemplatePosnum = posnumv;

                    posnumv = new Positionsnummer(kapnum.Posnum);
                    posnumv.Posnum = posnumv.Posnum.Substring(0, 6) + posrep.untilPosition;
                    pos.UntilPosnum = posnumv;
                }

                if (node is NPKSubposition)
                {
                    // Only subpositions carry a unit, padded to two characters. Every other node
                    // gets two spaces.
                    pos.Mengeneinheit = ((NPKSubposition)node).unit.PadRight(2);
                    // A NaN price means none was delivered, and the position's price is then left
                    // unchanged.
                    if (!Double.IsNaN(((NPKSubposition)node).price1))
                        pos.Einheitspreis1 = Convert.ToDecimal(((NPKSubposition)node).price1);
                    if (!Double.IsNaN(((NPKSubposition)node).price2))
                        pos.Einheitspreis2 = Convert.ToDecimal(((NPKSubposition)node).price2);
                    if (!Double.IsNaN(((NPKSubposition)node).price3))
                        pos.Einheitspreis3 = Convert.ToDecimal(((NPKSubposition)node).price3);

                    // Ist der Abschnitt vorher schon eingetragen worden, muss wieder Textpositionsast = false gesetzt werden
                    IPositionsnummer posnumAbschnitt = pos.Posnum.ToLevel(ePosLevel.Abschnitt, '0');
                    // ToLevel cuts the number down to section and subsection level, filling with
                    // '0'. Only ancestors already in Positionen are changed.
                    KatalogPosition posAbschnitt = npk.Positionen.GetPosition(posnumAbschnitt);
                    if (posAbschnitt != null)
                    {
                        if (posAbschnitt.Textpositionsast)
                            posAbschnitt.Textpositionsast = false;
                    }
                    IPositionsnummer posnumUnterabschnitt = pos.Posnum.ToLevel(ePosLevel.Unterabschnitt, '0');
                    KatalogPosition posUnterabschnitt = npk.Positionen.GetPosition(posnumUnterabschnitt);
                    if (posUnterabschnitt != null)
                    {
                        if (posUnterabschnitt.Textpositionsast)
                            posUnterabschnitt.Textpositionsast = false;
                    }
                }
                else
                    pos.Mengeneinheit = "  ";

                if (poston != null)
                {
                    if (poston.drawingID != null)
                    {
                        // The flag is set to true just before, so the delegate is called whenever
                        // a drawing ID is present.
                        bool bSerializationMode = true;
                        if (bSerializationMode)
                        {
                            pos.Blickfangzeichnung = blickfangzeichnungladen(poston.drawingID);
                            if (pos.Blickfangzeichnung == null)
                            {
                                // Blickfangzeichnung mit der Referenz eintragen
                                pos.Blickfangzeichnung = new Drawing();
                                pos.Blickfangzeichnung.number = poston.drawingID;
                            }
                        }
                    }
                }
                // The first search title line of a selection position is turned into an editable
                // variable line with begin entry "01".
                if (bAuswahl && pos.Suchtiteltext != null && pos.Suchtiteltext.CountTextzeilen > 0)
                {
                    textzeile = pos.Suchtiteltext.GetTextzeile(0);
                    textzeile.VariableNr = "01";
                    textzeile.BeginnEintrag = "01";
                }
                // The node is committed before its sub-nodes are walked, and they reuse the same
                // prefix.
                npk.Positionen.UpdatePosition(pos);
                if (node.subNodes != null)
                {
                    for (int i = 0; i < node.subNodes.Length; i++)
                        Traverse(kapnum, node.subNodes[i], blickfangzeichnungladen, dok);
                }
            }
            catch (Exception e)
            {
                // Only this node and its subtree are lost. The recursion above catches per node,
                // so siblings still load.
                MessageBox.Show(e.StackTrace, e.Message);
            }
        }

        public void Read(NPKGliederungStructure gs, IDokument dok)
        {
            // dok must be an NPKVerzeichnis, and it is checked before anything is changed.
            NPKVerzeichnis nv = dok as NPKVerzeichnis;
            if (nv == null)
                throw new ArgumentException(String.Format("dok vom Typ {0} wird hier erwartet", typeof(NPKVerzeichnis)));

            // Sprachcode aktualisieren
            string sprachcode = new SPConline().getSprachcode(gs.language);
            // As in the chapter Read, an existing language code wins over the downloaded one.
            // Traverse below uses the catalog's code, not the downloaded one.
            if (nv.Sprachcode.Length == 0)
                nv.Sprachcode = sprachcode;

            // akt. Version/Jahr übernehmen
            nv.Versionsjahr.Jahr4 = gs.version.ToString("D4");


            for (int i = 0; i < gs.subNodes.Length; i++)
            {
                Traverse(gs.subNodes[i], dok);
            }
            dok = nv as IDokument;
        }
        public void Traverse(NPKGliederung ng, IDokument dok)
        {
            try
            {
                NPKVerzeichnis nv = dok as NPKVerzeichnis;
                IPositionsnummer posnum = new Positionsnummer("");
                posnum.Posnum = ng.number;
                // The number is the outline number as it is, with no padding, then the catalog's
                // language code, then the two-character release-year code.
                posnum.Posnum += nv.Sprachcode;
                Jahreszahl jz = new Jahreszahl();
                jz.Jahr4 = ng.releaseYear.ToString("D4");
                posnum.Posnum += jz.Jahr2;
                KapitelPosition posBL = nv.Kapitelverzeichnis.AddNewPosition(posnum);
                Textzeile textzeile = new Textzeile();
                textzeile.VariableNr = "00";
                textzeile.ZeileNr = "01";
                textzeile.AlternativGruppe = "";
                textzeile.BeginnEintrag = "";
                textzeile.Text = ng.title;
                posBL.Suchtiteltext.AddTextzeile(textzeile);

                // The copy keeps the position text and the search title from sharing one line
                // object.
                Textzeile textzeile2 = new Textzeile(textzeile);
                posBL.Postext.AddTextzeile(textzeile2);
                nv.Kapitelverzeichnis.UpdatePosition(posBL);

                if (ng.subNodes != null)
                {
                    for (int i = 0; i < ng.subNodes.Length; i++)
                        Traverse(ng.subNodes[i], dok);
                }
            }
            catch (Exception e)
            {
                // A failing outline node is skipped with its subtree, and the next sibling is
                // still processed.
                MessageBox.Show(e.StackTrace, e.Message);
            }
        }

        #endregion
    }
}
