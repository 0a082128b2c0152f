using System.Collections.Generic;
using elrevan.lb.Parser.Core;

namespace elrevan.lb.Parser.Base
{
    /// <summary>
    /// Matches one character from an explicit set.
    /// </summary>
    public class LChrSet : LParser
    {
        SortedList<int,int> mSet = null;

        public LChrSet()
        {
            setAction(new LChrAction());
        } // constructor LChrSet

        public LChrSet(SortedList<int,int> s)
        {
            mSet = s;
            setAction(new LChrAction());
        } // constructor LChrSet with set

        public void add(int i)
        {
            if( mSet == null )
            {
                mSet = new SortedList<int,int>();
            }
            // A code added twice stays in the set once.
            mSet[i] = i;
        } // method add()

        public override bool parse(LParserIO i)
        {
            // Throws if no code was ever added, because mSet is still null.
            if (!i.end() && mSet.ContainsKey(i.get())) {
                i.next();
                return (true);
            }
            return (false);
        } // method parse
    }
}
