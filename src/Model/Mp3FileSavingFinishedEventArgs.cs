/*
 * Reports how saving an MP3 file ended: Succesed tells whether it worked and Error holds a message
 * text. Both are plain settable values with no link between them.
 */
using System;

namespace ApneaStaticTrainer.Model
{
    public class Mp3FileSavingFinishedEventArgs : EventArgs
    {
        #region Fields
        private bool _succesed;
        private string _error;
        #endregion Fields

        #region Properties
        public bool Succesed
        {
            get { return _succesed; }
            set { _succesed = value; }
        }
        public string Error
        {
            get { return _error; }
            set { _error = value; }
        }
        #endregion Properties
    }
}
