/*
 * Document that holds a language code, a version year, a search title collection and a chapter
 * directory of KapitelPosition entries. The constructor hooks the chapter directory's update and
 * remove notifications so the search titles follow the chapters: updated chapters are added as
 * search titles, removed ones have their search title text taken out of the sorted list. The
 * IDokument members keep file names in plain fields, while the dirty flag, the Eco Devis chapter
 * flag and the visibility properties return fixed values.
 */
using System;
using System.Windows;
using System.Collections;

namespace PRIDALOR.LANLAVIK
{
	[Serializable]
	public class NPKVerzeichnis : IDokument
	{
		private string sprachcode = "";
		private Jahreszahl versionsjahr = null;
		private ISuchtitel suchtitel = null;
		private IPositionen<KapitelPosition> kapitelverzeichnis = null;

		public string Sprachcode
		{
			get{ return sprachcode; }
			set{ sprachcode = value; }
		}

		public Jahreszahl Versionsjahr
		{
			get{ return versionsjahr; }
		}

		public ISuchtitel Suchtitel
		{
			get{ return suchtitel; }
		}

		public System.Collections.Generic.IList<IPositionstext> SuchtitelListe
		{
			// Forwards to the search title object created in the constructor.
			get{ return this.Suchtitel.Liste; }
		}

		public IPositionen<KapitelPosition> Kapitelverzeichnis
		{
			get{ return kapitelverzeichnis; }
		}

		public System.Collections.Generic.IList<KapitelPosition> KapitelverzeichnisListe
		{
			get{ return this.Kapitelverzeichnis.Liste; }
		}

		#region Functions for notification
		/// <summary>
		/// Adds the updated chapter to the search titles; the property name is not used.
		/// </summary>
		private bool UpdateNotificationKapitel(IPosition kap, string property)
		{
			this.Suchtitel.AddSuchtitel(kap);
			return true;
		}

		/// <summary>
		/// Looks the chapter up by number in the directory; if it is found, its search title text
		/// is removed from the sorted list, otherwise nothing changes.
		/// </summary>
		private bool RemoveNotificationKapitel(IPositionsnummer num)
		{
			IPosition kat = this.Kapitelverzeichnis.GetPosition(num);
			if (kat != null)
			{
				this.Suchtitel.SortedListe.Remove(kat.Suchtiteltext);
			}
			return true;
		}

		#endregion

		private bool d_isDocDirty;

		private string d_sLoadeFileName = "";
		private string d_sDefaultName = ""; 

		/// <summary>
		/// Both handlers are attached here, so chapter updates and removals reported by
		/// kapitelverzeichnis reach Suchtitel.
		/// </summary>
		public NPKVerzeichnis() : base()
		{
			this.versionsjahr = new Jahreszahl();
			this.sprachcode = "";
			this.suchtitel = new Suchtitel();
			this.kapitelverzeichnis = new Positionen<KapitelPosition>(this);
			this.kapitelverzeichnis.UpdateNotification += new NotificationPos(UpdateNotificationKapitel);
			this.kapitelverzeichnis.RemoveNotification += new NotificationNum(RemoveNotificationKapitel);
		}

		#region IDokument Members

		string IDokument.sLoadedFileName
		{
			get
			{
				return d_sLoadeFileName;
			}
			set
			{
				d_sLoadeFileName = value;
			}
		}

		string IDokument.sDefaultName
		{
			get
			{
				return d_sDefaultName;
			}
			set
			{
				d_sDefaultName = value;
			}
		}

		public bool HasEcoDevisKapitel
		{
			get { return false; }
		}

		public Visibility VisibleEcoDevisKapitel
		{
			get { return Visibility.Collapsed; }
		}

		public Visibility VisibleKorrekturdatenKapitel
		{
			get { return Visibility.Collapsed; }
		}

		public Visibility VisiblePRDLinkNPK
		{
			get { return Visibility.Collapsed; }
		}

		/// <summary>
		/// Always reports not dirty and ignores assignments.
		/// </summary>
		bool IDokument.DocIsDirty
		{
			get
			{
				return false;
			}
			set
			{
			}
		}

		#endregion
	}
}
