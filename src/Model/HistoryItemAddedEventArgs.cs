/*
 * Carries the entry that ApneaTrainerHistoryService.AddToHistory has just saved, with its new Id
 * and date, to OnHistoryItemAdded handlers.
 */
using System;

namespace ApneaStaticTrainer.Model
{
    public class HistoryItemAddedEventArgs : EventArgs
    {
        private ProgrammHistory _historyItem;

        #region Properties
        public ProgrammHistory HistoryItem
        {
            get { return _historyItem; }
            set { _historyItem = value; }
        }

        #endregion Properties

    }
}
