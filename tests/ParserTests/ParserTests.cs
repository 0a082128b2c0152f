/*
 * Tests a parser-combinator library. Parsers run over an LParserIO built from a character array
 * and an LStack. On success a parser moves the input position forward; on failure the position
 * goes back to where the run started. Result elements are pushed on the stack, and a failed run
 * rolls the stack's mark back. The tests cover primitive parsers and combinators, self-referencing
 * rules, the default result tree, custom actions, skippers, mapping the furthest position to a
 * line and column, a grammar derived from LBasicParser, and printing the result tree.
 */
using System.IO;
using elrevan.lb.Parser.Base;
using elrevan.lb.Parser.Core;
using Xunit;

namespace ParserTests
{
    /// <summary>Drops what the parser matched, as a skipper's action must.</summary>
    class DropAction : LAction
    {
        /// <summary>
        /// Resets the mark and pushes nothing, so whatever the skipper consumed leaves no element
        /// in the result.
        /// </summary>
        public override bool Commit(LParserIO i) { mS.setmark(mP); return true; }
    }

    /// <summary>Turns the digits a parser matched into one number element.</summary>
    class NumberAction : LAction
    {
        public override bool Commit(LParserIO i)
        {
            mS.setmark(mP);
            LStrElem n = new LStrElem();
            // The loop bounds come from the I/O object; for the input "42+" the test expects "42",
            // so the range covers only the matched digits.
            for (int k = i.a(); k < i.e(); k++) n.mStr.addLast(i.b()[k]);
            n.mIdent = "number";
            mS.push(n);
            return true;
        }
    }

    /// <summary>A grammar built on the ready-made rules: name = alpha alnum*, then a quoted hex number.</summary>
    class AssignGrammar : LBasicParser
    {
        public AssignGrammar()
        {
            // One letter followed by any number of letters or digits; the tests below show that an
            // upper bound of 0 in getRep means no limit.
            LParser name = LSeqParser.get(_alpha, LRepParser.getRep(_alnum, 0, 0));
            // A quote, at least one hex digit, then a closing quote.
            LParser hex = LSeqParser.get(_squote, LSeqParser.get(LRepParser.getRep(_hexdigit, 1, 0), _squote));
            // The tests show that _space also accepts a tab and that _lineend takes either "\r" or
            // "\r\n" as a single line end; both test inputs end at position 10.
            setParser(LSeqParser.get(name, LSeqParser.get(LRepParser.getRep(_space, 1, 0), LSeqParser.get(hex, _lineend))));
        }
    }

    public class ParserTests
    {
        static LParserIO Input(string s)
        {
            // Each call gets a fresh stack, so no result elements carry over between runs.
            return new LParserIO(new LParserInputString(s).getValue().ToArray(), new LStack());
        }

        /// <summary>Position after a run, or -1 when it failed; a failure must leave the input at 0.</summary>
        static int Match(LParser p, string s)
        {
            LParserIO io = Input(s);
            bool ok = p.run(io);
            // Any parser that fails must have put the position back to the start, whatever it
            // consumed on the way.
            if (!ok) Assert.Equal(0, io.a());
            return ok ? io.a() : -1;
        }

