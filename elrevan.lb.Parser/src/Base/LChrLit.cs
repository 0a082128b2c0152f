/*
 * Matches one specific character code and records it. LChrAction is the commit step for
 * single-character parsers: once a match succeeds, it pushes an LChrElem holding the code at the
 * start of the matched span. The static helpers wrap an int as an LChrLit before passing it to the
 * sequence, alternative or difference builders.
 */
using System;
using elrevan.lb.Parser.Core;

namespace elrevan.lb.Parser.Base
{
    class LChrAction : LAction
    {
        /// <summary>
        /// The Conditional attribute removes calls to this method from builds where DEBUG is not
        /// defined.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        void debug_show(LChrElem elem)
        {
            elem.show(0,System.Console.Out);
        }

        override public bool Commit(LParserIO i)
        {
            // LParser.run hands in an IO positioned at the start of the match, so get() returns
            // the first matched code.
            mS.push(new LChrElem(i.get()));
            return true;
        } // LAction::commit()
    }

    public class LChrLit : LParser
    {
        int mChar = 0;

        //--------------
        // construct
        //--------------
        public LChrLit(int c)
        {
			mChar = c;
            setAction(new LChrAction());
        } // construct

        public override bool parse(LParserIO i)
        {
			if (!i.end() && i.get()==mChar) {
				i.next();
				return true;
			}
			return false;
        } // LChrLit::parse();

        public static LParser get(int c)
        {
            return new LChrLit(c);
        }

        public static LParser getSeq(LParser l, int r)
        {
            return LSeqParser.get(l,new LChrLit(r));
        }
        /// <summary>
        /// The sequence argument is extended in place and returned, not copied.
        /// </summary>
        public static LParser getSeq(LSeqParser l, int r)
        {
            return LSeqParser.get(l,new LChrLit(r));
        }
        public static LParser getSeq(int l, LParser r)
        {
            return LSeqParser.get(new LChrLit(l),r);
        }
        public static LParser getSeq(int l, LSeqParser r)
        {
            return LSeqParser.get(new LChrLit(l),r);
        }
        public static LParser getAlt(LParser l, int r)
        {
            return LAltParser.get(l,new LChrLit(r));
        }
        public static LParser getAlt(int l, LParser r)
        {
            return LAltParser.get(new LChrLit(l),r);
        }
        public static LParser getDiff(LParser l, int r)
        {
            return LDiffParser.get(l,new LChrLit(r));
        }
        public static LParser getDiff(int l, LParser r)
        {
            return LDiffParser.get(new LChrLit(l),r);
        }
    } // class LChrLit
}
