using elrevan.lb.Parser.Core;
using elrevan.lb.Parser.Base;

namespace elrevan.lb.Parser.Calc
{
    class ConstDefAction : LAction
    {
        public override bool Commit(LParserIO i)
        {
            // Aktion: 
            LStackElem e = mS.top();
            if (!e.isA("seq")) return false;
            LSeqElem seqElem = (LSeqElem)e;
            // Der Code-Name ist das 1. Element:
            LStrElem strElem = (LStrElem)seqElem.get(0);
            // The sequence is name, separator, value; only index 0 and 2 are read here.
            string sName = strElem.mStr.ToString();
            // Die globale CalcElem-Instanz holen:
            CalcElem calc = (CalcElem)mS.getGlobal();
            // Ist die Konstante bereits definiert ?
            ConstDef cd = calc.findConstDef(sName);
            // Redefining a name fails with an error text instead of overwriting the first
            // definition.
            if (cd != null) {
                calc.setErrMsg("Name '" + sName + "' bereits definiert");
                return false;
            }
            cd = new ConstDef();
            cd.setName(sName);
            // Das 3. ist der Berechnungsausdruck:
            LStackElem ts = seqElem.get(2);
            // Only a value already reduced to a float is accepted; anything else leaves the stack
            // untouched and reports a missing rule.
            if (ts.isA("float")) {
                cd.setResult((FloatElem)ts);
                calc.addConstDef(cd);
            } else {
                calc.setErrMsg("Konstante '" + sName + "' ohne gültige die Regel");
                return false;
            }
            // Das Ergebnis-Element vom Stapel entfernen:
            mS.pop();
            // Danach die neue Konstanten-Definition als Resultat oben drauf legen:
            mS.push(cd);
            // On success the sequence on top is replaced by the new ConstDef.
            return true;
        } // commit()
    } // class ConstDefAction
} // namespace elrevan.lb.Parser.Calc
