/*
 * Commit folds every stack entry pushed since Begin into one LRepElem, in push order, and puts
 * that single element back in their place.
 */
namespace elrevan.lb.Parser.Core
{
    class LRepAction : LAction
    {
        override public bool Commit(LParserIO i)
        {
            LRepElem rep = new LRepElem();
            for (int _n = mS.getmark(), _s = mP; _s < _n; _s++)
            {
                LStackElem e = mS.get(_s);
                rep.add(e);
            }
            mS.setmark(mP);
            mS.push(rep);
            return true;
        } // LAction::commit()

    } // class LRepAction            
}
