/*
 * Applies an optional leading sign to a factor. The top sequence holds an optional repeat with the
 * sign character, then the float operand. A '-' negates the value in place, and the float then
 * replaces the sequence.
 */
using elrevan.lb.Parser.Core;
using elrevan.lb.Parser.Base;

namespace elrevan.lb.Parser.Calc
{
    class SPowerAction : LAction
    {
        public override bool Commit(LParserIO i)
        {
            // Aktion:
            LStackElem e = mS.top();
            if (!e.isA("seq")) return false;
            bool neg = false;
            LSeqElem seqElem = (LSeqElem)e;
            LStackElem fac = seqElem.get(1);
            LRepElem neg_optElem = (LRepElem)seqElem.get(0);
            // An empty repeat means no sign was written; a sign other than '-' leaves the value
            // unchanged.
            if (neg_optElem.size() > 0) {
                LChrElem chrElem = (LChrElem)neg_optElem.get(0);
                neg = chrElem.mChar == '-';
            }
            if (fac.isA("float")) {
                FloatElem fe = (FloatElem)fac;
                if (neg) fe.mValue = -fe.mValue;
                // Das Ergebnis-Element vom Stapel entfernen:
                mS.pop();
                // Danach das Faktor-Element als Resultat oben drauf legen:
                mS.push(fe);
            } else return false;
            return true;
        } // commit()
    } // class
} // namespace
