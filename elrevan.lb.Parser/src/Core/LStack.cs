/*
 * Value stack shared by one parse run: actions push elements, read them by index and cut back to a
 * saved mark. mPos is the logical top; pop only moves it down, so entries above it remain in the
 * list. The stack also records the current and furthest input positions read, one global object
 * and a separate context stack.
 */
using System;
using System.Collections.Generic;

namespace elrevan.lb.Parser.Core
{
    public class LStack
    {
        int mPos;
        int mMaxPos;
        int mCurPos;
        object mGlobal;

        List<LStackElem> mBuf = new List<LStackElem>();
        List<LStackElem> mContext = new List<LStackElem>();

        public LStack()
        {
        } // LStack::construct

        public void push(LStackElem e)
        {
            // When the top is below the list end, the new element is inserted at mPos, pushing
            // stale entries further up instead of overwriting them.
            if (mPos < mBuf.Count) {
                mBuf.Insert(mPos, e);
                mPos++;
            }
            else {
                mBuf.Add(e);
                mPos++;
            }
        } // LStack::push()

        public LStackElem pop()
        {
            if (mPos > 0) {
                mPos--;
                return mBuf[mPos];
            }
            return null;
        } // LStack::pop()

        public LStackElem top()
        {
            if (mPos > 0) {
                return mBuf[mPos-1];
            }
            return null;
        } // LStack::top()

        public void setmark(int m)
        {
            // A mark at or above the top changes nothing; otherwise entries are popped until the
            // top equals the mark.
            while (m < mPos) {
                pop();
            }
        } // LStack::setmark()

        public int getcount(int m)
        {
            // Number of entries above mark m, or 0 if m is at or above the top.
            int c = mPos - m;
            if( c > 0 )
            {
                return c;
            }
            return 0;
        }
        
        public int getmark() {
            return mPos;
        }
        
        /// <summary>
        /// Reads any stored index, including entries above the top left there by earlier pops; a
        /// negative index gives null.
        /// </summary>
        public LStackElem get(int m) {
            if (m >= 0) {
                return mBuf[m];
            }
            return null;
        }

        public void setPos( int pos, int val )
        {
            mCurPos = pos;
            // mMaxPos keeps the furthest input index ever read, even after backtracking.
            if( mMaxPos < pos )
            {
                mMaxPos = pos;
            }
        }

        public int getMaxPos()
        {
            return mMaxPos;
        }

        public int getCurPos()
        {
            return mCurPos;
        }

        public void setGlobal( object glob )
        {
            mGlobal = glob;
        }

        public object getGlobal()
        {
            return mGlobal;
        }

        public void pushContext( LStackElem e )
        {
            mContext.Add(e);
        }

        public void popContext()
        {
            int pos = mContext.Count-1;
            if( pos >= 0 )
            {
                mContext.RemoveAt(pos);
            }
        }

        public LStackElem getContext(int off)
        {
            // off counts back from the newest context: 0 is the latest pushed and 1 the one
            // before; an offset past the oldest gives null.
            int pos = mContext.Count-1-off;
            if( pos >= 0 )
            {
                return mContext[pos];
            }
            return null;
        }

        public LStackElem getContext()
        {
            return getContext(0);
        }
    }
}
