// EtappenListe: the construction stages (Etappe) of a devis, handed to the Brutto/Netto
// calculation of the Teilmengen (ITeilmenge.RechnenBruttoNetto).
using System.Collections.Generic;

namespace PRIDALOR.LANLAVIK
{
    /// <summary>
    /// Liste der Etappen. null means no stages: the calculation then leaves all stage totals at
    /// zero.
    /// </summary>
    public class EtappenListe : List<Etappe>
    {
    }
}
