/*
 * Commits a function call found by the parser. The top of the stack is a sequence: a string with
 * the function name including the opening parenthesis, then the float argument, and for Runden an
 * int digit count at index 3. The name is matched by exact comparison, the argument FloatElem is
 * changed in place, and the sequence is popped and replaced by that argument. Returning false
 * rejects the match; an unknown name or a factorial overflow also stores a message in the global
 * CalcElem.
 */
using System;
using elrevan.lb.Parser.Core;
using elrevan.lb.Parser.Base;

namespace elrevan.lb.Parser.Calc
{
    class FunctionAction : LAction
    {
        public override bool Commit(LParserIO i)
        {
            // Aktion:
            LStackElem e = mS.top();
            // A top element that is not a sequence falls through to return true and leaves the
            // stack unchanged.
            if (e.isA("seq")) {
                LSeqElem seqElem = (LSeqElem)e;
                string fname = ((LStrElem)seqElem.get(0)).mStr.ToString();

                //---- Runden(x, d)
                if (fname.CompareTo("Runden(") == 0) { 
                    LStackElem farg = seqElem.get(1);
                    if (!farg.isA("float")) return false;
                    LStackElem digit = seqElem.get(3);
                    if (!digit.isA("int")) return false;
                    FloatElem resFloat = (FloatElem)farg;
                    IntElem cDigit = (IntElem)digit;
                    // Rounds half up at cDigit decimals: for x=1.25 and d=1, pow=10,
                    // floor(12.5+0.5)=13, and 13/10 gives 1.3. Ties go upward, so -1.25 gives
                    // -1.2.
                    double pow = Math.Pow(10, cDigit.mValue);
                    resFloat.mValue = Math.Floor(pow*resFloat.mValue+0.5)/pow;
                    // Records the digit count as the precision; fac below accepts only values
                    // whose precision is 0.
                    resFloat.mPrec = (int)cDigit.mValue;
                    // Das Ergebnis-Element vom Stapel entfernen:
                    mS.pop();
                    // Danach das neue Element als Resultat oben drauf legen:
                    mS.push(resFloat);

                //---- Quadrat(x)
                } else if (fname.CompareTo("Quadrat(") == 0) { 
                    LStackElem farg = seqElem.get(1);
                    if (!farg.isA("float")) return false;
                    FloatElem resFloat = (FloatElem)farg;
                    resFloat.mValue *= resFloat.mValue;
                    // Squaring doubles the recorded precision, so 1.5 with precision 1 becomes
                    // 2.25 with precision 2. Apart from Runden, the other functions leave mPrec
                    // unchanged.
                    resFloat.mPrec = 2 * resFloat.mPrec;
                    mS.pop();
                    mS.push(resFloat);

                //---- Wurzel(x)
                } else if (fname.CompareTo("Wurzel(") == 0) { 
                    LStackElem farg = seqElem.get(1);
                    if (!farg.isA("float")) return false;
                    FloatElem resFloat = (FloatElem)farg;
                    // Wurzel and sqrt both use Math.Sqrt, which gives NaN for a negative argument.
                    resFloat.mValue = Math.Sqrt(resFloat.mValue);
                    mS.pop();
                    mS.push(resFloat);

                //---- sqrt(x)
                } else if (fname.CompareTo("sqrt(") == 0) { 
                    LStackElem farg = seqElem.get(1);
                    if (!farg.isA("float")) return false;
                    FloatElem resFloat = (FloatElem)farg;
                    resFloat.mValue = Math.Sqrt(resFloat.mValue);
                    mS.pop();
                    mS.push(resFloat);

                //---- sin(x)
                } else if (fname.CompareTo("sin(") == 0) { 
                    LStackElem farg = seqElem.get(1);
                    if (!farg.isA("float")) return false;
                    FloatElem resFloat = (FloatElem)farg;
                    // Math.Sin, Math.Cos and Math.Tan take the argument in radians.
                    resFloat.mValue = Math.Sin(resFloat.mValue);
                    mS.pop();
                    mS.push(resFloat);

                //---- cos(x)
                } else if (fname.CompareTo("cos(") == 0) { 
                    LStackElem farg = seqElem.get(1);
                    if (!farg.isA("float")) return false;
                    FloatElem resFloat = (FloatElem)farg;
                    resFloat.mValue = Math.Cos(resFloat.mValue);
                    mS.pop();
                    mS.push(resFloat);

                //---- tan(x)
                } else if (fname.CompareTo("tan(") == 0) { 
                    LStackElem farg = seqElem.get(1);
                    if (!farg.isA("float")) return false;
                    FloatElem resFloat = (FloatElem)farg;
                    resFloat.mValue = Math.Tan(resFloat.mValue);
                    mS.pop();
                    mS.push(resFloat);

                //---- cotan(x)
                } else if (fname.CompareTo("cotan(") == 0) { 
                    LStackElem farg = seqElem.get(1);
                    if (!farg.isA("float")) return false;
                    FloatElem resFloat = (FloatElem)farg;
                    double divisor = Math.Tan(resFloat.mValue);
                    // The cotangent is rejected without a message when tan is within
                    // Double.Epsilon of zero; for example, x=0 gives tan 0.
                    if (Math.Abs(divisor) <= Double.Epsilon) return false;
                    resFloat.mValue = 1/divisor;
                    mS.pop();
                    mS.push(resFloat);

                //---- fac(x); n ganz*
                } else if (fname.CompareTo("fac(") == 0) { 
                    LStackElem farg = seqElem.get(1);
                    if (!farg.isA("float")) return false;
                    FloatElem resFloat = (FloatElem)farg;
                    // Only values recorded with no decimal places, and not below zero, are accepted.
                    if (resFloat.mPrec != 0) return false;
                    // Any fraction is cut off, so the loop works on a whole number.
                    long k = (long)(Math.Truncate(resFloat.mValue));
                    if (k < 0) return false;
                    // 0! is 1. Otherwise r starts at k and is multiplied by k-1 down to 2: for
                    // k=4, r goes 4, 12, 24, and the loop stops when k drops to 1. For k=1 the
                    // loop is not entered and r stays 1.
                    long r = (k == 0) ? 1 : k;
                    while (--k > 1) {
                        // Rejects before multiplying once r reaches long.MaxValue / k, so r*k
                        // stays within long. Input 20 yields 20!, but 21 is rejected at the step
                        // k=3.
                        long m = long.MaxValue / k;
                        if (r >= m) {
                            CalcElem c = (CalcElem)mS.getGlobal();
                            c.setErrMsg("Überlauf bei Berechnung der Fakultät");
                            return false;
                        }
                        r = r * k;
                    }
                    // The factorial is stored as a double, and the precision stays 0.
                    resFloat.mValue = r;
                    mS.pop();
                    mS.push(resFloat);

                //---- ceil(x)
                } else if (fname.CompareTo("ceil(") == 0) { 
                    LStackElem farg = seqElem.get(1);
                    if (!farg.isA("float")) return false;
                    FloatElem resFloat = (FloatElem)farg;
                    resFloat.mValue = Math.Ceiling(resFloat.mValue);
                    mS.pop();
                    mS.push(resFloat);

                //---- floor(x)
                } else if (fname.CompareTo("floor(") == 0) { 
                    LStackElem farg = seqElem.get(1);
                    if (!farg.isA("float")) return false;
                    FloatElem resFloat = (FloatElem)farg;
                    resFloat.mValue = Math.Floor(resFloat.mValue);
                    mS.pop();
                    mS.push(resFloat);

                //---- abs(x)
                } else if (fname.CompareTo("abs(") == 0) { 
                    LStackElem farg = seqElem.get(1);
                    if (!farg.isA("float")) return false;
                    FloatElem resFloat = (FloatElem)farg;
                    resFloat.mValue = Math.Abs(resFloat.mValue);
                    mS.pop();
                    mS.push(resFloat);

                } else {
                    CalcElem c = (CalcElem)mS.getGlobal();
                    // The message shows the name with its parenthesis, followed by "...)".
                    c.setErrMsg("Unbekannte Funktion; "+fname+"...)");
                    return false;
                }
            }
            return true;
        } // commit()
    } // class
} // namespace
