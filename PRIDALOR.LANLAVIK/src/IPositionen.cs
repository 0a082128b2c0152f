using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using PRIDALOR.LIB;

namespace PRIDALOR.LANLAVIK
{
	// IPositionstext

	public delegate bool NotificationNum(IPositionsnummer num);
	/// <summary>
	/// Callbacks for a single item return bool, so the subscriber's answer goes back to the caller;
	/// what true means is up to the caller.
	/// </summary>
	public delegate bool NotificationPos(IPosition pos, string property);
	/// <summary>
	/// An ITeilmenge cannot call the licence check itself, so this delegate is set at program
	/// start; until then IsLANLAVIKLizenzNutzen cannot reach the check.
	/// </summary>
	public delegate bool delegateIsCRBLizenzNutzen(IPositionsnummer num);

	public delegate void NotificationCollection();

	public enum eAnwLevel
	{
		/// <summary>
		/// Each hierarchy enum uses -1 for "not a level", so a value of 0 is a real level (the
		/// document title) and not the default "unset".
		/// </summary>
		ungueltig = -1,
		Dokumenttitel = 0,
		Haupttitel = 1,
		Titel = 2,
		Absatz = 3,
	}

	public enum eBkpLevel
	{
		ungueltig = -1,
		Dokumenttitel = 0,
		maingroup = 1,
		elementgroup = 2,
		element = 3,
		/// <summary>
		/// Levels rise with depth: maingroup 1 down to subelement 4. Code that compares levels
		/// numerically depends on this order.
		/// </summary>
		subelement = 4,
		/// <summary>
		/// Below subelement, with the value 5 = MaxCodeLenghtBkp (ToBkpLevel reads the value as the
		/// code length). BkpLevel() does not return it; level comparisons use it as a bound.
		/// </summary>
		zuschlag = 5,
	}

	public enum eKonditionArt
	{
		ungueltig = -1,
		/// <summary>
		/// There is no member with value 0, so a default(eKonditionArt) is neither ungueltig nor a
		/// valid condition type.
		/// </summary>
		Rabatt = 1,
		Mehrwertsteuer = 2,
		Skonto = 3,
		Rueckbehalt = 4,
		Recyclinggebuehr = 5,
		Baureinigung = 6,
		Baureklame = 7,
		Versicherung = 8,
		Energiekosten = 9,
		Wasserkosten = 10,
		Abzug_allgemein = 11,
		Aufschlag_allgemein = 12,
		uebrige = 13,
	}

	public enum eKonditionPflicht
	{
		/// <summary>
		/// Empfohlen is 0, so an eKonditionPflicht left at its default value counts as
		/// "recommended".
		/// </summary>
		Empfohlen = 0,
		WertFrei = 1,
		WertZwingend = 2,
	}

	public enum ePosLevel
	{
		ungueltig = -1,
		/// <summary>
		/// The values run from the coarsest level (0) to the finest (9). Inserting a member or
		/// renumbering one changes every comparison and any stored value.
		/// </summary>
		Kapitelgruppe = 0,
		Kapiteluntergruppe = 1,
		Kapitel = 2,
		/// <summary>
		/// Abschnitt000 sits between Kapitel and Abschnitt, so it must keep the value 3 to keep the
		/// ordering by depth intact.
		/// </summary>
		Abschnitt000 = 3,
		Abschnitt = 4,
		Unterabschnitt = 5,
		Hauptposition = 6,
		Unterpositionsgruppe = 7,
		Unterpositionsuntergruppe = 8,
		Unterposition = 9,
	}

