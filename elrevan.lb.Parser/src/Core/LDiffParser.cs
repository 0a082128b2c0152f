/*
 * Matches what the left parser matches, but only when the right parser does not match at the same
 * starting position. The right side is tested first on a copy of the input. If it succeeds, the
 * parse fails and LParser.run rolls back whatever it pushed.
 */
namespace elrevan.lb.Parser.Core
{
    class LDiffAction : LAction
    {
        override public bool Commit(LParserIO i)
        {
            return true;
        } // LAction::commit()

    } // class LDiffAction

    public class LDiffParser: LParser
    {
        LParser mLeft = null;
        LParser mRight = null;

        //--------------
        // construct
        //--------------
        LDiffParser(LParser l, LParser r)
        {
            mLeft = l;
            mRight = r;
            setAction(new LDiffAction());
        } // construct

        override public void setSkipper(LParser sk)
        {
            base.setSkipper(sk);
            mLeft.setSkipper(sk);
            mRight.setSkipper(sk);
        }

        //----------------
        // parse function
        //----------------
        public override bool parse(LParserIO i)
        {
			LParserIO output = new LParserIO(i);

			// The test only looks at the start: with left "ab" and right "a", input "ab" is
			// rejected because "a" matches its prefix.
			if (mRight.run(output))
				return (false);

			if (!mLeft.run(output))
				return (false);

			i.copy(output);

			return (true);
		} // LDiffParser::parse();

        public static LParser get(LParser l ,LParser r)
        {
            return new LDiffParser(l,r);
        }
    } // class LDiffParser
} // namespace elrevan.lb.Parser.Core
