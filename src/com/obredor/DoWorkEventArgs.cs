/*
 * Carries a work item's input, result and error. IsCanceled calls the supplied check each time it
 * is read, so it always gives the current answer.
 */
using System;

namespace com.obredor
{
    public class DoWorkEventArgs : EventArgs
    {
        private Func<Boolean> _canceled;

        public DoWorkEventArgs(object argument,
            Func<Boolean> canceled)
        {
            Argument = argument;
            // With no check supplied, IsCanceled always reads false.
            _canceled = canceled ?? (() => false);
        }

        public Boolean IsCanceled
        {
            get { return _canceled.Invoke(); }
        }

        public Object Argument
        {
            get;
            private set;
        }

        public Object Result
        {
            get;
            set;
        }

        public Exception Error
        {
            get;
            set;
        }
    }
}
