/*
 * Checks the Calculator through its public calls: Parse reports success, getResult().mValue holds
 * the value and getErrMsg the message. Eval and Error wrap the two outcomes, so each case asserts
 * both the success flag and the value or the text. The arithmetic cases pin the operator rules the
 * grammar must keep, the function cases the built-in functions and pi, and the last two facts the
 * error texts and the constants a caller adds.
 */
using System;
using elrevan.lb.Parser.Calc;
using Xunit;

namespace CalcTests
{
    public class CalculatorTests
    {
        static double Eval(Calculator c, string text)
        {
            Assert.True(c.Parse(text), c.getErrMsg());
            return c.getResult().mValue;
        }

        static string Error(string text)
        {
            Calculator c = new Calculator();
            Assert.False(c.Parse(text));
            return c.getErrMsg();
        }

        /// <summary>
        /// '2^3^2' giving 64 means ^ groups to the left, as (2^3)^2. '-2^2' giving 4 means the
        /// unary minus applies before ^. Changing either rule fails these rows.
        /// </summary>
        [Theory]
        [InlineData("1+2*3", 7)]
        [InlineData("10-3+2", 9)]
        [InlineData("8/2*2", 8)]
        [InlineData("9:3", 3)]
        [InlineData("2^3^2", 64)]
        [InlineData("-2^2", 4)]
        [InlineData("(1+2)*-3", -9)]
        [InlineData("3.25", 3.25)]
        [InlineData("1.5e3", 1500)]
        [InlineData("25E-2", 0.25)]
        [InlineData(" 1 +\t[erster] 2 // Rest\n", 3)]
        public void Arithmetic(string text, double expected)
        {
            // The third argument is a precision of 10 decimal places, so results need not match
            // bit for bit.
            Assert.Equal(expected, Eval(new Calculator(), text), 10);
        }

        [Theory]
        [InlineData("sqrt(16)", 4)]
        [InlineData("sin(pi/2)", 1)]
        [InlineData("cos(0)", 1)]
        [InlineData("tan(0)", 0)]
        [InlineData("cotan(pi/4)", 1)]
        [InlineData("fac(5)", 120)]
        [InlineData("fac(0)", 1)]
        [InlineData("ceil(1.2)", 2)]
        [InlineData("floor(-1.2)", -2)]
        [InlineData("abs(2-5)", 3)]
        [InlineData("2*pi", 6.283185307)]
        public void FunctionsAndPi(string text, double expected)
        {
            // Precision 9 here because the expected value of 2*pi is written with nine decimals.
            Assert.Equal(expected, Eval(new Calculator(), text), 9);
        }

        [Fact]
        public void ErrorTexts()
        {
            Assert.Equal("Berechnungsausdruck fehlt", Error(""));
            Assert.Equal("Fehler auf Zeile 1, Position 2, Zeichen [+]", Error("1+"));
            Assert.Equal("Fehler auf Zeile 2, Position 3, Zeichen [)]", Error("1\r\n+2)"));
            Assert.Equal("Konstante 'x' ist unbekannt", Error("2*x"));
            // fac accepts 20 but refuses 21 and the non-integer 2.5.
            Assert.False(new Calculator().Parse("fac(21)"));
            Assert.False(new Calculator().Parse("fac(2.5)"));
            Assert.True(new Calculator().Parse("fac(20)"));
        }

        [Fact]
        public void ConstantsOfTheCallerAreUsedAndKeptByClone()
        {
            Calculator c = new Calculator();
            ConstDef r = new ConstDef();
            r.setName("r");
            r.setResult(new FloatElem { mValue = 2 });
            c.addConstDef(r);
            ConstDef pi = new ConstDef();
            pi.setName("pi");
            pi.setResult(new FloatElem { mValue = 3 });
            c.addConstDef(pi);
            // The caller's pi (3) is used instead of the built-in one: 3*2^2 = 12.
            Assert.Equal(12, Eval(c, "pi*r^2"));

            ConstDef again = new ConstDef();
            again.setName("r");
            // A second constant with the name r is refused, even one that has no result set.
            Assert.Throws<ArgumentException>(() => c.addConstDef(again));

            // The clone evaluates with the constants of c (r*2 = 4), and r still holds 2
            // afterwards.
            Calculator copy = c.Clone();
            Assert.Equal(4, Eval(copy, "r*2"));
            Assert.Equal(2, r.getResult().mValue);
        }
    }
}
