/*
 * Carries one integer progress value for an MP3 save that is under way; nothing here limits it to
 * 0–100.
 */
using System;

namespace ApneaStaticTrainer.Model
{
    public class Mp3FileSavingProgressEventArgs : EventArgs
    {
        private int _progressPercentage;

        public int ProgressPercentage
        {
            get { return _progressPercentage; }
            set { _progressPercentage = value; }
        }
    }
}
