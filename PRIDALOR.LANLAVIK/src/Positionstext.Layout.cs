// Positionstext.Layout.cs: the part of the partial class Positionstext that lays out a hint text
// (Position.Hinweistext) as plain text for ToString(eToStringFormat.Txt_Hinweistext).

namespace PRIDALOR.LANLAVIK
{
	public partial class Positionstext
	{
		/// <summary>
		/// Liefert den Hinweistext als mehrzeiligen Text.
		/// The lines are joined with Environment.NewLine, as GetTextLines does for the other Txt_
		/// formats. Position.Hinweistext splits the hint at "\n", so a "\r" left at the end of a
		/// line by CRLF text is removed, and empty lines at the end are left out. Example: the hint
		/// "Achtung\r\nSiehe 241\n" gives "Achtung" + NewLine + "Siehe 241". Without text lines the
		/// result is "", never null.
		/// </summary>
		private string LayoutHinweistext()
		{
			string txtString = "";

			// Index of the last line with text; the empty lines after it are not written.
			int letzte = CountTextzeilen - 1;
			while(letzte >= 0 && GetTextzeile(letzte).Text.TrimEnd('\r').Length == 0)
			{
				letzte--;
			}

			for(int i=0; i<=letzte; i++)
			{
				if(i > 0)
				{
					txtString += System.Environment.NewLine;
				}

				txtString += GetTextzeile(i).Text.TrimEnd('\r');
			}

			return txtString;
		}
	}
}