        [Fact]
        public void CombinatorsAdvanceOnSuccessAndKeepPositionOnFailure()
        {
            Assert.Equal(1, Match(LChrLit.get('a'), "ab"));
            Assert.Equal(-1, Match(LChrLit.get('a'), ""));
            Assert.Equal(3, Match(LStrLit.get("abc"), "abcd"));
            Assert.Equal(-1, Match(LStrLit.get("abc"), "abd"));
            // The bounds are given in reverse order, yet 'q' still matches, so the range accepts
            // its bounds either way round.
            Assert.Equal(1, Match(LChrRange.get('z', 'a'), "q"));
            LChrSet set = new LChrSet();
            set.add('+'); set.add('-');
            Assert.Equal(1, Match(set, "-"));
            Assert.Equal(-1, Match(set, "*"));
            Assert.Equal(1, Match(new LAnyChar(), "x"));
            Assert.Equal(-1, Match(new LAnyChar(), ""));
            // LEpsilon consumes nothing; its constructor argument alone decides whether it
            // succeeds.
            Assert.Equal(0, Match(new LEpsilon(true), "x"));
            Assert.Equal(-1, Match(new LEpsilon(false), "x"));
            Assert.Equal(2, Match(LAltParser.get(LChrLit.get('a'), LStrLit.get("bb")), "bb"));
            // A difference parser matches any character except 'x'.
            Assert.Equal(1, Match(LDiffParser.get(new LAnyChar(), LChrLit.get('x')), "y"));
            Assert.Equal(-1, Match(LDiffParser.get(new LAnyChar(), LChrLit.get('x')), "x"));
            // At most 3 repetitions, so one of the four 'a's is left unconsumed; "ab" has only one
            // 'a', which is below the minimum of 2.
            Assert.Equal(3, Match(LRepParser.getRep(LChrLit.get('a'), 2, 3), "aaaa"));
            Assert.Equal(-1, Match(LRepParser.getRep(LChrLit.get('a'), 2, 3), "ab"));
            Assert.Equal(4, Match(LRepParser.getRep(LChrLit.get('a'), 1, 0), "aaaa"));
            Assert.Equal(0, Match(LRepParser.getCond(LChrLit.get('a')), "b"));
            // Repeating an optional parser stops after the two 'a's instead of looping forever on
            // the empty match in front of 'b'.
            Assert.Equal(2, Match(LRepParser.getRep(LRepParser.getCond(LChrLit.get('a')), 0, 0), "aab"));
            Assert.Equal(-1, Match(LSeqParser.get(LChrLit.get('a'), LChrLit.get('b')), "ac"));
        }

        [Fact]
        public void RuleWithForwardReferenceParsesNestedBrackets()
        {
            // A rule created without a parser fails; once setParser is called it can refer to
            // itself, which is how nesting is expressed.
            LRule br = LRule.get();
            Assert.Equal(-1, Match(br, "()"));
            br.setParser(LSeqParser.get(LChrLit.get('('), LSeqParser.get(LRepParser.getCond(br), LChrLit.get(')'))));
            // The three bracket pairs consume 6 characters and the match stops in front of 'x'; an
            // unclosed bracket fails as a whole.
            Assert.Equal(6, Match(br, "((()))x"));
            Assert.Equal(-1, Match(br, "(()"));
        }

        [Fact]
        public void DefaultActionsBuildAFlatResultTree()
        {
            // The inner sequence is passed as a plain LParser, as generated grammars do.
            LParser p = LSeqParser.get(LChrLit.get('a'), (LParser)LSeqParser.get(LStrLit.get("bc"), LRepParser.getRep(LChrLit.get('d'), 0, 0)));
            LParserIO io = Input("abcdd");
            Assert.True(p.run(io));
            // The stack top holds a single sequence element with three children, so the nested
            // sequence's items are flattened into the outer one.
            LSeqElem seq = (LSeqElem)io.s().top();
            Assert.Equal(3, seq.size());
            Assert.Equal('a', ((LChrElem)seq.get(0)).mChar);
            Assert.Equal("bc", ((LStrElem)seq.get(1)).mStr.ToString());
            // The repetition element holds one child per matched 'd', each of them a CHAR element.
            LRepElem rep = (LRepElem)seq.get(2);
            Assert.Equal(2, rep.size());
            Assert.True(rep.get(1).isA("CHAR"));
        }

