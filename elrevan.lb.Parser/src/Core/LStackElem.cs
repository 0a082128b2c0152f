/*
 * Base class for entries on the parse stack. mIdent tags the kind ("char", "string", "seq" and
 * "rep" in subclasses) and also serves as the element's text and equality key. The print methods
 * take a nesting level used for indentation.
 */
using System;
using System.IO;

namespace elrevan.lb.Parser.Core
{
    public class LStackElem
    {
        public string mIdent;

        public LStackElem()
        {
            mIdent = "undefined";
        }

        protected LStackElem(string ident)
        {
            mIdent = ident;
        }

        public bool isA( string id )
        {
			// Both sides are lowercased, so isA("SEQ") is true for an element tagged "seq".
			return mIdent.ToLower().CompareTo(id.ToLower()) == 0;
        }

        public void _showLevel( int level, TextWriter dest )
        {
            // Writes the level number and a colon, then one tab per level: level 2 gives "2:"
            // followed by two tabs.
            dest.Write(level + ":");
            for(int i=0; i < level; i++ )
            {
                dest.Write("\t");
            }
        }

        public void _indentLevel(int level, TextWriter dest )
        {
            for(int i=0; i < level; i++ )
            {
                dest.Write("\t");
            }
        }

        virtual public void show( int level, TextWriter dest )
        {
            dest.WriteLine("// LStackElem::show() is NOT IMPLEMENTED");
        } // LStackElem::show()

        virtual public void ebnf( int level, TextWriter dest )
        {
            dest.WriteLine("// LStackElem::ebnf() is NOT IMPLEMENTED");
        } // lStackElem::ebnf()

        virtual public void code( int level, TextWriter dest )
        {
            dest.WriteLine("// LStackElem::cpp() is NOT IMPLEMENTED");
        } // lStackElem::cpp()

        override public string ToString()
        {
			return mIdent;
        } // lStackElem::toString

        virtual public bool equals(object obj)
        {
			// With the default ToString, two elements are equal when their tags match.
			return obj.ToString().CompareTo(ToString()) == 0;
        }
    }
}
