/*
 * Runs parsers one after another and folds their results into one LSeqElem. parse works on a copy
 * of the input, calls the sequence's own skipper before each element, and advances the caller only
 * when every element matched. LSeqAction then takes all entries pushed since Begin, including
 * skipper output, and replaces them with one element in push order. The static get overloads
 * flatten nested sequences by splicing them into an existing sequence, which they change and
 * return.
 */
using System.Collections.Generic;
using System.IO;

namespace elrevan.lb.Parser.Core
{
    public class LSeqElem : LStackElem
    {
        List<LStackElem> mSeq = new List<LStackElem>();

        public LSeqElem()
        {
            mIdent = "seq";
        } // construct

        public void add(LStackElem e)
        {
            mSeq.Add(e);
        } // method

        public LStackElem get(int idx)
        {
            return mSeq[idx];
        } // method

        public int size()
        {
            return mSeq.Count;
        }

        public override void show(int level, TextWriter dest)
        {
            int n = mSeq.Count;
            // Entries print last first, numbered downward, each followed by its content one level
            // deeper.
            while(n-- > 0) {
                dest.Write("// ");
                _showLevel(level,dest );
                dest.WriteLine(mIdent+"|"+n+"| ");
                mSeq[n].show(level+1,dest);
            }
        } // method ::show()
    }

    class LSeqAction : LAction
    {
        override public bool Commit(LParserIO i)
        {
            LSeqElem seq = new LSeqElem();
            for (int _n = mS.getmark(), _s = mP; _s < _n; _s++)
            {
                LStackElem e = mS.get(_s);
                seq.add(e);
            }
            mS.setmark(mP);
            mS.push(seq);
            return true;
        } // LAction::commit()

    } // class LSeqAction

    public class LSeqParser : LParser
    {
        LinkedList<LParser> mSequence = new LinkedList<LParser>();

        //--------------
        // construct
        //--------------
        LSeqParser(LParser l, LParser r)
        {
            mSequence.AddLast(l);
            mSequence.AddLast(r);
            setAction(new LSeqAction());
        } // construct

        public void AddTail(LParser a)
        {
            mSequence.AddLast(a);
        }
        public void AddTail(LSeqParser a)
        {
            foreach(LParser x in a.mSequence)
            {
                mSequence.AddLast(x);
            }
        }
        public void AddHead(LParser a)
        {
            mSequence.AddFirst(a);
       }
        public void AddHead(LSeqParser a)
        {
            // Walking from the last item backward while inserting at the front keeps the order:
            // [x,y] added before [p] gives [x,y,p].
            for (LinkedListNode<LParser> x = a.mSequence.Last; x != null; x = x.Previous)
            {
                mSequence.AddFirst(x.Value);
            }
        }

        override public void setSkipper(LParser sk)
        {
            base.setSkipper(sk);
            foreach( LParser x in mSequence)
            {
                x.setSkipper(sk);
            }
        }
        //----------------
        // parse function
        //----------------
        override public bool parse(LParserIO i)
        {
			LParserIO input = new LParserIO(i);
            LinkedList<LParser>.Enumerator e = mSequence.GetEnumerator();
			while (e.MoveNext()) {
				// --> skip whitespaces if any left
                skip(input);
				// A failing element makes the whole sequence fail; the caller's IO is untouched
				// because only the copy moved.
				if (!e.Current.run(input))
				{
					return false;
				}
			}
			i.copy(input);
			return true;
        }

        /// <summary>
        /// A sequence passed as a plain LParser is flattened like the typed overload does.
        /// </summary>
        public static LSeqParser get(LParser l, LParser r)
        {
            // Overloads are chosen by static type, so a sequence passed on the left as a plain
            // LParser is not flattened and becomes one nested element.
            if (r is LSeqParser) return get(l, (LSeqParser)r);
            return new LSeqParser(l,r);
        }
        public static LSeqParser get(LParser l, LSeqParser r)
        {
            // r itself is changed and returned, so a sequence object used in two rules shares
            // every later change.
            r.AddHead(l);
            return r;
        }
        public static LSeqParser get(LSeqParser l, LParser r)
        {
            l.AddTail(r);
            return l;
        }
        public static LSeqParser get(LSeqParser l, LSeqParser r)
        {
            l.AddTail(r);
            return l;
        }
    }
}
