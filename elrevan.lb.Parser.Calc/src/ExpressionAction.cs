using elrevan.lb.Parser.Core;
using elrevan.lb.Parser.Base;

namespace elrevan.lb.Parser.Calc
{
    /// <summary>
    /// Combines a first term with repeated '+' or '-' steps from left to right.
    /// </summary>
    class ExpressionAction : LAction
    {
        public override bool Commit(LParserIO i)
        {
            // Aktion:
            LStackElem e = mS.top();
            if (!e.isA("seq")) return false;
            LSeqElem seqElem = (LSeqElem)e;
            // 1.Element ist ein (float) mit dem Anfangswert des Ausdrucks:
            LStackElem val = seqElem.get(0);
            if (val.isA("float")) {
                FloatElem fe = (FloatElem)val;
                LRepElem exprElem = (LRepElem)seqElem.get(1);
                int n = exprElem.size();
                // Jede der match()-Alternativen:
                for (int k=0; k<n; ++k) {
                    LSeqElem exprSeqElem = (LSeqElem)exprElem.get(k);
                    // Any operator other than '+' is treated as subtraction, so 10-3+2 gives 9.
                    bool isAdd = ((LChrElem)exprSeqElem.get(0)).mChar == '+';
                    LStackElem fe2 = exprSeqElem.get(1);
                    if (!fe2.isA("float")) return false;
                    if (isAdd) fe.Add((FloatElem)fe2);
                    else fe.Sub((FloatElem)fe2);
                } // for()
                // Das Ergebnis-Element vom Stapel entfernen:
                mS.pop();
                // Danach den Ausdrucks-Wert als Resultat oben drauf legen:
                mS.push(fe);
            } else return false;
            return true;
        } // commit()
    } // class
} // namespace
