/*
 * Ordered choice: tries the left parser, and only if it fails tries the right one from the same
 * position. The first success wins, and the other branch is never retried. LAltAction adds no
 * element, so the winning branch's entries remain on the stack.
 */
namespace elrevan.lb.Parser.Core
{
    public class LAltParser: LParser
    {
        LParser mLeft = null;
        LParser mRight = null;

        //--------------
        // construct
        //--------------
        LAltParser( LParser l, LParser r)
        {
            mLeft  = l;
            mRight = r;
            setAction(new LAltAction());
        } // construct

        override public void setSkipper(LParser sk)
        {
            base.setSkipper(sk);
            mLeft.setSkipper(sk);
            mRight.setSkipper(sk);
        }

        public override bool parse(LParserIO i)
        {
			if (mLeft.run(i))
				return (true);

			if (mRight.run(i))
				return (true);

			return (false);
        } // lAltParser::parse();

        public static LParser get(LParser l ,LParser r)
        {
            return new LAltParser(l,r);
        }
    } // class LAltParser

} // namespace elrevan.lb.Parser.Core
