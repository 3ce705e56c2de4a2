/*
 * One step of a training sequence, with change notification. It stores a number, breath state,
 * duration, progress, description and a per-minute beep flag, and derives the seconds remaining
 * from duration and progress. Each setter raises PropertyChanged for its own property.
 */
using System.ComponentModel;

namespace ApneaStaticTrainer.Model
{
  public class Session : INotifyPropertyChanged
  {
    private int _number;
    private BreathHoldState _breathState;
    private int _duration;
    private int _progressState;
    private string _description;
    private bool _beepOnEveryMinute;
    
    public event PropertyChangedEventHandler PropertyChanged;
    
    public int Number
    {
      get{ return _number; }
      set
      {
        _number = value;
        RaisePropertyChanged("Number");
      }
    }

    public BreathHoldState BreathState
    {
      get { return _breathState; }
      set
      {
        _breathState = value;
        RaisePropertyChanged("BreathState");
      }
    }
    
    public int Duration
    {
      get { return _duration; }
      set
      {
        _duration = value;
        RaisePropertyChanged("Duration");
        // SecondsLeftInSession has no setter of its own, so both of its inputs announce it
        // whenever they change.
        RaisePropertyChanged("SecondsLeftInSession");
      }
    }

    public int ProgressState
    {
      get { return _progressState; }
      set
      {
        _progressState = value;
        RaisePropertyChanged("ProgressState");
        RaisePropertyChanged("SecondsLeftInSession");
      }
    }

    /// <summary>
    /// Clamped at zero: a Duration of 90 with a ProgressState of 100 gives -10, which is returned
    /// as 0.
    /// </summary>
    public int SecondsLeftInSession
    {
      get
      {
        int left = (this.Duration - ProgressState);
        return left >= 0 ? left : 0;
      }
    }
    public string Description
    {
      get { return _description; }
      set
      {
        _description = value; 
        RaisePropertyChanged("Description");
      }
    }

    public bool BeepOnEveryMinute
    {
      get { return _beepOnEveryMinute; }
      set
      {
        _beepOnEveryMinute = value; 
        RaisePropertyChanged("BeepOnEveryMinute");
      }
    }

    public Session Clone()
    {
      // Assigning the fields directly raises no PropertyChanged, and the copy starts with no
      // subscribers.
      return new Session
               {
                 _number = this._number,
                 _breathState = this._breathState,
                 _duration = this._duration,
                 _description = this._description,
                 _progressState = this._progressState,
                 _beepOnEveryMinute = this._beepOnEveryMinute
                 
               };
    }

    private void RaisePropertyChanged(string propertyName)
    {
      // Setters raise the event even when the value has not changed; with no subscribers, nothing
      // happens.
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }
  }
}
