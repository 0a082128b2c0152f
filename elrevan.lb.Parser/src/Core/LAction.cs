/*
 * Tracks what a parser leaves on the shared LStack during one run. LParser.run calls _Begin before
 * parsing, then _Commit on success or _Rollback on failure. Begin records the stack mark, Commit
 * may fold the entries pushed since then, and Rollback drops them. One action object can be
 * re-entered while it is still active, so saved marks go onto mPS and are restored last-in
 * first-out.
 */
using System;
using System.Collections.Generic;

namespace elrevan.lb.Parser.Core
{
    public class LAction
    {
        protected LStack mS;
        protected int mP;
        protected List<int> mPS = new List<int>();

        public LAction()
        {
            mS = null;
            mP = 0;
        } // construct

        public void SetStack(LStack s)
        {
            mS = s;
        }

        /// <summary>
        /// Prints a diagnostic when a commit left the top below the begin mark or more than one
        /// entry above it.
        /// </summary>
        public bool showDelta( string id, int before, int after )
        {
            int d = mS.getmark() - mP;
            if(d > 1 || d < 0)
            {
                System.Console.WriteLine("mP="+mP+" | "+before+" | "+after+" | "+d);
                LStackElem e = mS.top();
                System.Console.WriteLine("id ="+e.mIdent);
                return true;
            }
            return false;
        }

        public void _Begin()
        {
            mPS.Add(mP);
            Begin();
        }

        public bool _Commit(LParserIO i)
        {
            int before = mS.getmark();
            bool rc = Commit(i);
            if( rc == true )
            {
                showDelta( "LAction", before, mS.getmark() );
            }
            int _index = mPS.Count - 1;
            mP = mPS[_index];
            mPS.RemoveAt(_index);
            return rc;
        }

        public void _Rollback()
        {
            Rollback();
            int _index = mPS.Count - 1;
            mP = mPS[_index];
            mPS.RemoveAt(_index);
        }

        virtual public void Begin()
        {
            mP = mS.getmark();
        } // LAction::begin()

        virtual public bool Commit(LParserIO i)
        {
            // The default commit discards the children's entries and pushes one generic element in
            // their place.
            mS.setmark(mP);
            LStackElem elem = new LStackElem();
            mS.push(elem);
            return true;
        } // LAction::commit()

        virtual public void Rollback()
        {
            mS.setmark(mP);
        } // LAction::rollback()
    }

    class LAltAction : LAction
    {
        /// <summary>
        /// Keeps whatever the chosen branch pushed and adds nothing.
        /// </summary>
        override public bool Commit(LParserIO i)
        {
            return true;
        } // LAltAction::commit()
    }
}