	public enum eToInlineFormat
	{
		/// <summary>
		/// undefiniert is 0 and is also the default. A format that was never set cannot be told
		/// apart from one set explicitly to undefiniert.
		/// </summary>
		undefiniert = 0,
		Anw_Text = 1,
		Anw_Dokumenttitel = 2,
		Anw_Haupttitel = 3,
		Anw_Titel = 4,
		Anw_Absatz = 5,
		Anw_HT = 6,
		Anw_Praefix = 7,
		Bkp_Text = 8,
		Bkp_Titel = 9,
		Bkp_Dokumenttitel = 10,
		Bkp_maingroupTitel = 11,
		Bkp_elementgroupTitel = 12,
		Bkp_elementTitel = 13,
		Bkp_subelementTitel = 14,
		Bkp_maingroupText = 15,
		Bkp_elementgroupText = 16,
		Bkp_elementText = 17,
		Bkp_subelementText = 18,
		Bkp_M_GpE = 19,
		Meh_ME = 20,
		Num_Praefix = 21,
		Num_Praefix_Kontext = 22,
		Num_PPP = 23,
		Num_PPP000 = 24,
		Num_KapPPP = 25,
		Num_KapSJJPPP = 26,
		Txt_Volltext_VarNr = 27,
		Txt_Volltext_VarNr_HWT = 28,
		Txt_AlternativgruppenCode = 29,
		Txt_Suchtitel = 30,
		Txt_Kapitelgruppe = 31,
		Txt_Kapitel = 32,
	}

	public enum eToStringFormat
	{
		/// <summary>
		/// The numbers here are independent of eToInlineFormat: Anw_HT is 1 here and 6 there. Never
		/// cast one format enum to the other.
		/// </summary>
		undefiniert = 0,
		Anw_HT = 1,
		Bkp_M_GpE = 2,
		Meh_ME = 3,
		Meh_Bezeichnung = 4,
		Kap_KKK = 5,
		Kap_KKK_S_JJ = 6,
		Pos_PPP = 7,
		Pos_PPP000 = 8,
		Txt_Volltext = 9,
		Txt_Volltext_normalisiert = 10,
		Txt_Kurztext1 = 11,
		Txt_Kurztext2 = 12,
		Txt_Suchtitel = 13,
		Txt_Hinweistext = 14,
	}

		/// <summary>
		/// Die Interface Klasse für alle Positionen, Dokumenttitelnummeren, etc.
		/// </summary>
		public interface IPositionstext : IComparable, ICloneable
		{
			string ToString();
			string ToString(eToStringFormat Format);

			/// <summary>
			/// The text is appended to the given InlineCollection. pos supplies the context for
			/// formats that need the surrounding position.
			/// </summary>
			void ToInline(InlineCollection ilc, eToInlineFormat format, IPosition pos);

			bool IsSpezialposition { get; }

				/// <summary>
				/// Es wird true geliefert, wenn der Inhalt für den Export in ein anderes
				/// Ausschreibungsformat geeignet ist.
				/// </summary>
			bool IsValid { get; }

			/// <summary>
			/// Returns bool, so a line that is not accepted is reported to the caller instead of
			/// throwing.
			/// </summary>
			bool AddTextzeile(ITextzeile tz);
			ITextzeile GetTextzeile(int idx);
			int CountTextzeilen { get; }
			IPositionstext FilterByPubcode(string pubcodeliste);

				/// <summary>
				/// Es wird geprüft, ob sich der übergebene String (Teil- oder Herkunftsnummer) im Objekt befindet.
				/// </summary>
				/// <param name="text">Gesuchter String</param>
				/// <returns>true: number wurde gefunden; false: number wurde nicht gefunden.</returns>
			bool Find(string text);

				/// <summary>
				/// Liefert das Ergebnis aus allen Textzeilen und entfernt alle Variablen, die keine gültige Teilmenge besitzen.
				/// </summary>
				/// <param name="b00">Wenn True, wird 00 bei leeren Variablen oder 0 ausgegeben.</param>
				/// <returns>Kompletter Text.</returns>
			List<string> GetVariablen(bool b00);

			/// <summary>
			/// Serialize and Deserialize must write and read the same fields in the same order, or
			/// older stored data can no longer be read.
			/// </summary>
			void Serialize(BinaryWriterD5 writer);
			void Deserialize(BinaryReaderD5 reader);
		}








		// ISuchtitel

