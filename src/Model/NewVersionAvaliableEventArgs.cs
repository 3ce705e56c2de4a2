/*
 * Passes a download address string along with the notice that a newer version is available; its
 * format is not checked.
 */
using System;

namespace ApneaStaticTrainer.Model
{
    public class NewVersionAvaliableEventArgs : EventArgs
    {
        private string _downloadUrl;

        #region Properties
        public string DownloadUrl
        {
            get { return _downloadUrl; }
            set { _downloadUrl = value; }
        }
        #endregion Properties
    }
}
