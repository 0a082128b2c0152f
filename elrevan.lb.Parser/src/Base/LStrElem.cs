/*
 * Stack element holding a matched string as codes; LStrAction fills it, and show prints the text
 * between bars on one line.
 */
using System.IO;
using elrevan.lb.Parser.Core;

namespace elrevan.lb.Parser.Base
{
    public class LStrElem: LStackElem
    {
		public LParserInputString mStr = new LParserInputString();

		public LStrElem()
        {
			mIdent = "string";
		} // construct

        public override void show(int level, TextWriter dest)
        {
			dest.Write("// ");
			_showLevel(level,dest);
			dest.Write(mIdent+"|"+mStr+"| ");
			dest.WriteLine("");
		} // method show
    } // class LStrElem

}