		/// <summary>
		/// Diese Klasse hat alle "Such-Titel-Objekte".
		/// Aus beschleunigungs-Gründen gibt es 2 Listen.
		/// Die Liste nach Position und eine Liste Sortiert nach Text.
		/// Jede Position wird nach all ihren verschiedenen (PubCode/Variante/Beginneintrag) Suchtiteln einmal aufgenommen
		/// </summary>
		public interface ISuchtitel
		{
			/// <summary>
			/// Both lists hold the same entries. SortedListe is ordered by text and Liste by
			/// position, so Clear and AddSuchtitel must keep them in step.
			/// </summary>
			ObservableSortedSuchtitelList<IPositionstext> SortedListe { get; }
			IList<IPositionstext> Liste { get; }
			/// <summary>
			/// Adds one entry per distinct PubCode/variant/starting-entry search title of the
			/// position, so one position may produce several entries.
			/// </summary>
			void AddSuchtitel(IPosition p);

			void Clear();
		}

// ITeilmengen



		/// <summary>
		/// Die Interface Klasse enthält alle Teilmengen dieser Position bzw. RG.
		/// Die Liste ist sortiert nach KeyMGL und SubKey.
		/// </summary>
		public interface ITeilmengen : ICloneable
		{
			/// <summary>
			/// A non-generic ArrayList, so elements are typed as object; callers cast them to
			/// ITeilmenge. Its order by KeyMGL and SubKey is what IndexOf relies on.
			/// </summary>
			ArrayList Liste { get; }

			/// <summary>
			/// On false, fehlermeldung and fehlercode say why the subset was rejected; positionen
			/// and AllMGL are needed to check it against the other positions.
			/// </summary>
			bool AddTeilmenge(ITeilmenge tm, IPosition pos, Positionen<DevisPosition> positionen, AllMGLDefs AllMGL, out string fehlermeldung, out int fehlercode);
			/// <summary>
			/// Removal can fail too, and then the reason is reported through the out parameters.
			/// </summary>
			bool RemoveTeilmenge(ITeilmenge tm, IPosition pos, out int fehlercode, out string fehlermeldung);
			ITeilmenge GetTeilmenge(int idx);
			/// <summary>
			/// Liefert den Index der gespeicherten Teilmenge, die dem Key entspricht.
			/// </summary>
			/// <param name="tm">ITeilmenge.</param>
			/// <returns>Index der Teilmenge oder -1 falls nicht gefunden.</returns>
			int IndexOf(ITeilmenge tm);

			int CountTeilmengen { get; }


			bool Find(string text);
		}




		// ITeilmenge

		/// <summary>
		/// Die Interface Klasse einer Teilmenge (Auswahl mit Mutationsmöglichkeit)
		/// </summary>
		public interface ITeilmenge : IComparable, ICloneable
		{
			string ToString();

			/// <summary>
			/// NotNull, wenn Teilmenge aus einer Liste von Teilmengen stammt, die bereits sortiert wurden,
			/// damit diese nahtlos in die DataGrids der Weboberfläche übergeben werden kann
			/// </summary>
			int SortNr { get; set; }

			string KeyMGL { get; }
			/// <summary>
			/// bDiffVB controls whether the keys are compared with the VB distinction taken into
			/// account.
			/// </summary>
			bool IsKeyMatchTo(bool bDiffVB, ITeilmenge tm);
			bool IsMatchingTo(ArrayList tmList);
			bool IsKeyEqualTo(ITeilmenge tm);

			/// <summary>
			/// Ordering by key only, which is separate from CompareTo, so a key sort and a full
			/// sort can give different orders.
			/// </summary>
			int KeyCompareTo(ITeilmenge tm);

			/// <summary>
			/// Compares values, not keys. Two subsets can have equal keys and different quantities
			/// or prices.
			/// </summary>
			bool IsValuesEqualTo(ITeilmenge tm);

				/// <summary>
				/// Prüft alle Mengen, ob sie gültig sind.
				/// Ungültige Mengen können immer gerettet oder gelöscht werden.
				/// </summary>
			bool IsValid(IPosition pos, Positionen<DevisPosition> positionen, AllMGLDefs AllMGL, out string fehlermeldung, out int fehlercode);

