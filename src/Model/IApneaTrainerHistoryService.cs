/*
 * Contract for a store of past programmes: it reads the entries of one month, adds a run with its
 * start settings and success flag, edits, deletes or clears entries, and announces each addition.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ApneaStaticTrainer.Model
{
  public interface IApneaTrainerHistoryService
  {
    IEnumerable<ProgrammHistory> LoadHistory(int month, int year);
    
    void AddToHistory(StartConfiguration startConfiguration, ObservableCollection<Session> programm, bool completedSuccessfully);
    void EditHistoryItem(ProgrammHistory programmHistory);
    void DeleteProgramm(ProgrammHistory programmHistory);
    void ClearHistory();

    event EventHandler<HistoryItemAddedEventArgs> OnHistoryItemAdded;
  }
}
