/*
 * Cursor over an int buffer of character codes. It holds the read position, the end bound, and the
 * LStack shared by all parsers of one run. Copies share the buffer and stack but keep their own
 * position, which lets parsers try input without moving the caller until a match is accepted.
 */
namespace elrevan.lb.Parser.Core
{
    public class LParserIO
    {
        int mA; // index in mB of next byte in input sequence
        int mE; // boundary in mB
        int[] mB; // pointer to start of input buffer
        LStack mS;

        private int Strlen(int[] s)
        {
            return s.Length;
        }

        public LStack s()
        {
            return mS;
        }
        public int a()
        {
            return mA;
        }

        public int e()
        {
            return mE;
        }

        public int[] b()
        {
            return mB;
        }

        public void next()
        {
            if (mA < mE) {
                mA++;
            }
        }

        public int get()
        {
            // Precondition: end() is false, otherwise the index is past the buffer. Each read also
            // reports the position to the stack, which keeps the furthest position read.
            int c = mB[mA];
            mS.setPos( mA, c );
            return c;
        }

        public bool end()
        {
            return (mA >= mE);
        }

        public void copy(LParserIO c)
        {
            mB = c.mB;
            mA = c.mA;
            mE = c.mE;
            mS = c.mS;
        }

        public LParserIO(int[] b, LStack s)
        {
			mB = b;
			mA = 0;
			mE = Strlen(b);
            mS = s;
        }

        public LParserIO(int[] b, int a, int e, LStack s)
        {
			mB = b;
			mA = a;
			mE = e;
            mS = s;
        }

        public LParserIO(LParserIO c)
        {
            copy(c);
        }

		public void getLineInfo(int pos, int[] lines, int[] cols)
		{
			int i;

			lines[0] = 0;
			cols[0] = 0;
			for (i = 0; (i < pos) && (i < mE); i++) {
				int c = mB[i];
				if (c > 0) {
					if (((i < pos-1) && (i < mE-1)) && (c == 13) && (mB[i+1]==10)) {
						cols[0] = 0; // --> skip return
						i++; // --> skip linefeed and fall through because of next op
						lines[0]++;
					} else if (c==10) { // --> simple linefeed
						cols[0] = 0;
						lines[0]++;
					} else if (c==13) { // --> macintosh
						cols[0] = 0;
						lines[0]++;
					} else {
						cols[0]++;
					}
				}
			}
		}

    } // class LParserIO

} // namespace elrevan.lb.Parser.Core