				/// <summary>
				/// Das Value IsUniformPreisKV wird auf der <code>StandardTeilmenge</code>zu Programmstart ermittelt.
				/// Dieser Wert regelt ob im Kontext-Undo nach Einträgen in den Teilmengen die PreisKV von jeder Teilmenge aktualisiert werden muss.
				/// Hat true zur Folge, dass PreisKV überall gleich ist und somit die PreisKV nur in der <code>StandardTeilmenge</code>
				/// angepasst werden muss und keine Aktualisierungen vorgenommen werden müssen.
				/// Hat false zur Folge, dass PreisKV überall unterschiedlich ist und daher beim Neuberechnen jede Teilmenge angepasst werden muss.
				/// </summary>
				/// <remarks>
				/// Beim Programmstart gibt dieser Wert falsch geliefert, obwohl alle Werte in der Datenbank gleich sind!!!
				/// Es muss beim Laden der Datenbank der Aufruf <code>SetIsUniformPreisKV(bool)</code> gemacht werden!
				/// </remarks>
			bool IsUniformPreisKV { get; }
			/// <summary>
			/// Must be called while the database is loaded. Otherwise IsUniformPreisKV stays false,
			/// and every subset's PreisKV is recalculated needlessly.
			/// </summary>
			void SetIsUniformPreisKV(bool value);

				/// <summary>
				/// Berechnet die Einzelbeträge. Wird auf jeden Fall im Gui angehängt, da Eigenschaften wie 
				/// Variantengruppe etc geändert werden.
				/// </summary>
			void RechnenBruttoNetto(EtappenListe etappen, Konditionen konditionen);

			IPosition Pos { get; set; }

			/// <summary>
			/// Wird zb verwendet, um die Glieder from typ DevisPosition zu markieren 
			/// wenn sie aufgrund eines bestimmten Datums rot markiert werden sollen
			/// </summary>
			bool IsFiltered { get; set; }

			/// <summary>
			/// Wird zb verwendet, um Buttons wie "datum löschen" einzubrenden
			/// </summary>
			Visibility IsFilteredVisibility { get; }

				/// <summary>
				/// Liefert True, falls diese Teilmenge die lizenz-pflichtigen KKKSJJ Variant.-Gruppen verwendet.
				/// Die Funktion kann in dieser Klasse nicht direkt aufgerufen werden, darum wird das entsprechende
				/// Delegat korrekterweise zu Programmstart gesetzt.
				/// </summary>
			bool IsLANLAVIKLizenzNutzen { get; }


			#region DevisPosition Selektoren Eigenschaften
			string KostenArt { get; set; }
			string KostenArtCode { get; set; }
			string KostenArtTitle { get; set; }
			string ObjPos { get; set; }
			string ObjPosTitle { get; set; }
			string ElementArt { get; set; }
			string ElementArtCode { get; set; }
			string ElementArtTitle { get; set; }
			string EinrTyp { get; set; }
			string EinrTypTitle { get; set; }
			string Nutzungsgliederung { get; set; }
			string NutzungsgliederungTitle { get; set; }
			string Raumgliederung { get; set; }
			string RaumgliederungTitle { get; set; }


			/// <summary>
			/// Liefert VarGr-Wert (auch bei Kapitel-GL gefüllt).
			/// </summary>
			string VarGr { get; set; }

			/// <summary>
			/// Liefert VarGr-Title (auch bei Kapitel-GL gefüllt).
			/// </summary>
			string VarGrTitle { get; set; }

			IPositionsnummer PreisRelVB { get; set; }
			string Verbandskalkulation { get; set; }
			string NachtragCode { get; set; }
			string UntId { get; set; }
			#endregion DevisPosition Selektoren


			decimal Menge { get; set; }
			char MengenArt { get; set; }


