/*
 * Checks HistoryViewModel's calendar grid, its month navigation and the hand-off of a stored
 * training to the trainer. The tests expect the grid to start on a Sunday and end on a Saturday,
 * padded with days of the neighbouring months, with each day carrying the trainings stored on it.
 * The history service is real, so entries pass through the emptied Save folder. The last test
 * swaps the default messenger for a RecordingMessenger to catch what is sent.
 */
using System;
using System.Linq;
using ApneaStaticTrainer.Model;
using ApneaStaticTrainer.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using Xunit;

namespace ApneaStaticTrainer.Tests
{
    public class HistoryViewModelTests
    {
        private readonly ApneaTrainerHistoryService _service = new ApneaTrainerHistoryService();

        public HistoryViewModelTests()
        {
            TestFolder.Reset();
        }

        private ProgrammHistory AddTraining()
        {
            _service.AddToHistory(HistoryServiceTests.StartValues(), HistoryServiceTests.Table(), true);
            // With the folder emptied for each test, the single training added is the one
            // returned.
            return _service.LoadHistory(DateTime.Now.Month, DateTime.Now.Year).Last();
        }

        [Fact]
        public void AMonthShowsInWholeWeeksFromSundayWithItsTrainings()
        {
            ProgrammHistory training = AddTraining();
            training.Date = new DateTime(2026, 8, 12, 7, 30, 0);
            // Moving the training to 12 August 2026 lets the August grid be checked against a
            // known day, whatever the date the test runs on.
            _service.EditHistoryItem(training);
            var viewModel = new HistoryViewModel(_service);

            // February 2026 starts on a Sunday and ends on a Saturday: four weeks.
            viewModel.CurrentMonth = new DateTime(2026, 2, 10);
            // Sunday the 1st to Saturday the 28th is 28 days, exactly four rows with no padding,
            // so every cell is in the month.
            Assert.Equal(4, viewModel.NumberOfWeeks);
            Assert.Equal(new DateTime(2026, 2, 1), viewModel.CurrentMonthDates.First().Date);
            Assert.Equal(new DateTime(2026, 2, 28), viewModel.CurrentMonthDates.Last().Date);
            Assert.All(viewModel.CurrentMonthDates, day => Assert.True(day.IsInCurrentMonth));

            viewModel.SetNextMonthCommand.Execute(null);
            // The navigation commands keep the day of the month: 10 February becomes 10 March, and
            // two steps back give 10 January.
            Assert.Equal(new DateTime(2026, 3, 10), viewModel.CurrentMonth);
            viewModel.SetPreviousMonthCommand.Execute(null);
            viewModel.SetPreviousMonthCommand.Execute(null);
            Assert.Equal(new DateTime(2026, 1, 10), viewModel.CurrentMonth);

            // August 2026 starts on a Saturday and its 31st is a Monday: six weeks.
            viewModel.CurrentMonth = new DateTime(2026, 8, 31);
            Assert.Equal(6, viewModel.NumberOfWeeks);
            // Six rows of seven make 42 cells, from Sunday 26 July to Saturday 5 September.
            Assert.Equal(42, viewModel.CurrentMonthDates.Count);
            Assert.Equal(new DateTime(2026, 7, 26), viewModel.CurrentMonthDates.First().Date);
            Assert.Equal(new DateTime(2026, 9, 5), viewModel.CurrentMonthDates.Last().Date);
            // Six July days, 26 to 31, and five September days, 1 to 5, are the 11 padding cells;
            // 31 + 11 = 42.
            Assert.Equal(11, viewModel.CurrentMonthDates.Count(day => !day.IsInCurrentMonth));
            Assert.All(viewModel.CurrentMonthDates, day => Assert.Equal(day.Date.Month == 8, day.IsInCurrentMonth));
            // Only the 12th holds a training, and the 7:30 time still places it on that day.
            CalendarEntry trainingDay = Assert.Single(viewModel.CurrentMonthDates, day => day.HistoryItems.Any());
            Assert.Equal(new DateTime(2026, 8, 12), trainingDay.Date);
            Assert.Equal(training.Id, trainingDay.HistoryItems.Single().Id);
        }

        [Fact]
        public void ATrainingAddedWhileItsMonthShowsAppearsOnItsDay()
        {
            // The view model is built before the training exists and is never reloaded, so it must
            // pick up the add on its own.
            var viewModel = new HistoryViewModel(_service);

            ProgrammHistory training = AddTraining();

            CalendarEntry today = Assert.Single(viewModel.CurrentMonthDates, day => day.HistoryItems.Any());
            Assert.Equal(DateTime.Today, today.Date);
            Assert.Equal(training.Id, today.HistoryItems.Single().Id);
        }

        [Fact]
        public void LoadSendsTheTrainingThatTheTrainerLoads()
        {
            var messenger = new RecordingMessenger();
            // The recording messenger replaces the default one for this test only; the finally
            // block restores the default so later tests get a normal messenger.
            Messenger.OverrideDefault(messenger);
            try
            {
                ProgrammHistory training = AddTraining();
                var viewModel = new HistoryViewModel(_service);

                viewModel.LoadItemFromHistoryCommand.Execute(training);

                // One NotificationMessage is sent, and it carries the very same object.
                var message = Assert.IsType<NotificationMessage<ProgrammHistory>>(Assert.Single(messenger.Sent));
                Assert.Same(training, message.Content);
                var trainer = new ApneaTrainerService();
                // Feeding the sent training to a fresh ApneaTrainerService shows that it restores
                // the saved table and start values.
                Assert.True(trainer.LoadSession(message.Content));
                Assert.Equal(new[] { 30, 75 }, trainer.BreathHoldSequence.Select(session => session.Duration));
                Assert.Equal(2, trainer.StartingConfiguration.Loops);
            }
            finally
            {
                Messenger.Reset();
            }
        }
    }
}
