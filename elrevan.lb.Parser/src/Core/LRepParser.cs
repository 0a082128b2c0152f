/*
 * Runs a wrapped parser repeatedly, between a minimum and an optional maximum number of matches,
 * on a separate LParserIO built from the caller's. The result is written back only when the
 * minimum is met. A maximum of zero means no upper bound.
 */
namespace elrevan.lb.Parser.Core
{
    public class LRepParser : LParser
    {
        private LParser mParser;

        private int mMin;
        private int mMax;

        private LRepParser(LParser l, int min, int max)
        {
            mParser = l;
            mMin = min;
            mMax = max;

            setAction(new LRepAction());
        }
        private LRepParser(LParser l, int min)
        {
            mParser = l;
            mMin = min;
            // A maximum of zero selects the unbounded loop in parse.
            mMax = 0;

            setAction(new LRepAction());
        }

        public override void setSkipper(LParser sk)
        {
            base.setSkipper(sk);
            // The skipper is also passed to the inner parser, so it gets the same skipper as this
            // parser.
            mParser.setSkipper(sk);
        }

        public override bool parse(LParserIO i)
        {
            int counter = 0;
            // Repetitions advance this separate object, and the caller's state is only updated by
            // the copy on success.
            LParserIO io = new LParserIO(i);

            if (mMax == 0)
            {
                // infinite repeat
                bool r = true;

                while (r)
                {
                    skip(io);
                    int start = io.a();
                    r = mParser.run(io);
                    if (r)
                    {
                        counter++;
                        // A match that consumed nothing would repeat forever at the same position.
                        r = io.a() > start;
                    }
                }
            }
            else
            { // restricted repeat
                bool r = true;

                while (counter < mMax && r != false)
                {
                    skip(io);
                    r = mParser.run(io);
                    if (r)
                    {
                        counter++;
                    }
                }
            }

            // Example: with a minimum of 2 and one match, parse fails; with a minimum of 0 it
            // succeeds even after no matches.
            if (counter < mMin)
            {
                return false;
            }

            // succeed
            i.copy(io);
            return true;
        }

        public static LParser getRep(LParser r, int m, int n)
        {
            return new LRepParser(r, m, n);
        }

        public static LParser getCond(LParser r)
        {
            // Zero or one match, which makes the inner parser optional.
            return new LRepParser(r, 0, 1);
        }
    }
}
