/*
 * One stored training run. It inherits the start configuration, sessions and summary lines from
 * SerializableData and adds a description, a date and a success flag. It also adds the integer Id
 * that ApneaTrainerHistoryService assigns and uses to find the entry for editing and deletion.
 */
using System;

namespace ApneaStaticTrainer.Model
{
    public class ProgrammHistory : SerializableData
    {
        private string _sessionDescription;
        private DateTime _date;
        private int _id;
        private bool _completedSuccessfully;

        #region Properties
        public string SessionDescription
        {
            get { return _sessionDescription; }
            set { _sessionDescription = value; }
        }
        public DateTime Date
        {
            get { return _date; }
            set { _date = value; }
        }
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }
        public bool CompletedSuccessfully
        {
            get { return _completedSuccessfully; }
            set { _completedSuccessfully = value; }
        }

        #endregion Properties
    }
}
