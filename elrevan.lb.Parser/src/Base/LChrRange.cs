/*
 * Matches one input code inside an inclusive range and pushes it as a character element through
 * LChrAction; instances come only from the static get, because the constructor is private.
 */
using elrevan.lb.Parser.Core;

namespace elrevan.lb.Parser.Base
{
    public class LChrRange : LParser
    {
        int mStart = 32, mEnd = 126;

        //--------------
        // construct
        //--------------
        LChrRange(int a, int e)
        {
            // Bounds given in reverse are swapped, so get('z','a') matches the same codes as
            // get('a','z').
            if (a <= e) {
                mStart = a;
                mEnd = e;
            }
            else {
                mStart = e;
                mEnd = a;
            }
            setAction(new LChrAction());
        } // construct

        public override bool parse(LParserIO i)
        {
            if (!i.end()) {
                int n = i.get();
                if (mStart <= n && n <= mEnd) {
                    i.next();
                    return true;
                }
            }
            return false;
        }

        public static LParser get(int a, int e)
        {
            return new LChrRange( a, e );
        }
    }
}
