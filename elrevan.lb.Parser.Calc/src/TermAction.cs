using elrevan.lb.Parser.Core;
using elrevan.lb.Parser.Base;

namespace elrevan.lb.Parser.Calc
{
    /// <summary>
    /// Combines a first operand with repeated '*' or '/' steps from left to right.
    /// </summary>
    class TermAction : LAction
    {
        public override bool Commit(LParserIO i)
        {
            // Aktion:
            LStackElem e = mS.top();
            if (!e.isA("seq")) return false;
            LSeqElem seqElem = (LSeqElem)e;
            // 1.Element ist ein (float) mit dem Anfangswert des Terms:
            LStackElem val = seqElem.get(0);
            if (val.isA("float")) {
                FloatElem fe = (FloatElem)val;
                LRepElem termElem = (LRepElem)seqElem.get(1);
                int n = termElem.size();
                // Jede der match()-Alternativen:
                for (int k=0; k<n; ++k) {
                    LSeqElem termSeqElem = (LSeqElem)termElem.get(k);
                    // Any operator other than '*' is treated as division.
                    bool isMul = ((LChrElem)termSeqElem.get(0)).mChar == '*';
                    LStackElem fe2 = termSeqElem.get(1);
                    // A non-float operand aborts the whole term with no error text set.
                    if (!fe2.isA("float")) return false;
                    // Left to right means 8/2*2 gives 8, not 2.
                    if (isMul) fe.Mul((FloatElem)fe2);
                    else fe.Div((FloatElem)fe2);
                } // for()
                // Das Ergebnis-Element vom Stapel entfernen:
                mS.pop();
                // Danach den Term-Wert als Resultat oben drauf legen:
                mS.push(fe);
            } else return false;
            return true;
        } // commit()
    } // class
} // namespace
