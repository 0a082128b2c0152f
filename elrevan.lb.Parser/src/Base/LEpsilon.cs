using elrevan.lb.Parser.Core;

namespace elrevan.lb.Parser.Base
{
    /// <summary>
    /// Consumes nothing: true always matches and false never does.
    /// </summary>
    public class LEpsilon : LParser
    {
        bool mTrue;

        public LEpsilon(bool t)
        {
            mTrue = t;
        } // construct

        public override bool parse(LParserIO i)
        {
            return mTrue;
        } // LEpsilon::parse();
    } // class LEpsilon
}
