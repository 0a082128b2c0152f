/*
 * Matches a fixed string by running one LChrLit per code, in order. Each character parser pushes
 * its own LChrElem. When the whole string matches, LStrAction folds those elements into one
 * LStrElem, so the stack gains exactly one entry per matched literal. The static helpers wrap a
 * string as an LStrLit before passing it to the sequence, alternative or difference builders.
 */
using elrevan.lb.Parser.Core;

namespace elrevan.lb.Parser.Base
{
    class LStrAction : LAction
    {
        //--------------
        // debug/show
        //--------------
        [System.Diagnostics.Conditional("DEBUG")]
        void debug_show(LStrElem elem)
        {
            elem.show(0,System.Console.Out);
        }

        override public bool Commit(LParserIO i)
        {
            LStrElem strElem = new LStrElem();
			// The entries from the mark saved at begin up to the current top are one LChrElem per
			// matched code; for "ab", the entries 'a' and 'b' become one string element "ab" once
			// the mark is reset.
			for (int n=mS.getmark(), s=mP; s<n; s++) {
				LChrElem e = (LChrElem) mS.get(s);
				strElem.mStr.addLast(e.mChar);
			}
			mS.setmark(mP);
			mS.push(strElem);
            return true;
        } // LAction::commit()
    } // class LStrAction

    public class LStrLit: LParser
    {
        int mLength = 0;
        LChrLit[] mChrLits = null;

        //--------------
        // construct
        //--------------
        public LStrLit(LParserInputString s)
        {
			mLength = s.size();
            mChrLits = new LChrLit[mLength];
            for (int i=0; i < mLength; i++) {
                mChrLits[i] = new LChrLit(s.get(i));
                mChrLits[i].setSkipper(null); // --> we don't want to skip any input
            }
            setAction(new LStrAction());
        } // construct

        public override bool parse(LParserIO i)
        {
			// An empty string has no parsers to run, so it matches without consuming input.
			for (int n=0; n<mLength; n++) {
				// On a mismatch, the elements of earlier characters stay on the stack here;
				// LParser.run rolls them back when this parse returns false.
				if (!mChrLits[n].run(i))
					return (false);
			}
		    return true;
        } // LStrLit::parse();

        public static LStrLit get(string s)
        {
            return new LStrLit(new LParserInputString(s));
        }

        public static LParser getSeq(LParser l, LParserInputString r)
        {
            return LSeqParser.get(l,new LStrLit(r));
        }
        public static LParser getSeq(LSeqParser l, LParserInputString r)
        {
            return LSeqParser.get(l,new LStrLit(r));
        }
        public static LParser getSeq(LParserInputString l, LParser r)
        {
            return LSeqParser.get(new LStrLit(l),r);
        }
        public static LParser getSeq(LParserInputString l, LSeqParser r)
        {
            return LSeqParser.get(new LStrLit(l),r);
        }
        public static LParser getAlt(LParser l, LParserInputString r)
        {
            return LAltParser.get(l,new LStrLit(r));
        }
        public static LParser getAlt(LParserInputString l, LParser r)
        {
            return LAltParser.get(new LStrLit(l),r);
        }
        public static LParser getDiff(LParser l, LParserInputString r)
        {
            return LDiffParser.get(l,new LStrLit(r));
        }
        public static LParser getDiff(LParserInputString l, LParser r)
        {
            return LDiffParser.get(new LStrLit(l),r);
        }
    } // class LStrLit
}
