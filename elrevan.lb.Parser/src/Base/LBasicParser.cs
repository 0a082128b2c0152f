/*
 * Builds shared character-level rules for quotes, line ends, whitespace, letters and digits, which
 * a derived grammar can combine. Each rule wraps a literal, a range or an alternative. Every one
 * gets a null skipper in the constructor, so none of them skips input. Because setSkipper only
 * takes effect once, a skipper set later on an enclosing grammar does not reach these rules. The
 * parser is itself an LRule made with the empty constructor, so it fails until a body is given
 * through setParser.
 */
using elrevan.lb.Parser.Core;

namespace elrevan.lb.Parser.Base
{
    public class LBasicParser : LRule
    {
        protected LRule _newline;
        protected LRule _linefeed;
        protected LRule _tab;
        protected LRule _return;
        protected LRule _squote;
        protected LRule _dquote;
        protected LRule _lineend;
        protected LRule _dslash;
        protected LRule _space;
        protected LRule _alpha;
        protected LRule _digit;
        protected LRule _alnum;
        protected LRule _hexdigit;
        protected LRule _octaldigit;

        protected LEpsilon _accept = new LEpsilon(true);
        protected LEpsilon _fail = new LEpsilon(false);
        protected LAnyChar _anychar = new LAnyChar();

        public LBasicParser()
        {
            _squote = LRule.get(LChrLit.get('\''));
            _dquote = LRule.get(LChrLit.get('\"'));
            _newline = LRule.get(LStrLit.get("\r\n"));
            _linefeed = LRule.get(LChrLit.get('\n'));
            _return = LRule.get(LChrLit.get('\r'));
            _tab = LRule.get(LChrLit.get('\t'));
            // Alternatives are tried in order, so the two-code CRLF pair is tested before a lone
            // CR; input "\r\n" is therefore one line end, not a CR followed by a separate LF.
            _lineend = LRule.get(LAltParser.get(
                            LAltParser.get(
                                _newline,
                                _return),
                            _linefeed));
            _dslash = LRule.get(LSeqParser.get(
                                LChrLit.get('/'),
                                LChrLit.get('/')));
            _space = LRule.get(LAltParser.get(
                            LChrLit.get(' '),
                            _tab));

            _alpha = LRule.get(LAltParser.get(
                        LChrRange.get('A','Z'),
                        LChrRange.get('a','z')));

            _digit = LRule.get(LChrRange.get('0','9'));

            _alnum = LRule.get(LAltParser.get(_alpha, _digit));

            _hexdigit = LRule.get(LAltParser.get(
                                _digit,
                                LAltParser.get(
                                    LChrRange.get('A','F'),
                                    LChrRange.get('a','f'))));

            _octaldigit = LRule.get(LChrRange.get('0','7'));

            // Passing null establishes "no skipper"; for the rules, LRule also pushes it into the
            // wrapped literal, range or alternative.
            _accept.setSkipper(null);
            _fail.setSkipper(null);

            _anychar.setSkipper(null);

            _newline.setSkipper(null);
            _linefeed.setSkipper(null);
            _return.setSkipper(null);
            _tab.setSkipper(null);

            _squote.setSkipper(null);
            _dquote.setSkipper(null);

            _lineend.setSkipper(null);
            _dslash.setSkipper(null);

            _space.setSkipper(null);

            _alpha.setSkipper(null);
            _digit.setSkipper(null);
            _alnum.setSkipper(null);

            _hexdigit.setSkipper(null);
            _octaldigit.setSkipper(null);
        } // construct

        // --
        // Inline the parsers given as argument in the sequence here.
        //
        public LParser parser(LParserInputString s)
        {
            return new LStrLit(s);
        }

        /// <summary>
        /// A character code becomes a fresh LChrLit and a parser argument is returned unchanged, so
        /// all three overloads yield something usable as an LParser.
        /// </summary>
        public LParser parser(int c)
        {
            return new LChrLit(c);
        }

        public LParser parser(LParser p)
        {
            return p;
        }
    } // LBasicParser
} // namespace elrevan.lb.Parser.Base
