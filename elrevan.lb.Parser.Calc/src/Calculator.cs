/*
 * Parses a calculation text and reports success as a bool, passing itself as the global CalcElem
 * that the parser actions fill in. On failure it stores a message: one when the result element is
 * "undefined", otherwise one built from where the parser stopped, unless an action already set a
 * message.
 */
using elrevan.lb.Parser.Core;

namespace elrevan.lb.Parser.Calc
{
	public class Calculator : CalcElem
	{
		public Calculator() : base() { }
		public Calculator(Calculator c) : base(c) { }
		
		// Clone()
		public Calculator Clone()
		{
			return new Calculator(this);
		} // clone()
		
		// parse()
		public bool Parse(string text)
		{
			bool ok = false;
			char[] buffer = text.ToCharArray();
			LCalcParser p = new LCalcParser();
			LStackElem e = p.run(buffer, this);
			if (e.isA("CalcElem") && p.ok) {
				// Das richtige Element zurückgeben:
				ok = true;
			} else if (e.isA("undefined")) {
				// Kein Berechnungsausdruck eingegeben
				this.setErrMsg("Berechnungsausdruck fehlt");
			} else { // Parser-Fehler
				string errTxt = this.getErrMsg();
				// A message set by an action is kept, and the count check keeps buffer[p.count]
				// inside the array.
				if (errTxt.Length == 0 && p.count < buffer.Length)
				{
					int errLine = p.lines + 1;
					int errPos = p.chars + 1;
					string errMsg;
					errMsg = "Fehler auf Zeile "+errLine+", Position "+errPos+", Zeichen [";
					errMsg += buffer[p.count] + "]";
					this.setErrMsg(errMsg);
				}
				ok = false;
			}
			return ok;
		} // parse()
	} // end class Calculator
} // namespace
