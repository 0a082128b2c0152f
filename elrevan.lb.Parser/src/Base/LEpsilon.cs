/*
 * Succeeds or fails by a fixed flag without consuming input; on success, LParser's default action
 * pushes one generic element.
 */
using elrevan.lb.Parser.Core;

namespace elrevan.lb.Parser.Base
{
    public class LEpsilon : LParser
    {
        bool mAccept;

        public LEpsilon(bool accept)
        {
            mAccept = accept;
        } // construct

        public override bool parse(LParserIO i)
        {
            return mAccept;
        } // LEpsilon::parse();
    } // class LEpsilon
}
