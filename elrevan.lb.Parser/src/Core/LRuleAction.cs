/*
 * Commit reports success and leaves the wrapped parser's stack entries untouched.
 */
namespace elrevan.lb.Parser.Core
{
    public class LRuleAction : LAction
    {
        override public bool Commit(LParserIO i)
        {
            return true;
        } // LAction::commit()
    } // class LRuleAction            
}
