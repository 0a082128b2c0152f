namespace elrevan.lb.Parser.Calc
{
    /// <summary>
    /// Common access to a computed float value.
    /// </summary>
    interface Evaluator
    {
        /** Evaluate without side-effect.
         */
        FloatElem Evaluate();
        /// <summary>
        /// Returns the stored result.
        /// </summary>
        FloatElem getResult();
        void setResult(FloatElem f);
    } // interface
} // namespace
