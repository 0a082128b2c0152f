/*
 * Matches exactly one input code of any value and fails only at end of input; its LChrAction
 * pushes that code onto the stack as a character element.
 */
using elrevan.lb.Parser.Core;

namespace elrevan.lb.Parser.Base
{
    public class LAnyChar: LParser
    {
        //--------------
        // construct
        //--------------
        public LAnyChar()
        {
            setAction(new LChrAction());
        } // construct

        //----------------
        // parse function
        //----------------
        public override bool parse(LParserIO i)
        {
            if (!i.end()) {
                i.next();
                return (true);
            }
            return (false);
        } // LAnyChar::parse();
    }
}
