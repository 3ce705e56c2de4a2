/*
 * Builds a calendar view of training history for one month: setting CurrentMonth rebuilds
 * CurrentMonthDates as whole Sunday-to-Saturday weeks, fills each day from a single LoadHistory
 * call and updates NumberOfWeeks for the grid. Items the service reports as added are inserted
 * into their visible day in date order. Deleting first asks for a yes/no confirmation through the
 * messenger, which MessageBoxBehavior answers through the callback, then removes the item from the
 * view and the service; loading an item broadcasts it as a "Load" notification.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ApneaStaticTrainer.Model;
using GalaSoft.MvvmLight.Messaging;

namespace ApneaStaticTrainer.ViewModel
{
    public class HistoryViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        IApneaTrainerHistoryService _service;
        DateTime _currentMonth;
        ObservableCollection<CalendarEntry> _currentMonthDates;
        RelayCommand _setNextMonthCommand;
        RelayCommand _setPreviousMonthCommand;
        RelayCommand _deleteHistoryEntryCommand;
        RelayCommand _loadItemFromHistoryCommand;
        int _daysInWeek = 7;
        int _numberOfWeeks;
        private readonly IMessenger _messenger = Messenger.Default;

        public HistoryViewModel(IApneaTrainerHistoryService service)
        {
            _service = service;
            _service.OnHistoryItemAdded += _service_OnHistoryItemAdded;
            // The collection must exist before CurrentMonth is assigned, because the setter clears
            // and refills it.
            _currentMonthDates = new ObservableCollection<CalendarEntry>();
            CurrentMonth = DateTime.Now;
        }

        /// <summary>
        /// Matches on day, month and year, so an item is added to the visible entry of its date,
        /// including the padding days of neighbouring months.
        /// </summary>
        private void _service_OnHistoryItemAdded(object sender, HistoryItemAddedEventArgs e)
        {
            foreach (CalendarEntry calendarDate in _currentMonthDates)
            {
                if (calendarDate.Date.Day == e.HistoryItem.Date.Day && calendarDate.Date.Month == e.HistoryItem.Date.Month && calendarDate.Date.Year == e.HistoryItem.Date.Year)
                {
                    // E.g. with items at 09:00 and 18:00, a new 12:00 item is appended at index 2,
                    // sorts to index 1 and is moved there.
                    calendarDate.HistoryItems.Add(e.HistoryItem);
                    // The new item moves to its place in date order.
                    calendarDate.HistoryItems.Move(calendarDate.HistoryItems.Count - 1, calendarDate.HistoryItems.OrderBy(item => item.Date).ToList().IndexOf(e.HistoryItem));
                }
            }
        }
 
        public string[] DaysOfWeek
        {
            get
            {
                // GetNames lists the names in value order, Sunday through Saturday, which matches
                // the weeks built from GetStartDate.
                return Enum.GetNames(typeof(DayOfWeek));
            }
        }

        public DateTime CurrentMonth
        {
            get { return _currentMonth; }
            set 
            { 
                // The dates are rebuilt before CurrentMonth is announced, so a listener that reads
                // CurrentMonthDates or NumberOfWeeks already sees the new month.
                _currentMonth = value;
                UpdateCurrentMonthDates();
                RaisePropertyChanged("CurrentMonth");
            }
        }

        public int NumberOfWeeks
        {
            get { return _numberOfWeeks; }
            set
            {
                _numberOfWeeks = value;
                RaisePropertyChanged("NumberOfWeeks");
            }
        }

        public ObservableCollection<CalendarEntry> CurrentMonthDates
        {
            get { return _currentMonthDates; }
        }

        public ICommand SetNextMonthCommand
        {
            get
            {
                // Each command is created on first access and then reused; the can-execute checks
                // in this class all return true.
                return _setNextMonthCommand ?? (_setNextMonthCommand = new RelayCommand(param => this.SetNextMonth(), param => this.CanSetNextMonth()));
            }
        }

        public ICommand SetPreviousMonthCommand
        {
            get
            {
                return _setPreviousMonthCommand ?? (_setPreviousMonthCommand = new RelayCommand(param => this.SetPreviousMonth(), param => this.CanSetPreviousMonth()));
            }
        }

        public ICommand DeleteHistoryEntryCommand
        {
            get
            {
                return _deleteHistoryEntryCommand ?? (_deleteHistoryEntryCommand = new RelayCommand(param => this.DeleteHistoryEntry(param), param => this.CanDeleteHistoryEntry(param)));
            }
        }

        public ICommand LoadItemFromHistoryCommand
        {
            get
            {
                return _loadItemFromHistoryCommand ?? (_loadItemFromHistoryCommand = new RelayCommand(param => this.LoadItemFromHistory(param)));
            }
        }

        private void SetNextMonth()
        {
            CurrentMonth = CurrentMonth.AddMonths(1);
        }

        private bool CanSetNextMonth()
        {
            return true;
        }

        private void SetPreviousMonth()
        {
            CurrentMonth = CurrentMonth.AddMonths(-1);
        }

        private bool CanSetPreviousMonth()
        {
            return true;
        }

        private bool CanDeleteHistoryEntry(object programmHistory)
        {
            return true;
        }

        private void DeleteHistoryEntry(object programmHistory)
        {
            // The callback runs only when a MessageBoxBehavior registered for YesNoMessageBoxToken
            // receives the message and calls it back.
            var dlg = new DialogMessage("Delete from history?", delegate(MessageBoxResult res)
            {
                if (res == MessageBoxResult.Yes)
                {
                    // The parameter is cast directly, so it has to be a ProgrammHistory.
                    var item = (ProgrammHistory)programmHistory;

                    ProgrammHistory existingHistoryItem;

                    // Items are matched by Id, only the first visible entry holding that Id loses
                    // it, and the service delete runs even if the item is not on screen.
                    foreach (CalendarEntry calendarDate in CurrentMonthDates)
                    {
                        existingHistoryItem = null;
                        foreach (ProgrammHistory historyItem in calendarDate.HistoryItems)
                        {
                            if (historyItem.Id == item.Id)
                            {
                                existingHistoryItem = historyItem;
                                break;
                            }
                        }
                        if (existingHistoryItem != null)
                        {
                            calendarDate.HistoryItems.Remove(existingHistoryItem);
                            break;
                        }
                    }

                    _service.DeleteProgramm(item);
                }
            });

            _messenger.Send(dlg, GeneralParameters.YesNoMessageBoxToken);
        }

        private void LoadItemFromHistory(object o)
        {
            var programmHistory = o as ProgrammHistory;
            if (programmHistory != null)
            {
                // Non-ProgrammHistory parameters are ignored; the message is sent without a token,
                // so recipients registered for NotificationMessage<ProgrammHistory> without a
                // token receive it.
                _messenger.Send(new NotificationMessage<ProgrammHistory>(this, programmHistory, "Load"));
            }
        }

        private void UpdateCurrentMonthDates()
        {
            _currentMonthDates.Clear();

            DateTime startDate = GetStartDate();
            DateTime endDate = GetEndDate(startDate);

            DateTime currentDate = startDate;

            // One query for the month feeds every visible day, including the padding days of
            // neighbouring months.
            IEnumerable<ProgrammHistory> historyItems = _service.LoadHistory(CurrentMonth.Month, CurrentMonth.Year);

            IEnumerable<ProgrammHistory> historyItemsToday;
            while (currentDate < endDate)
            {
                // The day is advanced before use, so the first entry is the day after startDate
                // and the last is endDate itself.
                currentDate = currentDate.AddDays(1);
                int dayToday = currentDate.Day;
                int monthToday = currentDate.Month;
                // Only day and month are compared here; the year is not.
                historyItemsToday = historyItems.Where(historyItem => historyItem.Date.Day == dayToday && historyItem.Date.Month == monthToday);
                CalendarEntry calendarEntry = new CalendarEntry { Date = currentDate, IsInCurrentMonth = currentDate.Month == CurrentMonth.Month };
                foreach (ProgrammHistory historyItemToday in historyItemsToday)
                {
                    calendarEntry.HistoryItems.Add(historyItemToday);
                }
                _currentMonthDates.Add(calendarEntry);
            }

            // The span from startDate to endDate is 28 days plus whole weeks, so this division is
            // exact.
            NumberOfWeeks = _currentMonthDates.Count / _daysInWeek;
        }

        /// <summary>
        /// Starts four weeks after startDate and adds whole weeks while the following day is still
        /// in the month, so the last row reaches the month's last day. E.g. a 28-day month starting
        /// on a Sunday: start is the Saturday before, start plus 28 is the 28th, the next day is in
        /// the next month, giving 4 weeks.
        /// </summary>
        private DateTime GetEndDate(DateTime startDate)
        {
            DateTime endDate = startDate.AddDays(_daysInWeek * 4);

            while (endDate.AddDays(1).Month == CurrentMonth.Month)
            {
                endDate = endDate.AddDays(_daysInWeek);
            }

            return endDate;
        }

        /// <summary>
        /// Goes back DayOfWeek days from the first (Sunday is 0) to the Sunday on or before it,
        /// then one more day because the filling loop advances before adding. E.g. a first on a
        /// Wednesday (3) gives the Saturday four days earlier, so the first entry is the Sunday
        /// three days before the first.
        /// </summary>
        private DateTime GetStartDate()
        {
            DateTime firstDayOfMonth = new DateTime(_currentMonth.Year, _currentMonth.Month, 1);
            DateTime startDate = firstDayOfMonth.AddDays((int)firstDayOfMonth.DayOfWeek * -1);
            startDate = startDate.AddDays(-1);

            return startDate;
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
