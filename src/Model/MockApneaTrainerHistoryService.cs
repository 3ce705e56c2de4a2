/*
 * Implements IApneaTrainerHistoryService without any storage. LoadHistory returns null rather than
 * an empty sequence, and every method that would change history throws NotImplementedException.
 * SaveSession does nothing, and OnHistoryItemAdded is declared but never raised.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ApneaStaticTrainer.Model
{
    public class MockApneaTrainerHistoryService : IApneaTrainerHistoryService
    {
        public IEnumerable<ProgrammHistory> LoadHistory(int month, int year)
        {
            // Callers must check for null here, because enumerating the result throws.
            return null;
        }

        public void AddToHistory(StartConfiguration startConfiguration, ObservableCollection<Session> programm, bool completedSuccessfully)
        {
            throw new System.NotImplementedException();
        }

        public void EditHistoryItem(ProgrammHistory programmHistory)
        {
            throw new System.NotImplementedException();
        }

        public void DeleteProgramm(ProgrammHistory programmHistory)
        {
            throw new System.NotImplementedException();
        }

        public void ClearHistory()
        {
            throw new System.NotImplementedException();
        }

        public event System.EventHandler<HistoryItemAddedEventArgs> OnHistoryItemAdded;

        public void SaveSession(ObservableCollection<Session> programm)
        {
        }
    }
}
