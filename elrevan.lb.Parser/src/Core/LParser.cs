/*
 * Base of every parser: subclasses supply parse, and callers use run, which wraps parse in an
 * action. run gives the action the IO's stack, calls _Begin, parses a copy of the input and, on
 * success, commits with a view from the old position to the new one. The caller's IO advances only
 * when both parse and commit succeed. On a parse failure the action rolls the stack back, so
 * neither the position nor the stack changes.
 */
namespace elrevan.lb.Parser.Core
{
    public abstract class LParser
    {
        LAction mAction;
        LParser mSkipper;
        /// <summary>
        /// Set once a skipper, including null, has been assigned; later setSkipper calls are then
        /// ignored.
        /// </summary>
        public bool mSkipperEstablished;

        public LParser()
        {
        } // construct

        public LParser(LParser sk)
        {
            mSkipper = sk;
            mSkipperEstablished = true;
        } // construct with skipper

        virtual public void setSkipper(LParser sk)
        {
            if (!mSkipperEstablished)
            {
                mSkipper = sk;
                mSkipperEstablished = true;
            }
        } // lparser::setSkipper()

        /// <summary>
        /// This single action is shared by every parser without its own action, which is why
        /// LAction keeps a stack of saved marks.
        /// </summary>
        static private LAction mDefaultAction = new LAction();

        public LParser getSkipper()
        {
            return mSkipper;
        } // lparser::getSkipper()

        virtual public void setAction(LAction action)
        {
            mAction = action;
        } // void setAction

        public void skip(LParserIO i)
        {
            if (mSkipper != null)
            {
                mSkipper.run(i);
            }
        } // lparser::skip()

        public bool run(LParserIO i)
        {
            if( mAction != null )
            {
                mAction.SetStack(i.s());
                mAction._Begin();
            }
            else
            {
                mDefaultAction.SetStack(i.s());
                mDefaultAction._Begin();
            }
            LParserIO _input = new LParserIO(i);
            bool rc = parse(_input);
            if (rc == true )
            {
                // Buffer, start and stack come from the caller, and the end is where parsing
                // stopped, so for "xy" matched from index 4 the action sees the range 4 to 6.
                LParserIO _output = new LParserIO(i.b(),i.a(),_input.a(),i.s());
                bool rcCommit = false;
                if (mAction != null)
                {
                    rcCommit = mAction._Commit(_output);
                }
                else
                {
                    rcCommit = mDefaultAction._Commit(_output);
                }
                if( rcCommit == true )
                {
                    i.copy(_input);
                }
                else
                {
                    rc = false;
                }
            }
            else
            {
                if (mAction != null )
                {
                    mAction._Rollback(); 
                }
                else
                {
                    mDefaultAction._Rollback();
                }
            }
            return rc;
        } // lparser::run()

        abstract public bool parse(LParserIO i);
    } // abstract class LParser
} // namespace elrevan.lb.Parser.Core
