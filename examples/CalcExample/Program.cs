// Example program: evaluates each command-line argument with Calculator.Parse and prints the
// value or the calculator's error message.
using System;
using elrevan.lb.Parser.Calc;

namespace CalcExample
{
    class Program
    {
        static void Main(string[] args)
        {
            foreach (string text in args)
            {
                Calculator calc = new Calculator();
                if (calc.Parse(text))
                    Console.WriteLine(calc.getResult().mValue);
                else
                    Console.WriteLine(calc.getErrMsg());
            }
        }
    }
}
