/*
 * Tells handlers, through a single flag, whether a programme that ended ran to completion.
 */
using System;

namespace ApneaStaticTrainer.Model
{
    public class ProgrammEndedEventArgs : EventArgs
    {
        private bool _programmCompleted;

        public bool ProgrammCompleted
        {
            get { return _programmCompleted; }
            set { _programmCompleted = value; }
        }
    }
}
