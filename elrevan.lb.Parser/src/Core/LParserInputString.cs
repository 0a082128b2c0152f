/*
 * Growable sequence of character codes, used for literal text and matched strings; text converts
 * to and from codes one UTF-16 unit per code.
 */
using System.Collections.Generic;

namespace elrevan.lb.Parser.Core
{
    public class LParserInputString
    {
        List<int> mBuffer = new List<int>();

        public LParserInputString()
        {
        } // construct

        public LParserInputString(string s)
        {
            for (int i = 0; i < s.Length; i++) {
                // Each UTF-16 unit becomes one code, so a character outside the basic plane yields
                // two codes.
                addLast((int) s[i]);
            }
        } // construct with string

        public List<int> getValue()
        {
            // Returns the internal list itself, so changes made through it change this string.
            return mBuffer;
        } // getValue

        public void addFirst(int v)
        {
            mBuffer.Insert(0,v);
        } // addFirst

        public void addLast(int v)
        {
            mBuffer.Add(v);
        } // addLast

        public void addLast(string s)
        {
            for (int i = 0; i < s.Length; i++) {
                addLast((int) s[i]);
            }
        } // addLast(string)

        public int size()
        {
            return mBuffer.Count;
        } // size

        public int get(int i)
        {
            return mBuffer[i];
        } // get()

        override public string ToString()
        {
			string s="";

			for (int n=0; n < mBuffer.Count; n++) {
				int v=mBuffer[n];
				s+=((char) v);
			}
			return s;
        } // toString()

        public bool equals(object obj)
        {
            // Two values are equal when their text forms match exactly, so any object with the
            // same ToString counts as equal.
            return obj.ToString().CompareTo(ToString()) == 0;
        } // equals
    } // class LParserInputString
} // namespace elrevan.lb.Parser.Core
