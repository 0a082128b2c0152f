namespace PRIDALOR.LANLAVIK
{
    using System;
    using System.Collections.Generic;
    using PRIDALOR.LIB;
    using System.Windows;

    /// <summary>
    /// Eco-Devis Details zu den Kriterien einer Variablen
    /// </summary>
    [Serializable]
    public class EcoDevisKriterien
    {
        /// <summary>
        /// Geltungsbereich - Properties (Typ) der Klasse zum halten der Geltungsbereich
        /// </summary>
        public string Geltungsbereich
        {
            get;
            set;
        }

        /// <summary>
        /// Kennzeichnung - Eigenschaft (Typ) der Klasse zum halten der Kennzeichnung
        /// </summary>
        public string Kennzeichnung
        {
            get;
            set;
        }

        /// <summary>
        /// Material - Eigenschaft (Typ) der Klasse zum halten der Material
        /// </summary>
        public string Material
        {
            get;
            set;
        }

        /// <summary>
        /// Graue Energie - Eigenschaft (Typ) der Klasse zum halten der Graue Energie
        /// </summary>
        public string _Graue_Energie
        {
            get;
            set;
        }

        /// <summary>
        /// Loesemittelemissionen - Eigenschaft (Typ) der Klasse zum halten der Loesemittelemissionen
        /// </summary>
        public string Loesemittelemission
        {
            get;
            set;
        }

        /// <summary>
        /// Umwelt_und_gesundheitsrelevante_Bestandteile - Eigenschaft (Typ) der Klasse zum halten der Umwelt_und_gesundheitsrelevante_Bestandteile
        /// </summary>
        public string _Umwelt_und_gesundheitsrelevante_Bestandteile
        {
            get;
            set;
        }

        /// <summary>
        /// Emissionen_aus_Schwermetallen - Eigenschaft (Typ) der Klasse zum halten der Emissionen_aus_Schwermetallen
        /// </summary>
        public string _Emissionen_aus_Schwermetallen
        {
            get;
            set;
        }

        /// <summary>
        /// Formaldehydemissionen - Eigenschaft (Typ) der Klasse zum halten der Formaldehydemissionen
        /// </summary>
        public string Formaldehydemissionen
        {
            get;
            set;
        }

        /// <summary>
        /// Biozide - Eigenschaft (Typ) der Klasse zum halten der Biozide
        /// </summary>
        public string Biozide
        {
            get;
            set;
        }

        /// <summary>
        /// Fungizide - Eigenschaft (Typ) der Klasse zum halten der Fungizide
        /// </summary>
        public string Fungizide
        {
            get;
            set;
        }

        /// <summary>
        /// Halogengehalt - Eigenschaft (Typ) der Klasse zum halten der Halogengehalt
        /// </summary>
        public string Halogengehalt
        {
            get;
            set;
        }

        /// <summary>
        /// Emissionsstandard - Eigenschaft (Typ) der Klasse zum halten der Emissionsstandard
        /// </summary>
        public string Emissionsstandard
        {
            get;
            set;
        }

        /// <summary>
        /// Holzauswahl - Eigenschaft (Typ) der Klasse zum halten der Holzauswahl
        /// </summary>
        public string Holzauswahl
        {
            get;
            set;
        }

        /// <summary>
        /// Entsorgung - Eigenschaft (Typ) der Klasse zum halten der Entsorgung
        /// </summary>
        public string Entsorgung
        {
            get;
            set;
        }

    }
    


	/// <summary>
    /// Eco-Devis-Daten, die zu einer bekannten Variablenkennzeichnung gehören.
    /// </summary>
    [Serializable]
    public class EcoDevis : Kontextdatum
    {
        /// <summary>
        /// Type - Eigenschaft (Typ) der Klasse zum halten der Type-Eigenschaft
        /// </summary>
        public string type;

        /// <summary>
        /// Mark - Eigenschaft (Typ) der Klasse zum halten der Mark-Eigenschaft
        /// </summary>
        public string mark;

        /// <summary>
        /// ShortDescription - Eigenschaft (Typ) der Klasse zum halten der ShortDescription-Eigenschaft
        /// </summary>
        public string shortDescription;

        /// <summary>
        /// EcoText - Eigenschaft (Typ) der Klasse zum halten der EcoText-Eigenschaft
        /// </summary>
        public string ecoText;

        /// <summary>
        /// Note - Eigenschaft (Typ) der Klasse zum halten der Note-Eigenschaft
        /// </summary>
        public string note;

        /// <summary>
        /// Gibt die Funktionseinheit an
        /// </summary>
        public string Funktionseinheit
        {
            get;
            set;
        }

        /// <summary>
        /// Gibt die Backreferenzbemerkungen an
        /// </summary>
        public string Bemerkungen
        {
            get;
            set;
        }

        /// <summary>
        /// Initialised to an empty list so that RatingVisibility can read Count; setting Rating to
        /// null makes that getter throw.
        /// </summary>
        private List<EcoDevisKriterien> rating = new List<EcoDevisKriterien>();

        /// <summary>
        /// Rating - Liste der Kriterien
        /// </summary>
        public List<EcoDevisKriterien> Rating
        {
            get { return rating; }
            set { rating = value; }
        }

        /// <summary>
        /// The same rule applies to Comparisons and ComparisonsVisibility.
        /// </summary>
        private List<EcoDevisKriterien> comparisons = new List<EcoDevisKriterien>();

        /// <summary>
        /// Comparisons - Auflistung der Vergleichskriterien
        /// </summary>
        public List<EcoDevisKriterien> Comparisons
        {
            get { return comparisons; }
            set { comparisons = value; }
        }


		#region accessors
        /// <summary>
        /// Eigenschaft, die die Sichtbarkeit der Eigenschaft
        /// ShortDescription angibt.
        /// </summary>
        public Visibility ShortDescriptionVisibility
        {
            get
            {
                if (string.IsNullOrEmpty(shortDescription))
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Eigenschaft, die die Sichtbarkeit der Eigenschaft
        /// Note angibt.
        /// </summary>
        public Visibility NoteVisibility
        {
            get
            {
                if (string.IsNullOrEmpty(note))
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Eigenschaft, die die Sichtbarkeit der Eigenschaft
        /// EcoText angibt.
        /// </summary>
        public Visibility EcoTextVisibility
        {
            get
            {
                if (string.IsNullOrEmpty(ecoText))
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Eigenschaft, die die Sichtbarkeit der Eigenschaft
        /// Rating angibt.
        /// </summary>
        public Visibility RatingVisibility
        {
            get
            {
                // An empty list hides the rating block.
                if (Rating.Count == 0)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Eigenschaft, die die Sichtbarkeit der Eigenschaft
        /// Comparisons angibt.
        /// </summary>
        public Visibility ComparisonsVisibility
        {
            get
            {
                if (Comparisons.Count == 0)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }

        /// <summary>Gets or sets the Type.</summary>
        public string Type
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>Gets or sets the Mark.</summary>
        public string Mark
        {
            get { return mark; }
            set { mark = value; }
        }

        /// <summary>Gets or sets the ShortDescription.</summary>
        public string ShortDescription
        {
            get { return shortDescription; }
            set { shortDescription = value; }
        }

        /// <summary>Gets or sets the EcoText.</summary>
        public string EcoText
        {
            get { return ecoText; }
            set { ecoText = value; }
        }

        /// <summary>Gets or sets the Note.</summary>
        public string Note
        {
            get { return note; }
            set { note = value; }
        }
		#endregion

        /// <summary>Initializes a new instance of the <see cref="EcoDevis" /> class.</summary>
		public EcoDevis()
		{
		}

        /// <summary>Initializes a new instance of the <see cref="EcoDevis" /> class.</summary>
        /// <param name="that">Der zu kopierende Eco-Devis Eintrag</param>
        public EcoDevis(EcoDevis that)
            : base(that)
        {
            Type = that.Type;
            Mark = that.Mark;
            ShortDescription = that.ShortDescription;
            EcoText = that.EcoText;
            Note = that.Note;
            Funktionseinheit = that.Funktionseinheit;
            Bemerkungen = that.Bemerkungen;
            // The criteria are copied into new lists, so clearing or filling the copy's lists
            // leaves the original's alone.
            Rating = new List<EcoDevisKriterien>(that.Rating);
            Comparisons = new List<EcoDevisKriterien>(that.Comparisons);
        }

        /// <summary>
        /// Gibt eine Kopie von sich als Clone zurück
        /// </summary>
        /// <returns>Die geklonten Eco-Devis-Daten.</returns>
        public EcoDevis Clone()
        {
            return new EcoDevis(this);
        }
    }
}
