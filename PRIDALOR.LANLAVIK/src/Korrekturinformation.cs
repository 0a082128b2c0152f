namespace PRIDALOR.LANLAVIK
{
    using System.Windows;

    /// <summary>
    /// Klasse Korrekturinformation, enthält die Korrekturdaten zu einer Variablen
    /// </summary>
    public class Korrekturinformation : Kontextdatum
    {
        /// <summary>
        /// Type - Eigenschaft (Typ) der Klasse zum halten der Type-Eigenschaft
        /// </summary>
        private string type;

        /// <summary>
        /// Mark - Eigenschaft (Typ) der Klasse zum halten der Mark-Eigenschaft
        /// </summary>
        private string mark;

        /// <summary>
        /// ShortDescription - Eigenschaft (Typ) der Klasse zum halten der ShortDescription-Eigenschaft
        /// </summary>
        private string shortDescription;

        /// <summary>
        /// LongDescription - Eigenschaft (Typ) der Klasse zum halten der LongDescription-Eigenschaft
        /// </summary>
        private string longDescription;

        /// <summary>
        /// ReplacementText - Eigenschaft (Typ) der Klasse zum halten der ReplacementText-Eigenschaft
        /// </summary>
        private string replacementText;
		
        /// <summary>Initializes a new instance of the <see cref="Korrekturinformation" /> class.</summary>
		public Korrekturinformation()
		{
		}

        /// <summary>Initializes a new instance of the <see cref="Korrekturinformation" /> class.</summary>
        /// <param name="that">Die zu kopierende Korrekturinformation</param>
        public Korrekturinformation(Korrekturinformation that) : base(that)
        {
            // Copies every text field one to one; the strings are shared, and since strings are
            // immutable the copy still cannot change the source.
            Type = that.Type;
            Mark = that.Mark;
            ShortDescription = that.ShortDescription;
            LongDescription = that.LongDescription;
            ReplacementText = that.ReplacementText;
        }
		
		#region accessors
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
		
        /// <summary>Gets or sets the LongDescription.</summary>
        public string LongDescription
        {
            get { return longDescription; }
            set { longDescription = value; }
        }
		
        /// <summary>Gets or sets the ReplacementText.</summary>
        public string ReplacementText
        {
            get { return replacementText; }
            set { replacementText = value; }
        }

        /// <summary>
        /// Eigenschaft, die die Sichtbarkeit der Eigenschaft
        /// ShortDescription angibt.
        /// </summary>
        public Visibility ShortDescriptionVisibility
        {
            get
            {
                // Null and empty both collapse, so a bound view hides the block whether the text
                // was never set or was set to "".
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
        /// LongDescription angibt.
        /// </summary>
        public Visibility LongDescriptionVisibility
        {
            get
            {
                // Same rule as for the short description: the long text is hidden when null or
                // empty.
                if (string.IsNullOrEmpty(longDescription))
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
        /// ReplacementText angibt.
        /// </summary>
        public Visibility ReplacementTextVisibility
        {
            get
            {
                // The replacement text is shown only when it holds at least one character.
                if (string.IsNullOrEmpty(replacementText))
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }
		#endregion
    }
}
