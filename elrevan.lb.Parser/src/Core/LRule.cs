/*
 * Named wrapper around another parser, so a grammar can refer to a rule and fill in or change its
 * body later with setParser; a rule with no body always fails. LRuleAction adds no element, so the
 * body's entries are kept. The skipper is set only once and then pushed into the body, including a
 * body installed afterwards.
 */
namespace elrevan.lb.Parser.Core
{
    public class LRule : LParser
    {
        LParser mParser;

        protected LRule()
        {
            mParser = null;
            setAction( new LRuleAction() );
        }
        private LRule( LParser x )
        {
            mParser = x;
            // A body that already has a skipper passes it up to the rule.
            if(x.mSkipperEstablished)
            {
                setSkipper(x.getSkipper());
            }
            setAction( new LRuleAction() );
        } // construct

        override public void setSkipper( LParser sk )
        {
            // Once a skipper is established, further calls neither change this rule nor reach its
            // body.
            if(!mSkipperEstablished)
            {
                base.setSkipper(sk);
                if( mParser != null)
                {
                    mParser.setSkipper(sk);
                }
            }
        }

        public LParser getParser()
        {
            return mParser;
        }

        public LParser setParser( LParser x )
        {
            LParser previous = mParser;
            mParser = x;

            if( mSkipperEstablished && mParser != null )
            {
                mParser.setSkipper(getSkipper());
            }
            return previous;
        }

        override public void setAction( LAction action )
        {
            base.setAction( action );
        }

        public override bool parse(LParserIO i)
        {
            return (mParser != null && mParser.run(i));
        }

        public static LRule get()
        {
            return new LRule();
        }
        public static LRule get(LParser p)
        {
            return new LRule(p);
        }
    } // class LRule
}