				/// <summary>
				/// Liefert die Menge als String oder ein Leerzeichen, falls kein Wert gesetzt ist.
				/// </summary>
			string MengeText { get; set; }

				/// <summary>
				/// Eigentlich wäre diese Eigenschaft in die Klasse <see cref="DevisPosition"/> gehörend, doch da es auch PositionenMenge gibt, die nicht von <see cref="DevisPosition"/> abgeleitet ist, steht sie in der Klasse <see cref="Teilmengen"/>
				/// </summary>
			decimal MengeEff { get; set; }

				/// <summary>
				/// Liefert MengeEff als String.
				/// </summary>
			string MengeEffText { get; set; }

			Ausmasszeilen Ausmass { get; }

			/// <summary>
			/// True, wenn HasAusmasszeilen
			/// </summary>
			bool HasAusmasszeilen { get; }

			/// <summary>
			/// Falls a Ausmasszeilen vorhanden ist, wird für grafische Darstellung von XAML
			/// ein dichtes Quadrat angezeigt, ansonsten wird gar nichts angezeigt.
			/// </summary>
			Visibility HasAusmasszeilenVisibility { get; }


				/// <summary>
				/// Wenn True, bedeutet dies, dass der Block Menge und Ausmass nicht mehr mutiert werden kann.
				/// Dies ist bei Leistungsteilmengen möglich. Auch die Statusanzeige im View hat sich entsprechend zu ändern.
				/// </summary>
			bool FertigAusgemessen { get; set; }

			char PreisArt { get; set; }

			decimal PreisKV { get; set; }

			decimal PreisWV { get; set; }

			/// <summary>
			/// Nullable so that "no value" can be told apart from a rate of 0.
			/// </summary>
			decimal? vRG { get; set; }
			decimal? MWStSatz { get; set; }


				/// <summary>
				/// Wert von MengeEff.
				/// </summary>
			decimal? MengenTotal { get; set; }

				/// <summary>
				/// Unveränderter Rechnungswert (Positionen auf dem Bauplatz beim Regieeinsatz).
				/// </summary>
			decimal MengenTotalUnverrechnet { get; set; }

				/// <summary>
				/// Bei Regie: Wert aus PPP007000 (Etappenwert*MengeEff des letzten ApU).
				/// </summary>
			decimal MengenTotalVerrechnet { get; set; }


				/// <summary>
				/// Wenn Regieeinsatz: Aktuell gültiger Rechnungswert.
				/// </summary>
			decimal MengenTotalRechnung { get; set; }


				/// <summary>
				/// Wert MengeEff*PreisWV.
				/// </summary>
			decimal Betrag { get; set; }

				/// <summary>
				/// Unveränderter Rechnungswert (Positionen auf dem Bauplatz beim Regieeinsatz).
				/// </summary>
			decimal BetragTotalUnverrechnet { get; set; }

				/// <summary>
				/// Unveränderter Rechnungswert (Positionen auf dem Bauplatz beim Regieeinsatz).
				/// </summary>
			decimal BetragTotalVerrechnet { get; set; }


				/// <summary>
				/// Wenn Regieeinsatz: Aktuell gültiger Rechnungswert.
				/// </summary>
			decimal BetragTotalRechnung { get; set; }

				/// <summary>
				/// True falls dies die berechnete Teilmenge ist, die im ApU einzurechnen ist.
				/// </summary>
			bool Einzurechnen { get; set; }


				/// <summary>
				/// Differenz der Beträge zweier Titel wird für den ClipBoard benötigt.
				/// </summary>
			decimal? DifferenzBetrag { get; set; }

				/// <summary>
				/// Differenz der Beträge zweier Titel wird für den ClipBoard benötigt.
				/// </summary>
			decimal? DifferenzBetragProzent { get; set; }
		}


		// IZeilennummer

		/// <summary>
		/// Die Interface Klasse einer Zeilennummer (Kombination von VaKo und ZeilenNr.)
		/// </summary>
		public interface IZeilennummer : IComparable, ICloneable
		{
			/// <summary>
			/// These also appear on ITextzeile. Keep both in step with the ITextzeile's
			/// Zeilennummer.
			/// </summary>
			string VariableNr { get; set; }
			string ZeileNr { get; set; }

