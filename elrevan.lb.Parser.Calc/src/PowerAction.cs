/*
 * Commits a primary operand, leaving a float on top. A three-element sequence, a parenthesised
 * expression, is replaced by its middle float, and a float is already the result. A string is
 * taken as a constant name, looked up in the global CalcElem and replaced by that definition's
 * Evaluate result. Any other element, or a sequence of another size, rejects the match.
 */
using elrevan.lb.Parser.Core;
using elrevan.lb.Parser.Base;

namespace elrevan.lb.Parser.Calc
{
    class PowerAction : LAction
    {
        public override bool Commit(LParserIO i)
        {
            // Aktion:
            CalcElem calc = (CalcElem)mS.getGlobal();
            LStackElem e = mS.top();
            if (e.isA("seq")) {
                LSeqElem seqElem = (LSeqElem)e;
                if (seqElem.size() == 3) { // '(':<expr>:')' => <expr>
                    LStackElem power = seqElem.get(1);
                    if (power.isA("float")) {
                        mS.pop();
                        mS.push(power);
                    } else return false;
                } else return false;

            } else if (e.isA("float")) {
                // Es ist ein 'float' schon das richtige Resultat:

            } else if (e.isA("string")) {
                LStrElem constrefElem = (LStrElem)e;
                string constname = constrefElem.mStr.ToString();
                ConstDef cd = calc.findConstDef(constname);
                // The built-in pi is used only when the lookup finds nothing, so a user definition
                // named pi takes precedence.
                if (constname.Equals("pi") && cd == null) {
                    cd = new ConstDef();
                    FloatElem fe = new FloatElem();
                    fe.mValue = 3.1415926535;
                    cd.setResult(fe);
                }
                if (cd == null) {
                    // An unknown name stores a message in the global CalcElem before rejecting the
                    // match.
                    calc.setErrMsg("Konstante '" + constname + "' ist unbekannt");
                    return false;
                }
                // Das Ergebnis holen:
                LStackElem cRes = cd.Evaluate();
                // Den referenzierten Code-Namen vom Stapel entfernen:
                mS.pop();
                // Danach das Eingabe-Element als Resultat oben drauf legen:
                mS.push(cRes);

            } else return false;
            return true;
        } // commit()
    } // class
} // namespace
