/*
 * Stack element holding the elements of a repetition, in match order.
 */
using System.Collections.Generic;
using System.IO;

namespace elrevan.lb.Parser.Core
{
    public class LRepElem : LStackElem
    {
        List<LStackElem> mRep = new List<LStackElem>();

        public LRepElem()
        {
            mIdent = "rep";
        } // construct
        public void add(LStackElem e)
        {
			mRep.Add(e);
		} // method

		public LStackElem get(int idx)
        {
			return mRep[idx];
		} // method

        public int size()
        {
            return mRep.Count;
        }

		public override void show(int level, TextWriter dest)
        {
			int n = mRep.Count;
			// Printing runs from the last entry to the first: for three entries the headers read
			// rep|2, rep|1, rep|0, each followed by that entry one level deeper.
			while(n-- > 0) {
				dest.Write("// ");
				_showLevel(level,dest );
				dest.WriteLine(mIdent+"|"+n);
				mRep[n].show(level+1,dest);
			}
		} // method ::show()
    }
}
