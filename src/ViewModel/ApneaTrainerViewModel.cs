/*
 * Connects the trainer window to an IApneaTrainerService. Commands start, pause, stop, generate,
 * save and load programmes, and service events send the timing values and the current session back
 * as change-notified properties. The view model keeps CurrentState itself, and that state decides
 * which commands are enabled. When a programme ends, the handler resets the state and sends a
 * question through the default MVVM Light messenger about whether to record the run in the history
 * service. Dialogs go out as DialogMessage objects addressed by the tokens from GeneralParameters,
 * and an incoming ProgrammHistory message loads that programme back.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using ApneaStaticTrainer.Model;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Win32;
using ApneaStaticTrainer.Properties;
using System.ComponentModel;
using System.IO;

namespace ApneaStaticTrainer.ViewModel
{
    public class ApneaTrainerViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Messenger.Default is the shared instance, so a message sent here reaches every recipient
        /// registered on it with a matching type and token.
        /// </summary>
        private readonly IMessenger _messenger = Messenger.Default;
        private IApneaTrainerService _service;
        private IApneaTrainerHistoryService _historyService;
        private RelayCommand _generateSessionCommand;
        private RelayCommand _startSessionCommand;
        private RelayCommand _stopSessionCommand;
        private RelayCommand _pauseSessionCommand;
        private RelayCommand _saveSessionCommand;
        private RelayCommand _saveSessionAsDefaultCommand;
        private RelayCommand _loadSessionCommand;
        private RelayCommand _saveMp3SessionCommand;
        private RelayCommand _showHistoryCommand;
        private RelayCommand _showWorkoutCommand;

        private Session _currentSession;
        private int _totalSecondsInProgramm;
        private int _totalSecondsPassedInProgramm;
        private int _totalSecondsLeftInProgramm;
        private int _longestSessionDuration;
        private bool _backGroundSoundEnable;
        private double _volumeLevel;
        private bool _newVersionAvaliable;
        private String _newVersionDownloadLink;
        private ProgrammState _currentState;
        private bool _savingInProgress;
        private int _savingProgress;
        private bool _calendarVisible;

        /// <summary>
        /// Handlers are attached before the default file is loaded, so any event the service raises
        /// during that load already reaches this view model.
        /// </summary>
        public ApneaTrainerViewModel(IApneaTrainerService service, IApneaTrainerHistoryService historyService)
        {
            _service = service;
            _service.OnProgrammStarted += _service_OnProgrammStarted;
            _service.OnProgrammTimerTick += _service_OnProgrammTimerTick;
            _service.OnProgrammEnded += _service_OnProgrammEnded;
            _service.OnCurrentSessionUpdated += _service_OnCurrentSessionUpdated;
            _service.OnMp3FileSavingFinished += _service_OnMp3FileSavingFinished;
            _service.OnMp3FileSavingProgress += _service_OnMp3FileSavingProgress;
            _service.OnNewVersionAvaliable += _service_OnNewVersionAvaliable;

            _historyService = historyService;

            LoadDefaultsessionFile();

            // Registers this instance for every NotificationMessage<ProgrammHistory>, whoever
            // sends it.
            _messenger.Register<NotificationMessage<ProgrammHistory>>(this, LoadProgrammFromHistory);

        }

        /// <summary>
        /// A message with null content is ignored. Only a successful load hides the calendar; if
        /// the load fails, the history view stays open.
        /// </summary>
        private void LoadProgrammFromHistory(NotificationMessage<ProgrammHistory> message)
        {
            ProgrammHistory hist = message.Content;
            if (hist != null)
            {
                if (Service.LoadSession(hist))
                {
                    ShowWorkout();
                }
            }
        }

        /// <summary>
        /// Runs on the thread that raised the event and does no dispatcher marshalling.
        /// </summary>
        private void _service_OnNewVersionAvaliable(object sender, NewVersionAvaliableEventArgs e)
        {
            NewVersionAvaliable = true;
            NewVersionDownloadLink = e.DownloadUrl;
        }

        private void _service_OnCurrentSessionUpdated(object sender, PropertyChangedEventArgs e)
        {
            // Application.Current is null when there is no WPF application object. In that case
            // the dispatcher of the current thread is used, and Invoke runs the work at once on
            // this thread.
            Dispatcher dispatcher = Application.Current != null && Application.Current.Dispatcher != null
                                        ? Application.Current.Dispatcher : Dispatcher.CurrentDispatcher;
            
            dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    // When the service has moved on to the next session, this follows it first, so
                    // the next session's progress is never copied onto the finished one.
                    CurrentSession = Service.CurrentSession;
                    // The property is found by the name carried in the event, so e.PropertyName
                    // must name a public property of Session.
                    PropertyDescriptor currentSessionPropertyDescriptor = TypeDescriptor.GetProperties(Service.CurrentSession)[e.PropertyName];
                    object currentSessionPropertyData = currentSessionPropertyDescriptor.GetValue(Service.CurrentSession);
                    if (currentSessionPropertyData != null) currentSessionPropertyDescriptor.SetValue(CurrentSession, currentSessionPropertyData); 
                }));
        }

        /// <summary>
        /// CurrentState is set to Stopped only here, so the Generate and Start commands become
        /// available again only after the service reports the end.
        /// </summary>
        private void _service_OnProgrammEnded(object sender, ProgrammEndedEventArgs e)
        {
            CurrentState = ProgrammState.Stopped;
            CurrentSession = null;

            Dispatcher dispatcher = Application.Current != null && Application.Current.Dispatcher != null
                                        ? Application.Current.Dispatcher : Dispatcher.CurrentDispatcher;


            // The question is raised on the dispatcher thread. Only a Yes answer records the start
            // configuration, the sequence and the completion flag given by the event.
            dispatcher.Invoke(new ThreadStart(delegate
                    {
                        _messenger.Send(new DialogMessage("Save to history?", (res) =>
                            {
                                if (res == MessageBoxResult.Yes)
                                {
                                    _historyService.AddToHistory(StartData, SessionsSequence, e.ProgrammCompleted);
                                }
                            }) , YesNoMessageBoxToken);
                    }
            ));

            // InvalidateRequerySuggested raises CommandManager.RequerySuggested. Commands that
            // listen to it check CanExecute again, so buttons show the Stopped state without
            // waiting for user input.
            dispatcher.Invoke(new ThreadStart(delegate
                {
                   CommandManager.InvalidateRequerySuggested();
                }
                ));
        }

        /// <summary>
        /// Each tick refreshes all timing values and the current session on the dispatcher thread.
        /// </summary>
        void _service_OnProgrammTimerTick(object sender, EventArgs e)
        {
            Dispatcher dispatcher = Application.Current != null && Application.Current.Dispatcher != null
                                        ? Application.Current.Dispatcher : Dispatcher.CurrentDispatcher;

            dispatcher.Invoke(new ThreadStart(UpdateValues));
        }

        /// <summary>
        /// Runs the same refresh as a tick, so the values show at start before the first tick
        /// arrives.
        /// </summary>
        void _service_OnProgrammStarted(object sender, EventArgs e)
        {
            Dispatcher dispatcher = Application.Current != null && Application.Current.Dispatcher != null
                                        ? Application.Current.Dispatcher : Dispatcher.CurrentDispatcher;
            
            dispatcher.Invoke(new ThreadStart(UpdateValues));
        }

        private void _service_OnMp3FileSavingProgress(object sender, Mp3FileSavingProgressEventArgs e)
        {
            SavingProgress = e.ProgressPercentage;
        }

        /// <summary>
        /// Clears the busy flag set in SaveMp3Session, then shows either a success message or the
        /// error carried by the event. Both callbacks are empty because the dialogs only inform.
        /// </summary>
        private void _service_OnMp3FileSavingFinished(object sender, Mp3FileSavingFinishedEventArgs e)
        {
            SavingInProgress = false;
		
			if (e.Succesed)
			{
				_messenger.Send(new DialogMessage("Mp3 file save successefully", (res) =>
				{}), InformationMessageBoxToken);
			}
			else
			{
				_messenger.Send(new DialogMessage(string.Format("Save error occured: {0}", e.Error), (res) =>
				{ }), ErrorMessageBoxToken);
			}
        }
   
        /// <summary>
        /// Copies one named property from the service's current session onto CurrentSession. Unlike
        /// the event handler, it also copies null values.
        /// </summary>
        private void UpdateCurrentSession(string propertyName)
        {
            PropertyDescriptor currentSessionPropertyDescriptor = TypeDescriptor.GetProperties(Service.CurrentSession)[propertyName];
            currentSessionPropertyDescriptor.SetValue(CurrentSession, currentSessionPropertyDescriptor.GetValue(Service.CurrentSession));
        }


        #region PrivateMethods
        /// <summary>
        /// The time left is derived rather than read from the service. For example, a total of 600
        /// with 150 passed sets 450. Passed and left raise notifications even when unchanged, while
        /// the total raises one only when it changes.
        /// </summary>
        private void UpdateValues()
        {
            CurrentSession = Service.CurrentSession;
            TotalSecondsPassedInProgramm = Service.TotalSecondsPassedInProgramm;
            TotalSecondsInProgramm = Service.TotalSecondsInProgramm;
            TotalSecondsLeftInProgramm = Service.TotalSecondsInProgramm - Service.TotalSecondsPassedInProgramm;
        }

        #endregion

        private IApneaTrainerService Service
        {
            get { return _service; }
        }

        #region Command
        /// <summary>
        /// Each command is built on first read and cached in its field, so every binding gets the
        /// same instance. The Can* method passed in decides whether it is enabled.
        /// </summary>
        public ICommand StartSessionCommand
        {
            get { return _startSessionCommand ?? (_startSessionCommand = new RelayCommand(param => StartSession(), param=>CanStartSession())); }
        }
       
        public ICommand StopSessionCommand
        {
            get { return _stopSessionCommand ?? (_stopSessionCommand = new RelayCommand(param => StopSession(), param => CanStopSession())); }
        }

        public ICommand PauseSessionCommand
        {
            get { return _pauseSessionCommand ?? (_pauseSessionCommand = new RelayCommand(param => PauseSession(), param => CanPauseSession())); }
        }
        
        public ICommand GenerateSessionCommand
        {
            get { return _generateSessionCommand ?? (_generateSessionCommand = new RelayCommand(param => CreateSession(), param=>CanCreateSession())); }
        }

        public ICommand SaveSessionCommand
        {
            get { return _saveSessionCommand ?? (_saveSessionCommand = new RelayCommand(param => SaveSession(), param => CanSaveSession())); }
        }

        public ICommand SaveSessionAsDefaultCommand
        {
            get { return _saveSessionAsDefaultCommand ?? (_saveSessionAsDefaultCommand = new RelayCommand(param => SaveSessionAsDefault(), param => CanSaveSession())); }
        }

        public ICommand LoadSessionCommand
        {
            get { return _loadSessionCommand ?? (_loadSessionCommand = new RelayCommand(param => LoadSession(), param => CanLoadSession())); }
        }

        public ICommand SaveMp3SessionCommand
        {
            get { return _saveMp3SessionCommand ?? (_saveMp3SessionCommand = new RelayCommand(param => SaveMp3Session(), param => CanSaveMp3Session())); }
        }

        public RelayCommand ShowWorkoutCommand
        {
            get { return _showWorkoutCommand ?? (_showWorkoutCommand = new RelayCommand(param => ShowWorkout())); }
        }

        public RelayCommand ShowHistoryCommand
        {
            get { return _showHistoryCommand ?? (_showHistoryCommand = new RelayCommand(param => ShowHistory())); }
        }

        /// <summary>
        /// ShowHistory and ShowWorkout toggle this flag. The setter raises a notification even when
        /// the value is unchanged.
        /// </summary>
        public bool CalendarVisible
        {
            get { return _calendarVisible; }
            set
            {
                _calendarVisible = value;
                RaisePropertyChanged("CalendarVisible");
            }
        }

        public bool NewVersionAvaliable
        {
            get { return _newVersionAvaliable; }
            set
            {
                _newVersionAvaliable = value;
                RaisePropertyChanged("NewVersionAvaliable");
            }
        }

        public String NewVersionDownloadLink
        {
            get { return _newVersionDownloadLink; }
            set
            {
                _newVersionDownloadLink = value;
                RaisePropertyChanged("NewVersionDownloadLink");
            }
        }
        
        /// <summary>
        /// Read straight from the service each time, with no change notification.
        /// </summary>
        public Version CurrentVersion
        {
            get
            {
                return Service.CurrentVersion;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// StartData and SessionsSequence pass through to the service on every read. Changes inside
        /// them are not announced by this view model.
        /// </summary>
        public StartConfiguration StartData
        {
            get { return Service.StartingConfiguration; }
        }

        public ObservableCollection<Session> SessionsSequence
        {
            get { return Service.BreathHoldSequence; }
        }

        /// <summary>
        /// Every assignment is written to the Trace listeners and raises a notification, even when
        /// the state is unchanged.
        /// </summary>
        public ProgrammState CurrentState
        {
            get {return _currentState;}
            set
            {
                _currentState = value;
                Trace.WriteLine(String.Format("Current State is : {0}", CurrentState));
                RaisePropertyChanged("CurrentState");
            }
        }

        public int TotalSecondsInProgramm
        {
            get
            {
                return _totalSecondsInProgramm;
            }
            set
            {
                if (_totalSecondsInProgramm == value)
                    return;
                _totalSecondsInProgramm = value;
                RaisePropertyChanged("TotalSecondsInProgramm");
            }
        }

        public int TotalSecondsPassedInProgramm
        {
            get
            {
                return _totalSecondsPassedInProgramm;
            }
            set
            {
                _totalSecondsPassedInProgramm = value;
                RaisePropertyChanged("TotalSecondsPassedInProgramm");
            }
        }


        public int TotalSecondsLeftInProgramm
        {
            get
            {
                return _totalSecondsLeftInProgramm;
            }
            set
            {
                _totalSecondsLeftInProgramm = value;
                RaisePropertyChanged("TotalSecondsLeftInProgramm");
            }
        }

        public int LongestSessionDuration
        {
            get
            {
                // Starts at zero, so an empty sequence returns zero.
                // This value never raises a change notification and is only recomputed when
                // something reads it.
                int result = 0;
                // For example, durations 90, 120 and 105 give 120.
                foreach (Session session in SessionsSequence)
                {
                    if (session.Duration > result)
                        result = session.Duration;
                }
                return result;
            }
        }

        public Session CurrentSession
        {
            get { return _currentSession; }
            set
            {
                // Assigning the value already held raises no notification.
                if(_currentSession == value)
                    return;
                _currentSession = value;
                RaisePropertyChanged("CurrentSession");
            }
        }

        /// <summary>
        /// The getter returns the local copy. The new value is passed to the service only after the
        /// notification is raised.
        /// </summary>
        public bool BackGroundSoundEnable
        {
            get { return _backGroundSoundEnable; }
            set
            {
                _backGroundSoundEnable = value;
                RaisePropertyChanged("BackGroundSoundEnable");
                Service.BackGroundMusicEnabled = _backGroundSoundEnable;
            }
        }

        /// <summary>
        /// No value is kept here: reads and writes go straight to the service, and the notification
        /// follows the write.
        /// </summary>
        public double VolumeLevel
        {
            get { return Service.VolumeLevel;}
            set
            {
                Service.VolumeLevel = value;
                RaisePropertyChanged("VolumeLevel");
            }
        }

        public bool SavingInProgress
        {
            get { return _savingInProgress;}
            set
            {
                _savingInProgress = value;
                RaisePropertyChanged("SavingInProgress");
            }
        }

        public int SavingProgress
        {
            get { return _savingProgress;}
            set
            {
                _savingProgress = value;
                RaisePropertyChanged("SavingProgress");
            }
        }

        /// <summary>
        /// Send calls in this class resolve to these properties, so they use the same tokens as
        /// GeneralParameters and expose them to bindings.
        /// </summary>
        public string InformationMessageBoxToken
        {
            get { return GeneralParameters.InformationMessageBoxToken; }
        }

        public string ErrorMessageBoxToken
        {
            get { return GeneralParameters.ErrorMessageBoxToken; }
        }

        public string YesNoMessageBoxToken
        {
            get { return GeneralParameters.YesNoMessageBoxToken; }
        }

        #endregion

        #region Validators
        /// <summary>
        /// Resolves to Default.sav inside the Save folder. Reading it creates that folder if it is
        /// missing.
        /// </summary>
        private string DefaultSaveFileName
        {
            get{ return Path.Combine(GeneralParameters.InitialFilesPath, GeneralParameters.DefaultSessionFileName); }
        }
        #endregion

        private void CreateSession()
        {
            Service.CreateProgramm();
        }

        private bool CanCreateSession()
        {
            return CurrentState == ProgrammState.Stopped;
        }

        /// <summary>
        /// From Stopped it starts a new programme, and from Paused it resumes. CurrentState becomes
        /// Running only after the service call returns; if the call throws, the state is left
        /// unchanged.
        /// </summary>
        private void StartSession()
        {
            if (CurrentState == ProgrammState.Stopped)
            {
                Service.StartProgramm();
            }
            else if (CurrentState == ProgrammState.Paused)
            {
                Service.UnpauseProgramm();
            }

            CurrentState = ProgrammState.Running;
        }

        private bool CanStartSession()
        {
            // A paused programme can always resume, but a stopped one starts only when the start
            // configuration is not marked Invalid.
            return CurrentState == ProgrammState.Paused || (CurrentState == ProgrammState.Stopped && !StartData.Invalid);
        }

        /// <summary>
        /// The state is not changed here; it becomes Stopped in _service_OnProgrammEnded.
        /// </summary>
        private void StopSession()
        {
            Service.StopProgramm();
        }

        private bool CanStopSession()
        {
            return (CurrentState != ProgrammState.Stopped);
        }

        /// <summary>
        /// The service is paused before the state changes, so if PauseProgramm throws, the state
        /// stays Running.
        /// </summary>
        private void PauseSession()
        {
            Service.PauseProgramm();
            CurrentState = ProgrammState.Paused;
        }

        private bool CanPauseSession()
        {
            return CurrentState == ProgrammState.Running;
        }

        /// <summary>
        /// ShowDialog returns true only when the user confirms, so cancelling does nothing. The
        /// busy flag and progress are reset before the service call, so the progress events count
        /// up from 0 and completion arrives through _service_OnMp3FileSavingFinished. Only
        /// exceptions thrown synchronously are caught here.
        /// </summary>
        private void SaveMp3Session()
        {
            try
            {
                var saveFileDialog = new SaveFileDialog
                                    {
                                        InitialDirectory = GeneralParameters.InitialFilesPath,
                                        Filter = GeneralParameters.Mp3FileDialogFilter
                                    };

                if (saveFileDialog.ShowDialog() == true)
                {
                    string path = saveFileDialog.FileName;
                    SavingInProgress = true;
                    SavingProgress = 0;
                    Service.SaveSessionInMp3File(path);
                }
            }
			catch (Exception e)
			{
                _messenger.Send(new DialogMessage("Error occured while generation mp3 file: " + e.Message, (res) =>
                { }), ErrorMessageBoxToken);
            }
        }
        
        private bool CanSaveMp3Session()
        {
            return true;
        }


        /// <summary>
        /// Whether the service throws or returns false, the user sees the same error message with
        /// the exception text.
        /// </summary>
        private void LoadSession()
        {
            var openFileDialog = new OpenFileDialog
            {
                InitialDirectory = GeneralParameters.InitialFilesPath,
                Filter = GeneralParameters.SessionFileDialogFilter
            };

            if (openFileDialog.ShowDialog() == true)
            {
                string path = openFileDialog.FileName;
                try
                {
                    // The service reports a file that holds no session by returning false.
                    if (!Service.LoadSession(path))
                    {
                        throw new InvalidDataException(path + " holds no session.");
                    }
                }
                catch (Exception e)
                {
                    _messenger.Send(new DialogMessage("Error occured while loading file " + e.Message, (res) =>
                    { }), ErrorMessageBoxToken);
                }
            }
        }

        private bool CanLoadSession()
        {
            return true;
        }

        /// <summary>
        /// Writes to Save/Default.sav next to the executable, which is the file that
        /// LoadDefaultsessionFile reads at startup. A failure is shown as an error message.
        /// </summary>
        public void SaveSessionAsDefault()
        {
            try
            {
                // No success message is shown, unlike in SaveSession.
                Service.SaveSession(DefaultSaveFileName);
            }
            catch (Exception e)
            {
                _messenger.Send(new DialogMessage("Error occured while saving default file " + e.Message, (res) =>
                { }), ErrorMessageBoxToken);
            }
        }

        /// <summary>
        /// AddExtension is set, so a name typed without an extension gets .sav from the filter.
        /// </summary>
        private void SaveSession()
        {
            var saveFileDialog = new SaveFileDialog
            {
                InitialDirectory = GeneralParameters.InitialFilesPath,
                AddExtension = true,
                Filter = GeneralParameters.SessionFileDialogFilter
            };

            if (saveFileDialog.ShowDialog() == true)
            {
                string path = saveFileDialog.FileName;
                try
                {
                    Service.SaveSession(path);
                    // The success message is sent only when SaveSession returns without throwing.
                    _messenger.Send(new DialogMessage("Session saved successefully", (res) =>
                    { }), InformationMessageBoxToken);
                }
                catch (Exception e)
                {
                    _messenger.Send(new DialogMessage("Error occured while saving file " + e.Message, (res) =>
                    { }), ErrorMessageBoxToken);
                }
            }
        }

        private bool CanSaveSession()
        {
            return true;
        }

        private void ShowHistory()
        {
            CalendarVisible = true;
        }

        private void ShowWorkout()
        {
            CalendarVisible = false;
        }

        private void PrintSession()
        {
            _service.PrintSession();
        }

        /// <summary>
        /// Runs from the constructor. If the file is missing it is skipped without a message; if
        /// loading throws, the error is reported through the messenger.
        /// </summary>
        private void LoadDefaultsessionFile()
        {
            if (File.Exists(DefaultSaveFileName))
            {
                try
                {
                    this._service.LoadSession(DefaultSaveFileName);
                }
                catch (Exception e)
                {
                    _messenger.Send(new DialogMessage("Error occured while loading default file " + e.Message, (res) =>
                    { }), ErrorMessageBoxToken);
                }
            }
        }

    
     
    
        #region Property Handling
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Does nothing when no handler has subscribed.
        /// </summary>
        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

    }
}