			void Serialize(BinaryWriterD5 writer);
			void Deserialize(BinaryReaderD5 reader);
		}

		// ITextzeile

		/// <summary>
		/// Die Interface Klasse einer Textzeile
		/// </summary>
		public interface ITextzeile : IComparable, ICloneable
		{
			string ToString();

			IZeilennummer Zeilennummer { get; set; }

			string VariableNr { get; set; }
			string ZeileNr { get; set; }

			string AlternativGruppe { get; set; }

			string BeginnEintrag { get; set; }
			string BeginnEintrag3rdParty { get; set; }

			bool IsAlternVar { get; set; }
			string PubCode { get; set; }
			/// <summary>
			/// This is the raw line text. IPositionstext.FilterByPubcode selects lines by PubCode.
			/// </summary>
			string Text { get; set; }

			void Serialize(BinaryWriterD5 writer);
			void Deserialize(BinaryReaderD5 reader);
		}

		// IPosition

		/// <summary>
		/// Die Interface Klasse für alle Positionen (Katalog-, Kapitel-, eBKP- und Devispositionen).
		/// </summary>
		public interface IPosition
		{
			/// <summary>
			/// Positionen&lt;T&gt; sets the number on a new position before it is inserted, so the
			/// setter is part of the interface.
			/// </summary>
			IPositionsnummer Posnum { get; set; }
			IPositionstext Postext { get; }
			IPositionstext Suchtiteltext { get; }
			IPositionstext Hinweistext { get; }

			/// <summary>
			/// Das Dokument, zu dem die Position gehört. Bei einem Devis ist es ein INPKDevis.
			/// </summary>
			IDokument Parent { get; set; }

			bool IsFiltered { get; }

				/// <summary>
				/// Liefert True, falls die Position die lizenz-pflichtigen Daten verwendet.
				/// Die Prüfung macht das INPKDevis im Parent.
				/// </summary>
			bool IsLANLAVIKLizenzNutzen { get; }

			event NotificationPos TeilmengenChanged;

			void OnPropertyChanged(string propertyName);
		}

		// IPositionsnummer

		/// <summary>
		/// Die Interface Klasse für alle Positionsnummern (Kapitel, Positionen, eBKP-Codes, Anwendung).
		/// CompareTo gives the order of the sorted position lists.
		/// </summary>
		public interface IPositionsnummer : IComparable, ICloneable
		{
			/// <summary>
			/// The number as stored: six characters chapter part, then the rest.
			/// </summary>
			string Posnum { get; set; }

			string ToString(eToStringFormat format);
			void ToInline(InlineCollection ilc, eToInlineFormat format);

			ePosLevel Level();
			/// <summary>
			/// Liefert die Nummer auf den Level levelTarget gekürzt bzw. mit padWith aufgefüllt.
			/// </summary>
			IPositionsnummer ToLevel(ePosLevel levelTarget, char padWith);

			eBkpLevel BkpLevel();
			IPositionsnummer ToBkpLevel(eBkpLevel levelTarget);
			string ToBkpIntern();
			string FormatiertToBkpIntern();

			eAnwLevel AnwLevel();

			bool IsReservefenster();
			bool IsPreisRelVBFenster(IPositionsnummer num);
			/// <summary>
			/// numList is an ArrayList of IPositionsnummer, as in Konditionszuordnung.PosnumList.
			/// </summary>
			bool IsMatchingTo(ArrayList numList);

			int KapToInt();
		}

		// IPositionen

		/// <summary>
		/// Die Interface Klasse einer Liste von Positionen, sortiert nach Positionsnummer.
		/// T has no constraint, so generic code with an unconstrained position type can use it.
		/// </summary>
		public interface IPositionen<T>
		{
			IList<T> Liste { get; }
			int Count { get; }

