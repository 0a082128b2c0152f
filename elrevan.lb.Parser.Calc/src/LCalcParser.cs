/*
 * Runs the generated grammar parser over a character buffer and records where it stopped. run
 * copies each char into an int array ending in 0. It places an empty element on a new stack, with
 * the given object as the global element, and attaches a TopAction whose commit always succeeds.
 * After the parse, both branches pop the result and fill the public fields. These hold the stop
 * position with its line and column, the furthest position reached with its line and column, and
 * rem_count. ok is true only when rem_count is zero.
 */
using elrevan.lb.Parser.Core;
using elrevan.lb.Parser.Base;

namespace elrevan.lb.Parser.Calc
{
    public class LCalcParser
    {
        public bool   ok;
        public string type;
        public int    stackpos;
        public int    count;
        public int    lines;
        public int    chars;
        /// <summary>
        /// The max_ fields describe the furthest position the stack recorded, which can lie beyond
        /// count.
        /// </summary>
        public int    max_count;
        public int    max_lines;
        public int    max_chars;
        public int    rem_count;

        public LStackElem run(char[] buffer, object calc)
        {
            LStack s = new LStack();
            LStackElem elem = new LStackElem();
            s.push(elem);
            if (calc != null)
                s.setGlobal(calc);

            // Int-Input: Jedes char ist ein (int)
            int ln = buffer.Length;
            int[] ibuf = new int[ln+1];
            int k;
            for (k = 0; k < ln; k++) ibuf[k] = buffer[k];
            // A text of n chars becomes n+1 ints, the last one being 0.
            ibuf[ln] = 0; // Null-Terminator

            LParserIO io = new LParserIO(ibuf, s);
            LGeneratedParser p = new LGeneratedParser();
            p.setAction(new TopAction());

            if (p.run(io)) {
                LStackElem ret = io.s().pop();
                type = ret.ToString();
                stackpos = io.s().getmark();
                count = io.s().getCurPos();

                // The one-element arrays act as output parameters for getLineInfo, which fills the
                // line and the index within the line.
                int[] rline = new int[1], rindex = new int[1];
                rline[0] = 0; rindex[0] = 0;
                io.getLineInfo(count, rline, rindex);
                lines = rline[0];
                chars = rindex[0];
                max_count = s.getMaxPos();
                io.getLineInfo(max_count, rline, rindex);
                max_lines = rline[0];
                max_chars = rindex[0];

                rem_count = io.e()-io.a()-1;
                ok = rem_count == 0;

                return ret;
            } else {
                LStackElem ret = io.s().pop();
                type = ret.ToString();
                stackpos = io.s().getmark();
                count = io.s().getCurPos();

                int[] rline = new int[1], rindex = new int[1];
                rline[0] = 0; rindex[0] = 0;
                io.getLineInfo(count, rline, rindex);
                lines = rline[0];
                chars = rindex[0];
                max_count = s.getMaxPos();
                io.getLineInfo(max_count, rline, rindex);
                max_lines = rline[0];
                max_chars = rindex[0];

                rem_count = io.e()-io.a()-1;
                ok = rem_count == 0;

                return ret;
            }
        } // run()

        private class TopAction : LAction
        {
            public override bool Commit(LParserIO i) { return true; }
        } // class TopAction

    } // class LCalcParser
} // namespace
