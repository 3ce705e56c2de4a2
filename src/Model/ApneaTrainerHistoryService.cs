/*
 * Keeps every training run in one XML file that holds a serialized List<ProgrammHistory>. Each
 * public operation reads the whole file through LoadAllHistory, changes the list in memory and
 * writes all of it back through SaveAllHistory, so no state is kept between calls. AddToHistory
 * stamps the new entry with the current time and the next free Id, saves it, and only then raises
 * OnHistoryItemAdded. Editing and deleting find entries by Id alone.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using System.Collections.ObjectModel;

namespace ApneaStaticTrainer.Model
{
    public class ApneaTrainerHistoryService : IApneaTrainerHistoryService
    {
        /// <summary>
        /// The whole file is read at this call, but the month and year filter runs lazily over that
        /// snapshot when the caller enumerates the result.
        /// </summary>
        public IEnumerable<ProgrammHistory> LoadHistory(int month, int year)
        {
            List<ProgrammHistory> allEntries = LoadAllHistory();

            return from hi in allEntries
                   where hi.Date.Month == month &&
                      hi.Date.Year == year
                   select hi;

        }

        public void AddToHistory(StartConfiguration startConfiguration, ObservableCollection<Session> programm, bool completedSuccessfully)
        {
            // Sessions gets a new list copied from the collection, and assigning it rebuilds
            // ProgrammSummary in SerializableData.
            ProgrammHistory newHistoryEntry = new ProgrammHistory
            {
                StartConfiguration = startConfiguration,
                Sessions = new List<Session>(programm),
                CompletedSuccessfully = completedSuccessfully,
                Date = DateTime.Now
            };
            var existingEntries = LoadAllHistory();
            // For example, stored Ids 1, 4 and 2 give 5, and an empty history gives 1.
            newHistoryEntry.Id = CreateNewId(existingEntries);
            existingEntries.Add(newHistoryEntry);
            SaveAllHistory(existingEntries);

            // The event is raised after the write, so a handler that reloads the history already
            // sees the new entry.
            HistoryItemAdded(newHistoryEntry);
        }

        public void EditHistoryItem(ProgrammHistory programmHistory)
        {
            var existingEntries = LoadAllHistory();

            // Only the first entry with a matching Id is replaced, and the edited entry ends up
            // last in the list. If nothing matches, Find returns null, nothing is removed and the
            // item is still appended.
            var editedEntry = existingEntries.Find(ph =>
                {
                    if (ph.Id == programmHistory.Id)
                        return true;
                    return false;
                });
            existingEntries.Remove(editedEntry);
            existingEntries.Add(programmHistory);

            SaveAllHistory(existingEntries);
        }

        public void DeleteProgramm(ProgrammHistory programmHistory)
        {
            var existingEntries = LoadAllHistory();

            var existingEntry = existingEntries.Find(ph =>
            {
                if (ph.Id == programmHistory.Id)
                    return true;
                return false;
            });

            // With no matching Id nothing is removed, and the file is rewritten unchanged.
            existingEntries.Remove(existingEntry);
            SaveAllHistory(existingEntries);
        }

        #region Private Methods


        private int CreateNewId(List<ProgrammHistory> existingEntries)
        {
            // Starting from 0 keeps new Ids at 1 or above. Removing the entry with the highest Id
            // lets that Id be issued again.
            int maxId = 0;
            foreach (var historyEntry in existingEntries)
            {
                if (historyEntry.Id > maxId)
                    maxId = historyEntry.Id;
            }
            return maxId + 1;
        }

        private void HistoryItemAdded(ProgrammHistory historyEntry)
        {
            // With no subscribers the event field is null, so the call is skipped.
            if (OnHistoryItemAdded != null)
                OnHistoryItemAdded(this, new HistoryItemAddedEventArgs{HistoryItem = historyEntry});
        }
        
        private List<ProgrammHistory> LoadAllHistory()
        {
            string historyFileName = Path.Combine(GeneralParameters.InitialFilesPath, GeneralParameters.SaveHistoryFileName);
            List<ProgrammHistory> allEntries;
            if (!File.Exists(historyFileName))
            {
                allEntries = new List<ProgrammHistory>();
            }
            else
            {
                XmlSerializer deserializer = new XmlSerializer(typeof(List<ProgrammHistory>));
                using (TextReader tr = new StreamReader(historyFileName))
                {
                    allEntries = (List<ProgrammHistory>)deserializer.Deserialize(tr);
                    tr.Close();
                }
            }
            // Only the first entry is checked. If it has no StartConfiguration, the file is
            // deleted and the whole history comes back empty.
            if (allEntries.Count > 0 && allEntries[0].StartConfiguration == null)
            {
                File.Delete(historyFileName);
                allEntries.Clear();
            }
            return allEntries;
        }

        private void SaveAllHistory(List<ProgrammHistory> existingEntries)
        {
            string historyFileName = Path.Combine(GeneralParameters.InitialFilesPath, GeneralParameters.SaveHistoryFileName);
            XmlSerializer serializer = new XmlSerializer(typeof(List<ProgrammHistory>));
            // The file is removed first and then written from scratch with the full list.
            if (File.Exists(historyFileName))
            {
                File.Delete(historyFileName);
            }
            using (TextWriter tw = new StreamWriter(historyFileName))
            {
                serializer.Serialize(tw, existingEntries);
                tw.Close();
            }
        }
        #endregion

        public event EventHandler<HistoryItemAddedEventArgs> OnHistoryItemAdded;

        public void ClearHistory()
        {
            // This writes an empty list instead of deleting the file, so later loads read zero
            // entries from it.
            SaveAllHistory(new List<ProgrammHistory>());
        }
    }
}
