/*
 * Exercises ApneaTrainerHistoryService against the program's real Save folder, which the
 * constructor empties before each test so that Ids and monthly lists start fresh. One test stores
 * a training and checks the added event, the date, the start values, the sessions and the summary
 * text. The other test shows that edit, delete and clear find entries by Id, and how the next Id
 * is chosen. StartValues and Table are shared with HistoryViewModelTests.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using ApneaStaticTrainer.Model;
using Xunit;

namespace ApneaStaticTrainer.Tests
{
    public class HistoryServiceTests
    {
        private readonly ApneaTrainerHistoryService _service = new ApneaTrainerHistoryService();

        public HistoryServiceTests()
        {
            TestFolder.Reset();
        }

        internal static StartConfiguration StartValues()
        {
            // Six distinct values, so the array comparison later catches any two fields stored in
            // each other's place.
            return new StartConfiguration { Intro = 30, InitialBreathHold = 60, IncreaseHoldStep = 10, InitialRestTime = 90, DecreaseRestStep = 15, Loops = 2 };
        }

        internal static ObservableCollection<Session> Table()
        {
            // A 30 s breathing intro and a 75 s hold; the expected summary renders them as 30''
            // RESTING and 1' 15'' APNEA, with 75 s written as minutes and seconds.
            return new ObservableCollection<Session>
            {
                new Session { BreathState = BreathHoldState.Breathing, Duration = 30, Description = "Intro" },
                new Session { BreathState = BreathHoldState.Holding, Duration = 75, Description = "Loop 1" }
            };
        }

        [Fact]
        public void AddToHistoryStoresTheTrainingForItsMonth()
        {
            DateTime now = DateTime.Now;
            ProgrammHistory raised = null;
            bool storedWhenRaised = false;
            _service.OnHistoryItemAdded += (sender, e) =>
            {
                raised = e.HistoryItem;
                // Looking the entry up inside the handler proves it is already saved when
                // OnHistoryItemAdded fires, not only after AddToHistory returns.
                storedWhenRaised = _service.LoadHistory(now.Month, now.Year).Any(item => item.Id == e.HistoryItem.Id);
            };

            _service.AddToHistory(StartValues(), Table(), true);

            ProgrammHistory stored = Assert.Single(_service.LoadHistory(now.Month, now.Year));
            Assert.True(storedWhenRaised);
            Assert.Equal(raised.Id, stored.Id);
            Assert.Equal(now.Date, stored.Date.Date);
            Assert.True(stored.CompletedSuccessfully);
            StartConfiguration start = stored.StartConfiguration;
            Assert.Equal(new[] { 30, 60, 10, 90, 15, 2 },
                new[] { start.Intro, start.InitialBreathHold, start.IncreaseHoldStep, start.InitialRestTime, start.DecreaseRestStep, start.Loops });
            Assert.Equal(new[] { "Intro", "Loop 1" }, stored.Sessions.Select(session => session.Description));
            Assert.Equal(new[] { 30, 75 }, stored.Sessions.Select(session => session.Duration));
            Assert.Equal(new[] { BreathHoldState.Breathing, BreathHoldState.Holding }, stored.Sessions.Select(session => session.BreathState).ToArray());
            Assert.Equal(new[] { "30'' RESTING, 1' 15'' APNEA " }, stored.ProgrammSummary);
            // Setting Sessions again must not change or duplicate the summary.
            stored.Sessions = stored.Sessions;
            Assert.Equal(new[] { "30'' RESTING, 1' 15'' APNEA " }, stored.ProgrammSummary);

            DateTime nextMonth = now.AddMonths(1);
            // The next month and the same month a year earlier both come back empty, so
            // LoadHistory matches month and year together.
            Assert.Empty(_service.LoadHistory(nextMonth.Month, nextMonth.Year));
            Assert.Empty(_service.LoadHistory(now.Month, now.Year - 1));
        }

        [Fact]
        public void EditDeleteAndClearActOnTheEntryWithTheSameId()
        {
            DateTime now = DateTime.Now;
            for (int i = 0; i < 3; i++)
            {
                _service.AddToHistory(StartValues(), Table(), false);
            }
            // An empty history numbers its first entry 1, and each add raises the Id by one.
            Assert.Equal(new[] { 1, 2, 3 }, _service.LoadHistory(now.Month, now.Year).Select(item => item.Id).OrderBy(id => id));

            ProgrammHistory second = _service.LoadHistory(now.Month, now.Year).Single(item => item.Id == 2);
            second.CompletedSuccessfully = true;
            // EditHistoryItem replaces the stored entry that has the same Id rather than adding
            // one: the count stays 3 and only Id 2 is completed.
            _service.EditHistoryItem(second);
            var entries = _service.LoadHistory(now.Month, now.Year).ToList();
            Assert.Equal(3, entries.Count);
            Assert.Equal(new[] { 2 }, entries.Where(item => item.CompletedSuccessfully).Select(item => item.Id));

            // Ids 2 and 3 remain; count plus one would give 3 again, while highest plus one gives
            // 4.
            _service.DeleteProgramm(entries.Single(item => item.Id == 1));
            Assert.Equal(new[] { 2, 3 }, _service.LoadHistory(now.Month, now.Year).Select(item => item.Id).OrderBy(id => id));

            // The next Id is the highest plus one, not the count plus one.
            _service.AddToHistory(StartValues(), Table(), true);
            Assert.Contains(4, _service.LoadHistory(now.Month, now.Year).Select(item => item.Id));

            // After ClearHistory the current month has no entries.
            _service.ClearHistory();
            Assert.Empty(_service.LoadHistory(now.Month, now.Year));
        }
    }
}
