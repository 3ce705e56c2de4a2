/*
 * Contract for the trainer engine. It holds the start configuration and the ordered hold and
 * breathe steps built from it, and tracks the current session and the elapsed and total seconds.
 * Start, pause, resume and stop drive a run. Events cover a new version, the start, each timer
 * tick, the end, changes to the current session, and MP3 export progress and completion.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace ApneaStaticTrainer.Model
{
  public interface IApneaTrainerService
  {
    // Informationen
    Version CurrentVersion { get; }

    // Einfache Einstellungen für das Tauchprogramm
    StartConfiguration StartingConfiguration { get; }

    ObservableCollection<Session> BreathHoldSequence { get; }
    Session CurrentSession { get; }
    int TotalSecondsPassedInProgramm { get; set; }
    int TotalSecondsInProgramm { get; set; }

    bool BackGroundMusicEnabled { get; set; }
    double VolumeLevel { get; set; }

    void StartProgramm();
    void StopProgramm();
    void PauseProgramm();
    void UnpauseProgramm();
    
    // Nur ein einfaches Test-Programm wird erstellt. Anzahl Wiederholungen
    // sowie Inkrementierung/Dekrementierung der Haltezeiten werden dem StartingParameter-Objekt entnommen
    bool CreateProgramm();
    /// <summary>
    /// Loading reads from a file path or from a history entry, and a bool reports the outcome;
    /// saving writes to a plain file or an MP3 file.
    /// </summary>
    bool LoadSession(string fileName);
    bool LoadSession(ProgrammHistory historyItem);
    void SaveSession(string fileName);
    void SaveSessionInMp3File(string fileName);
    void PrintSession();

    event EventHandler<NewVersionAvaliableEventArgs> OnNewVersionAvaliable;
    event EventHandler<EventArgs> OnProgrammStarted;
    event EventHandler<EventArgs> OnProgrammTimerTick;
    event EventHandler<ProgrammEndedEventArgs> OnProgrammEnded;
    event EventHandler<PropertyChangedEventArgs> OnCurrentSessionUpdated;
    event EventHandler<Mp3FileSavingProgressEventArgs> OnMp3FileSavingProgress;
    event EventHandler<Mp3FileSavingFinishedEventArgs> OnMp3FileSavingFinished;
  }
}
