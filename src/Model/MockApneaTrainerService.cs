/*
 * Builds a breath-hold training sequence in memory, with no timers, sound or files. The
 * constructor sets a start configuration and at once calls CreateProgramm, which validates the
 * parameters and rebuilds BreathHoldSequence as an intro followed by alternating holds and rests.
 * Only the configuration and the sequence carry real data. The other members return fixed values,
 * do nothing, or throw NotSupportedException. Event subscriptions are only stored in private
 * delegate fields.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace ApneaStaticTrainer.Model
{
  public class MockApneaTrainerService : IApneaTrainerService
  {
    /// <summary>
    /// Created once and never replaced; CreateProgramm reads it both through the property and
    /// through this field, so both paths see the same values.
    /// </summary>
    private StartConfiguration _startingConfiguration;
    /// <summary>
    /// CreateProgramm clears and refills this same instance, so anyone watching its change
    /// notifications sees Clear and Add events rather than a new collection.
    /// </summary>
    private ObservableCollection<Session> _breathHoldSequence;
        
    /// <summary>
    /// Each event's add and remove accessors combine handlers into the matching field below.
    /// </summary>
    private EventHandler<NewVersionAvaliableEventArgs> _onNewVersionAvaliable;
    private EventHandler<EventArgs> _onProgrammStarted;
    private EventHandler<EventArgs> _onProgrammTimerTick;
    private EventHandler<ProgrammEndedEventArgs> _onProgrammEnded;
    private EventHandler<PropertyChangedEventArgs> _onCurrentSessionUpdated;
    private EventHandler<Mp3FileSavingProgressEventArgs> _onMp3SavingProgress;
    private EventHandler<Mp3FileSavingFinishedEventArgs> _onMp3SavingFinished;
    
    public MockApneaTrainerService()
    {
      _startingConfiguration = new StartConfiguration
                                 {
                                   Intro = 120,
                                   InitialBreathHold = 120,
                                   IncreaseHoldStep = 15,
                                   InitialRestTime = 120,
                                   DecreaseRestStep = 0,
                                   Loops = 5
                                 };
      // The collection must exist before CreateProgramm runs, because that method calls Clear and
      // Add on it; without it a NullReferenceException would follow.
      _breathHoldSequence = new ObservableCollection<Session>();
      // The result is ignored; with these values validation passes and the sequence gets ten
      // entries.
      CreateProgramm();
    }

    public Version CurrentVersion
    {
      get
      {
        throw new NotSupportedException();
      }
    }
    
    public Version AvaliableVersion
    {
      get
      {
        throw new NotSupportedException();
      }
    }

    public StartConfiguration StartingConfiguration
    {
      get
      {
        return _startingConfiguration;
      }
    }

    public ObservableCollection<Session> BreathHoldSequence
    {
      get
      {
        return _breathHoldSequence;
      }
    }

    public Session CurrentSession
    {
      get
      {
        // No session is ever current here, so callers must cope with null.
        return null;
      }
    }

    public int TotalSecondsPassedInProgramm
    {
      get
      {
        // Both totals always report 1, and their setters throw.
        return 1;
      }
      set
      {
        throw new NotSupportedException();
      }
    }
    
    public int TotalSecondsInProgramm
    {
      get
      {
        return 1;
      }
      set
      {
        throw new NotSupportedException();
      }
    }

    public bool BackGroundMusicEnabled
    {
      get
      {
        throw new NotSupportedException();
      }
      set
      {
        throw new NotSupportedException();
      }
    }
    
    public double VolumeLevel
    {
      get
      {
        throw new NotSupportedException();
      }
      set
      {
        throw new NotSupportedException();
      }
    }

    /// <summary>
    /// Does nothing, while the other run controls throw.
    /// </summary>
    public void StartProgramm()
    {
    }

    public void StopProgramm()
    {
      throw new NotSupportedException();
    }

    public void PauseProgramm()
    {
      throw new NotSupportedException();
    }

    public void UnpauseProgramm()
    {
      throw new NotSupportedException();
    }

    public bool CreateProgramm()
    {
      // When validation fails, the method returns false and leaves the earlier sequence untouched,
      // because Clear only runs inside the valid branch.
      bool valid = ValidateStartingParameters();
      if (valid)
      {
        // The intro is a breathing step lasting Intro seconds; every entry keeps Number 0.
        Session introSession = new Session()
                                 {
                                   BreathState = BreathHoldState.Breathing,
                                   Duration = StartingConfiguration.Intro,
                                   Number = 0
                                 };
        BreathHoldSequence.Clear();
        BreathHoldSequence.Add(introSession);

        // The first hold starts Loops - 1 steps below InitialBreathHold, so the last hold equals
        // it: 120 - 15 * 4 = 60, then 75, 90, 105 and 120.
        int currentHold = StartingConfiguration.InitialBreathHold - StartingConfiguration.IncreaseHoldStep * (StartingConfiguration.Loops - 1);
        // Rests start at InitialRestTime and shrink by DecreaseRestStep on each loop; with a step
        // of 0, every rest is 120.
        int currentRest = StartingConfiguration.InitialRestTime;

        // With Loops at 0 or below, the body never runs and only the intro remains; validation
        // then only needs InitialBreathHold + IncreaseHoldStep > 0.
        for (int i = 0; i < StartingConfiguration.Loops; i++)
        {
          Session hold = new Session() { BreathState = BreathHoldState.Holding, Duration = currentHold, Number = 0 };
          Session rest = new Session() { BreathState = BreathHoldState.Breathing, Duration = currentRest, Number = 0 };

          // Both sessions already hold their durations, so these updates only affect the next
          // pass.
          currentRest -= _startingConfiguration.DecreaseRestStep;
          currentHold += _startingConfiguration.IncreaseHoldStep;

          BreathHoldSequence.Add(hold);
          // No rest follows the final hold, so a run has Loops holds and Loops - 1 rests: 1 + 5 +
          // 4 = 10 entries with the defaults.
          if (i < StartingConfiguration.Loops - 1)
            BreathHoldSequence.Add(rest);
        }
      }
      return valid;
    }

    public bool LoadSession(string fileName)
    {
      throw new NotSupportedException();
    }

    public bool LoadSession(ProgrammHistory historyItem)
    {
      throw new NotSupportedException();
    }

    public void SaveSession(string fileName)
    {
      throw new NotSupportedException();
    }

    public void SaveSessionInMp3File(string fileName)
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// This parameterless overload is outside the interface and does nothing.
    /// </summary>
    public void SaveSessionInMp3File()
    {
    }

    public void PrintSession()
    {
      
    }

    public event EventHandler<NewVersionAvaliableEventArgs> OnNewVersionAvaliable
    {
      add { _onNewVersionAvaliable += value; }
      remove { _onNewVersionAvaliable -= value; }
    }
    
    public event EventHandler<EventArgs> OnProgrammStarted
    {
      add { _onProgrammStarted += value; }
      remove { _onProgrammStarted -= value; }
    }
    
    public event EventHandler<EventArgs> OnProgrammTimerTick
    {
      add { _onProgrammTimerTick += value; }
      remove { _onProgrammTimerTick -= value; }
    }
    
    public event EventHandler<ProgrammEndedEventArgs> OnProgrammEnded
    {
      add { _onProgrammEnded += value; }
      remove { _onProgrammEnded -= value; }
    }
    
    public event EventHandler<PropertyChangedEventArgs> OnCurrentSessionUpdated
    {
      add { _onCurrentSessionUpdated += value; }
      remove { _onCurrentSessionUpdated -= value; }
    }

    public event EventHandler<Mp3FileSavingProgressEventArgs> OnMp3FileSavingProgress
    {
      add { _onMp3SavingProgress += value; }
      remove { _onMp3SavingProgress -= value; }
    }

    public event EventHandler<Mp3FileSavingFinishedEventArgs> OnMp3FileSavingFinished
    {
      add { _onMp3SavingFinished += value; }
      remove { _onMp3SavingFinished -= value; }
    }

    /// <summary>
    /// WaitForSound and SetBackgroundMusic are public members outside the interface; the first
    /// throws, the second ignores its argument.
    /// </summary>
    public void WaitForSound()
    {
      throw new NotSupportedException();
    }

    public void SetBackgroundMusic(bool isEnabled)
    {
    }

    /// <summary>
    /// Holds must stay positive and rests non-negative. The hold check subtracts Loops - 1 steps,
    /// as CreateProgramm does for the first hold. With the defaults, 120 - 4 * 15 = 60 &gt; 0.
    /// </summary>
    private bool ValidateStartingParameters()
    {
      bool hold = StartingConfiguration.InitialBreathHold - (StartingConfiguration.Loops - 1) * StartingConfiguration.IncreaseHoldStep > 0;
      bool rest = StartingConfiguration.InitialRestTime - (StartingConfiguration.Loops - 1) * StartingConfiguration.DecreaseRestStep >= 0;

      // Both checks must pass; a failed rest check returns false whatever the hold check gave.
      if(rest)
        return hold;

      return false;
    }
  }
}