			/// <summary>
			/// Returns default(T) if no position has this number.
			/// </summary>
			T GetPosition(IPositionsnummer num);
			T GetPosition(int idx);

			/// <summary>
			/// Creates a position with the number num and inserts it.
			/// </summary>
			T AddNewPosition(IPositionsnummer num);
			bool AddNewPosition(T pos);

			/// <summary>
			/// Raises UpdateNotification with pos and property. property may be left out, then it
			/// is null.
			/// </summary>
			bool UpdatePosition(T pos, string property = null);
			bool EditPosition(ref T pos);

			event NotificationPos UpdateNotification;
			event NotificationNum RemoveNotification;
		}

		// IDokument

		/// <summary>
		/// Die Interface Klasse für alle Dokumente (Katalog, Verzeichnis, eBKP, Devis).
		/// </summary>
		public interface IDokument
		{
			string sLoadedFileName { get; set; }
			string sDefaultName { get; set; }
			bool DocIsDirty { get; set; }
		}

		// INPKDevis

		/// <summary>
		/// Das Devis-Dokument des Programms, das diese Bibliothek verwendet. Es wird als
		/// Position.Parent übergeben, darum ist es auch ein IDokument.
		/// </summary>
		public interface INPKDevis : IDokument
		{
			/// <summary>
			/// Answers for Position.IsLANLAVIKLizenzNutzen through the licence check that the program
			/// sets at start (see delegateIsCRBLizenzNutzen).
			/// </summary>
			bool CallDelegate_IsLANLAVIKLizenzNutzen(IPositionsnummer num);

			/// <summary>
			/// May be null when the devis has no definitions.
			/// </summary>
			AllMGLDefs AllMGLDefinitions { get; }

			/// <summary>
			/// True if measurement lines of a stage with this status count.
			/// </summary>
			bool IsAbrechnungsstatusAktiv(Abrechnungsstatus.eStatus status);

			/// <summary>
			/// Returns "" if the change from currentValue to newValue is allowed, otherwise the
			/// error text.
			/// </summary>
			string IsPreisArtValid(char newValue, char currentValue);
		}

		// IMengeneinheit

		/// <summary>
		/// Die Interface Klasse einer Mengeneinheit.
		/// </summary>
		public interface IMengeneinheit
		{
			/// <summary>
			/// The key in the unit lists, so it is only read through the interface.
			/// </summary>
			string Kuerzel { get; }
			string KuerzelXML { get; set; }
			string Bezeichnung { get; set; }
			string BezeichnungXML { get; set; }

			void ToInline(InlineCollection ilc, eToInlineFormat format);

			void Serialize(BinaryWriterD5 writer);
			void Deserialize(BinaryReaderD5 reader);
		}

		// IMengeneinheiten

		/// <summary>
		/// Die Interface Klasse der Liste aller Mengeneinheiten, Key ist das Kuerzel.
		/// </summary>
		public interface IMengeneinheiten
		{
			/// <summary>
			/// Returns null if a unit with this code already exists.
			/// </summary>
			IMengeneinheit AddNewMengeneinheit(string kuerzel);
			IMengeneinheit GetMengeneinheit(string kuerzel);
			bool UpdateMengeneinheit(IMengeneinheit meh);

			/// <summary>
			/// Fills the list with the standard units.
			/// </summary>
			void FillMengeneinheiten();

			void Serialize(BinaryWriterD5 writer);
			void Deserialize(BinaryReaderD5 reader);
		}

		// IKondition

		/// <summary>
		/// Die Interface Klasse einer Kondition (Rabatt, MWSt, Skonto etc.)
		/// </summary>
		public interface IKondition
		{
			int ConditionID { get; }
			eKonditionArt ConditionType { get; }
			decimal ConditionValue { get; }
			/// <summary>
			/// The order in which the conditions are calculated.
			/// </summary>
			int Level { get; }
			string Name { get; }
		}

		// IKonditionen

		/// <summary>
		/// Die Interface Klasse der Liste aller Konditionen eines Devis.
		/// </summary>
		public interface IKonditionen
		{
		}

}
