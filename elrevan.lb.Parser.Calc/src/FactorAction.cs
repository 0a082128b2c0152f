using elrevan.lb.Parser.Core;
using elrevan.lb.Parser.Base;

namespace elrevan.lb.Parser.Calc
{
    /// <summary>
    /// Folds a base and its repeated power suffixes into one float, left to right.
    /// </summary>
    class FactorAction : LAction
    {
        public override bool Commit(LParserIO i)
        {
            // Aktion:
            LStackElem e = mS.top();
            if (!e.isA("seq")) return false;
            LSeqElem seqElem = (LSeqElem)e;
            // 1.Element ist ein (float) mit dem Faktor:
            LStackElem fac = seqElem.get(0);
            if (fac.isA("float")) {
                FloatElem fe = (FloatElem)fac;
                // Index 1 is a repetition; each entry is a sequence whose index 1 holds the
                // exponent.
                LRepElem powerElem = (LRepElem)seqElem.get(1);
                int n = powerElem.size();
                // Jede der match()-Potenzen:
                for (int k=0; k<n; ++k) {
                    LSeqElem powSeqElem = (LSeqElem)powerElem.get(k);
                    LStackElem pe = powSeqElem.get(1);
                    if (!pe.isA("float")) return false;
                    // The base element is changed in place and then reused as the result.
                    fe.ToPower((FloatElem)pe);
                } // for()
                // Das Ergebnis-Element vom Stapel entfernen:
                mS.pop();
                // Danach das Faktor-Element als Resultat oben drauf legen:
                mS.push(fe);
            } else return false;
            return true;
        } // commit()
    } // class
} // namespace
