// Replacement of StrangeIoC's implementation (absent here): a command made fresh for each dispatch of its signal. It
// is done when Execute returns, or, after Retain(), when Release() is called; a further Release does nothing.
using System;

namespace Assets.StrangeIoC.scripts.strange.extensions.command.impl
{
    public abstract class Command
    {
        private Action _done;
        private bool _executing;
        private bool _retained;

        public abstract void Execute();

        public void Retain()
        {
            _retained = true;
        }

        public void Release()
        {
            _retained = false;
            if (!_executing)
            {
                Finish();
            }
        }

        internal void Run(Action done)
        {
            _done = done;
            _executing = true;
            Execute();
            _executing = false;
            if (!_retained)
            {
                Finish();
            }
        }

        private void Finish()
        {
            var done = _done;
            _done = null;
            if (done != null)
            {
                done();
            }
        }
    }
}
