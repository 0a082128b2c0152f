/*
 * Stack element holding one matched character code, pushed by LChrAction; it prints itself for
 * tree dumps and compares by its one-character text.
 */
using System;
using System.IO;
using elrevan.lb.Parser.Core;

namespace elrevan.lb.Parser.Base
{
    public class LChrElem : LStackElem
    {
        public int mChar;

        public LChrElem(int c)
        {
            mChar = c;
            mIdent = "char";
        } // construct

        public override void show(int level, TextWriter dest)
        {
            dest.Write("// ");
            _showLevel(level, dest);
            // Control codes below 32 print as a dot, so a tab (9) shows as "char|.| (9)" instead
            // of a raw tab.
            if (mChar < 32) {
                dest.Write(mIdent + "|.| ");
                dest.Write("(" + mChar + ")");
                dest.WriteLine("");
                return;
            }
            dest.Write(mIdent + "|" + (char)mChar + "| ");
            dest.Write("(" + mChar + ")");
            dest.WriteLine("");
        } // method show

        public override string ToString()
        {
            return ((char)mChar).ToString();
        } // toString()

        public override bool equals(object obj)
        {
            return obj.ToString().CompareTo(ToString()) == 0;
        }
    } // class LChrElem
}
