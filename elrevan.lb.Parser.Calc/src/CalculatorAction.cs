using elrevan.lb.Parser.Core;
using elrevan.lb.Parser.Base;

namespace elrevan.lb.Parser.Calc
{
    /// <summary>
    /// Top-level action that stores the final float in the shared CalcElem.
    /// </summary>
    class CalculatorAction : LAction
    {
        public override void Begin()
        {
            // Das Settings-Element muss schon vorher als globales Element
            // auf dem LStack liegen
            base.Begin();
            // An existing global, such as a Calculator passed to Parse, is kept; a fresh CalcElem
            // is made only when none is set.
            object oGlob = mS.getGlobal();
            if (oGlob == null)
                mS.setGlobal(new CalcElem());
        } // begin()

        public override bool Commit(LParserIO i) {
            // Aktion:
            CalcElem calc = (CalcElem)mS.getGlobal();
            LStackElem e = mS.top();
            if (e.isA("float")) {
                // The result is recorded before the stack is changed; the CalcElem then replaces
                // the float on top.
                calc.setResult((FloatElem)e);
            } else
                return false;
            // Das Ergebnis-Element vom Stapel entfernen:
            mS.pop();
            // Danach das war-Element als Resultat oben drauf legen:
            mS.push(calc);
            return true;
        } // commit()

        public override void Rollback() {
            base.Rollback();
        } // rollback()
    } // class
} // namespace
