/*
 * Describes one day cell of a calendar view: the day's date, whether it belongs to the month being
 * shown, and the history entries recorded that day. The entries are held in an observable
 * collection that a bound view can watch.
 */
using System;
using System.Collections.ObjectModel;

namespace ApneaStaticTrainer.Model
{
    public class CalendarEntry
    {
        #region Fields
        private DateTime date;
        private bool _isInCurrentMonth;
        private ObservableCollection<ProgrammHistory> _historyItems = new ObservableCollection<ProgrammHistory>();
        #endregion
        #region Properties
        public DateTime Date
        {
            get { return date; }
            set { date = value; }
        }
        public bool IsInCurrentMonth
        {
            get { return _isInCurrentMonth; }
            set { _isInCurrentMonth = value; }
        }

        public ObservableCollection<ProgrammHistory> HistoryItems
        {
            get { return _historyItems; }
            set { _historyItems = value; }
        }
        #endregion Properties
        public override string ToString()
        {
            // Formats the date with DateTime's default format for the current culture.
            return date.ToString();
        }
    }
}
