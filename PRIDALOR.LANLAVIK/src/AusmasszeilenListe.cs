// AusmasszeilenListe: a set of measurement lines (Ausmasszeile) sorted by their number ZeileNr,
// as passed to Ausmasszeilen.RemoveAusmasszeilen.
using System.Collections.Generic;

namespace PRIDALOR.LANLAVIK
{
    /// <summary>
    /// Ausmasszeilen sortiert nach ZeileNr (Key=Ausmasszeile.ZeileNr).
    /// </summary>
    public class AusmasszeilenListe : SortedList<long, Ausmasszeile>
    {
    }
}