        [Fact]
        public void OwnActionMakesTheValueAndFailureRollsTheStackBack()
        {
            LRule number = LRule.get(LRepParser.getRep(LChrRange.get('0', '9'), 1, 0));
            number.setAction(new NumberAction());
            LParserIO io = Input("42+");
            Assert.True(number.run(io));
            // The mark stands at 1 after the action pushed its one element.
            Assert.Equal(1, io.s().getmark());
            Assert.True(io.s().top().isA("number"));
            Assert.Equal("42", ((LStrElem)io.s().top()).mStr.ToString());

            LParserIO bad = Input("4x");
            Assert.False(LSeqParser.get(number, LChrLit.get('+')).run(bad));
            // number matched "4" before the sequence failed on 'x', yet the mark is back at 0, so
            // the whole failed run leaves nothing on the stack.
            Assert.Equal(0, bad.s().getmark());
        }

        [Fact]
        public void SkipperRunsBetweenItemsButNotInsideARuleWithoutSkipper()
        {
            LParser spaces = LRepParser.getRep(LChrLit.get(' '), 0, 0);
            spaces.setAction(new DropAction());
            LRule word = LRule.get(LSeqParser.get(LChrLit.get('a'), LChrLit.get('b')));
            // With no skipper inside word, "a b" fails, while pair skips spaces before word,
            // before 'c' and after it, consuming all 6 characters.
            word.setSkipper(null);
            LRule pair = LRule.get(LSeqParser.get(word, LChrLit.get('c')));
            pair.setSkipper(spaces);

            Assert.Equal(6, Match(pair, " ab  c"));
            Assert.Equal(-1, Match(pair, "a b c"));
            LParserIO io = Input("ab c");
            Assert.True(pair.run(io));
            // The spaces go through DropAction and leave nothing behind, so the sequence holds
            // only word's result and 'c'.
            Assert.Equal(2, ((LSeqElem)io.s().top()).size());
        }

        [Fact]
        public void FurthestPositionGivesLineAndColumn()
        {
            // The literal spans the three kinds of line break, "\r\n", "\n" and "\r"; the 'X' at
            // index 8 is where '!' was expected.
            LParser p = LSeqParser.get(LStrLit.get("a\r\nb\nc\rd"), LChrLit.get('!'));
            LParserIO io = Input("a\r\nb\nc\rdX");
            Assert.False(p.run(io));
            int max = io.s().getMaxPos();
            Assert.Equal(8, max);
            int[] line = new int[1], col = new int[1];
            io.getLineInfo(max, line, col);
            Assert.Equal(3, line[0]);
            Assert.Equal(1, col[0]);
            io.getLineInfo(2, line, col);
            Assert.Equal(1, line[0]);
            Assert.Equal(0, col[0]);
        }

        [Fact]
        public void BasicParserRulesServeADerivedGrammar()
        {
            AssignGrammar g = new AssignGrammar();
            // Both inputs match 10 characters: the first through the tab and the lone "\r", the
            // second through the "\r\n" pair. A name that starts with a digit fails, and so does
            // 'g' where a hex digit is required.
            Assert.Equal(10, Match(g, "x1 \t'0aF'\r"));
            Assert.Equal(10, Match(g, "x1 '0aF'\r\n"));
            Assert.Equal(-1, Match(g, "1x '0a'\n"));
            Assert.Equal(-1, Match(g, "x '0g'\n"));
        }

        [Fact]
        public void ShowPrintsTheResultTree()
        {
            LParserIO io = Input("ab");
            Assert.True(LSeqParser.get(LChrLit.get('a'), LRepParser.getRep(LChrLit.get('b'), 0, 0)).run(io));
            StringWriter w = new StringWriter();
            // show writes one line per element, indented by depth; the exact text asserted below
            // lists the children from last to first and prints each character element with its
            // code in brackets.
            io.s().top().show(0, w);
            Assert.Equal(new[] {
                "// 0:seq|1| ",
                "// 1:\trep|0",
                "// 2:\t\tchar|b| (98)",
                "// 0:seq|0| ",
                "// 1:\tchar|a| (97)" }, w.ToString().TrimEnd().Split(new[] { w.NewLine }, System.StringSplitOptions.None));
        }
    }
}
