using elrevan.lb.Parser.Core;

namespace elrevan.lb.Parser.Base
{
    /// <summary>
    /// Merges the character elements pushed since the mark into one string element.
    /// </summary>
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
			for (int n=mS.getmark(), s=mP; s<n; s++) {
				// This cast assumes every element above the mark is an LChrElem; any other element
				// throws.
				LChrElem e = (LChrElem) mS.get(s);
				strElem.mStr.addLast(e.mChar);
			}
			// Removes the single characters before pushing their merged string.
			mS.setmark(mP);
			mS.push(strElem);
            return true;
        } // LAction::commit()
    } // class LStrAction

    /// <summary>
    /// Matches a fixed string one character at a time with no skipping between characters.
    /// </summary>
    public class LStrLit: LParser
    {
        int mPSiz = 0;
        LChrLit[] mPStr = null;

        //--------------
        // construct
        //--------------
        public LStrLit(LParserInputString s)
        {
			mPSiz = s.size();
            mPStr = new LChrLit[mPSiz];
            for (int i=0; i < mPSiz; i++) {
                mPStr[i] = new LChrLit(s.get(i));
                // Without this, a later setSkipper call could let whitespace slip in between the
                // letters of the literal.
                mPStr[i].setSkipper(null); // --> we don't want to skip any input
            }
            setAction(new LStrAction());
        } // construct

        /// <summary>
        /// A mismatch partway through returns false, and the caller's run restores the input
        /// position; an empty literal always matches.
        /// </summary>
        public override bool parse(LParserIO i)
        {
			for (int n=0; n<mPSiz; n++) {
				if (!mPStr[n].run(i))
					return (false);
			}
		    return true;
        } // LStrLit::parse();

        public static LStrLit get(string s)
        {
            LParserInputString ins = new LParserInputString(s);
            LStrLit ps = new LStrLit(ins);
            return ps;
        }

        /// <summary>
        /// The overloads below let a literal string stand on either side of a sequence, choice or
        /// difference.
        /// </summary>
        public static LParser getSeq(LParser l, LParserInputString r)
        {
            LParser sp = new LStrLit(r);
            return LSeqParser.get(l,sp);
        }
        public static LParser getSeq(LSeqParser l, LParserInputString r)
        {
            LParser sp = new LStrLit(r);
            return LSeqParser.get(l,sp);
        }
        public static LParser getSeq(LParserInputString l, LParser r)
        {
            LParser sp = new LStrLit(l);
            return LSeqParser.get(sp,r);
        }
        public static LParser getSeq(LParserInputString l, LSeqParser r)
        {
            LParser sp = new LStrLit(l);
            return LSeqParser.get(sp,r);
        }
        public static LParser getAlt(LParser l, LParserInputString r)
        {
            LParser sp = new LStrLit(r);
            return LAltParser.get(l,sp);
        }
        public static LParser getAlt(LParserInputString l, LParser r)
        {
            LParser sp = new LStrLit(l);
            return LAltParser.get(sp,r);
        }
        public static LParser getDiff(LParser l, LParserInputString r)
        {
            LParser sp = new LStrLit(r);
            return LDiffParser.get(l,sp);
        }
        public static LParser getDiff(LParserInputString l, LParser r)
        {
            LParser sp = new LStrLit(l);
            return LDiffParser.get(sp,r);
        }
    } // class LStrLit
}
