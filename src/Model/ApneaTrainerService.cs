/*
 * Drives a timed breath-hold training program. It builds a list of alternating breathing and
 * holding sessions from a start configuration, then steps through them once a second while playing
 * spoken countdown cues. It can also render the same cue track into one MP3 file assembled from
 * embedded audio clips. A one-second timer advances CurrentSession and its ProgressState, and a
 * separate three-second timer replays a heartbeat clip when background music is enabled. Three
 * background workers keep slow work off the caller: one plays cues, one writes the MP3 file and
 * reports progress, and one reads a release feed to detect a newer version, with outcomes reported
 * through the events raised at the end.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Serialization;
using NAudio.Wave;
using ApneaStaticTrainer.Model.Meta;
using System.IO;
using System.Timers;
using System.Media;

namespace ApneaStaticTrainer.Model
{
    public class ApneaTrainerService : IApneaTrainerService
    {
        #region constants
        internal const string RSS_LOCATION = "https://sourceforge.net/api/file/index/project-id/533049/mtime/desc/limit/20/rss";
        #endregion

        #region private fields
        /// <summary>
        /// Version of the entry assembly, read in LoadVersions and compared against the newest
        /// release parsed from the feed.
        /// </summary>
        private System.Version _currentVersion;
        private StartConfiguration _startingConfiguration;
        private ObservableCollection<Session> _breathHoldSequence;
        private System.Timers.Timer _timer;
        private System.Timers.Timer _backGroundMusicTimer;
        /// <summary>
        /// Backing store for TotalSecondsInProgramm; CalculateTotalSeconds rewrites it as the sum
        /// of all session durations, so a value assigned through the setter does not survive the
        /// next read.
        /// </summary>
        private int _totalSecondsInProgramm;
        /// <summary>
        /// Volume on a 0 to 10 scale, where one step is 6553 units of the 16-bit per-channel device
        /// volume used by SetVolumeLevel and CalculateCurrentVolumeLevel.
        /// </summary>
        private double _volumeLevel;
        /// <summary>
        /// Plays one cue at a time; PlaySound skips a new cue while this worker is still busy with
        /// the previous one.
        /// </summary>
        private System.ComponentModel.BackgroundWorker _player = new System.ComponentModel.BackgroundWorker();
        private System.ComponentModel.BackgroundWorker _mp3Saver = new System.ComponentModel.BackgroundWorker();
        private System.ComponentModel.BackgroundWorker _versionChecker = new System.ComponentModel.BackgroundWorker();
        /// <summary>
        /// Cues and the heartbeat use separate players with their own streams; _player_DoWork stops
        /// the heartbeat before a cue is spoken.
        /// </summary>
        private System.Media.SoundPlayer _speechPlayer = new SoundPlayer();
        private System.Media.SoundPlayer _backgroundPlayer = new SoundPlayer();
        #endregion
        #region events

        public event EventHandler<NewVersionAvaliableEventArgs> OnNewVersionAvaliable;

        public event EventHandler<EventArgs> OnProgrammStarted;

        public event EventHandler<EventArgs> OnProgrammTimerTick;

        public event EventHandler<ProgrammEndedEventArgs> OnProgrammEnded;

        public event System.EventHandler<System.ComponentModel.PropertyChangedEventArgs> OnCurrentSessionUpdated;

        public event System.EventHandler<Mp3FileSavingProgressEventArgs> OnMp3FileSavingProgress;

        public event System.EventHandler<Mp3FileSavingFinishedEventArgs> OnMp3FileSavingFinished;

        #endregion

        public ApneaTrainerService()
        {
            // Defaults: a 120-second intro, a first hold of 120 seconds growing by 15 per loop,
            // rests fixed at 120 seconds, and five loops; CreateProgramm below turns these into
            // ten sessions.
            _startingConfiguration = new StartConfiguration() { Intro = 120, InitialBreathHold = 120, IncreaseHoldStep = 15, InitialRestTime = 120, DecreaseRestStep = 0, Loops = 5 };
            // Subscribed before the first CreateProgramm so every later change to the
            // configuration rebuilds the sequence.
            _startingConfiguration.InitialPropertyChanged += _startingConfiguration_InitialPropertyChanged;
            _breathHoldSequence = new ObservableCollection<Session>();
            // Each tick of this timer counts as one second of program time in _timer_Elapsed.
            _timer = new Timer(1000);
            _timer.Elapsed += _timer_Elapsed;
            // Every three seconds the heartbeat clip is started again while background music is
            // enabled.
            _backGroundMusicTimer = new Timer(3000);
            _backGroundMusicTimer.Elapsed += _backGroundMusicTimer_Elapsed;
            _player.DoWork += _player_DoWork;
            _player.WorkerSupportsCancellation = true;
            _mp3Saver.WorkerReportsProgress = true;
            _mp3Saver.DoWork += _mp3Saver_DoWork;
            _mp3Saver.ProgressChanged += _mp3Saver_ProgressChanged;
            _mp3Saver.RunWorkerCompleted += _mp3Saver_RunWorkerCompleted;
            _versionChecker.DoWork += _versionChecker_DoWork;
            _versionChecker.RunWorkerCompleted += _versionChecker_RunWorkerCompleted;
            // Assigning through the property pushes level 10, a device volume of 65530 per
            // channel, to the wave output before CalculateCurrentVolumeLevel reads the level back.
            VolumeLevel = 10;
            CreateProgramm();
            CreateSoundBackgroundStream();
            CalculateCurrentVolumeLevel();
            // The feed check starts last, and its result arrives later through
            // OnNewVersionAvaliable.
            LoadVersions();
        }

        #region RSS
        private void LoadVersions()
        {
            _currentVersion = System.Reflection.Assembly.GetEntryAssembly().GetName().Version;
            _versionChecker.RunWorkerAsync();
        }

        private void _versionChecker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A non-null result is only set when the feed shows a strictly newer release, and its
            // link is passed on as the download address.
            if (e.Result != null)
            {
                RssFeedItem result = e.Result as RssFeedItem;
                if (result != null)
                {
                    NewVersionAvaliable(result.Link);
                }
            }
        }

        private void _versionChecker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Keeps feed items that mention the binary archive, picks the one with the latest
                // publish date, and parses a version from its description.
                List<RssFeedItem> feeds = RssManager.ReadFeed(Properties.Settings.Default.RssLocation);
                List<RssFeedItem> binaries = new List<RssFeedItem>();
                System.Version newestversion = null;

                foreach (RssFeedItem feed in feeds)
                {
                    if (feed.Description.Contains("ApneaStaticTrainer_bin.zip"))
                    {
                        binaries.Add(feed);
                    }
                }

                string version;
                RssFeedItem newest = null;
                foreach (RssFeedItem binary in binaries)
                {
                    // The comparison is strictly greater, so the first of several items sharing
                    // the latest date is kept.
                    if (newest == null || binary.PublishDate > newest.PublishDate)
                    {
                        newest = binary;
                    }
                }

                if (newest != null)
                {
                    // The description is split on '/', and each segment starting with "v" is
                    // parsed; when several segments match, the last one wins.
                    string[] items = newest.Description.Split("/".ToCharArray());
                    foreach (string item in items)
                    {
                        if (item.Trim().StartsWith("v"))
                        {
                            version = item.Replace('v', ' ').Trim() + ".0.0";
                            newestversion = new System.Version(version);
                        }
                    }
                }

                // An equal or older version, or no segment starting with "v", leaves the result
                // null.
                if (newestversion != null && newestversion > _currentVersion)
                {
                    e.Result = newest;
                }
                else
                { 
                    e.Result = null;
                }
            }
            catch (Exception)
            {
                // Any failure, whether reading the feed or parsing a version string, becomes a
                // null result, so no event is raised.
                e.Result = null;
            }
        }



        #endregion
        #region Volume settings

        private void CalculateCurrentVolumeLevel()
        {
            uint Vol;
            waveOutGetVolume(IntPtr.Zero, out Vol);
            // The low 16 bits hold the left channel; integer division by 6553 maps it to whole
            // steps from 0 to 10, e.g. 65535 gives 10 and 32767 gives 5.
            ushort VolLeft = (ushort)(Vol & 0x0000FFFF);
            _volumeLevel = VolLeft / 6553;
        }

        [DllImport("winmm.dll")]
        public static extern int waveOutGetVolume(IntPtr hwo, out uint dwVolume);

        private void SetVolumeLevel(double value)
        {
            // The level is converted to a whole number and multiplied by 6553, e.g. 10 gives 65530
            // and 5 gives 32765. That value is then copied into both the low word (left) and the
            // high word (right), so both channels get the same volume.
            int NewVolume = ((6553) * Convert.ToInt32(value));
            uint NewVolumeAllChannels = (((uint)NewVolume & 0x0000ffff) | ((uint)NewVolume << 16));
            waveOutSetVolume(IntPtr.Zero, NewVolumeAllChannels);
        }

        [DllImport("winmm.dll")]
        public static extern int waveOutSetVolume(IntPtr hwo, uint dwVolume);

        #endregion
        #region Software music 
        private void CreateSoundBackgroundStream()
        {
            //initialize memory stream with the heartbeat sound
            Stream heartBeatStream = new MemoryStream();
            
            // Copies the embedded heartbeat clip into a memory stream that _backgroundPlayer keeps
            // for the life of the service, so each replay reads from memory.
            using (Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(SoundResources.HeartBeatWav))
            {
                byte[] data = new byte[resourceStream.Length];
                int len;

                // The buffer is sized to the whole resource, but reading continues until Read
                // returns 0 in case a call returns fewer bytes.
                while ((len = resourceStream.Read(data, 0, data.Length)) > 0)
                    heartBeatStream.Write(data, 0, len);
            }

            // Rewound so the player reads the clip from its start.
            heartBeatStream.Position = 0;
            _backgroundPlayer.Stream = heartBeatStream;
        }

        public bool BackGroundMusicEnabled
        {
            // When false, the three-second timer keeps running, but its handler returns without
            // playing anything.
            get;
            set;
        }

        #endregion
        #region Save the BreathSequence in an MP3 file
        private void _mp3Saver_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            bool succeed = true;
            string error = string.Empty;
            // e.Error holds any exception thrown in _mp3Saver_DoWork, such as a file access
            // failure; its full text is passed on with success set to false.
            if (e.Error != null)
            {
                error = e.Error.ToString();
                succeed = false;
            }
            Mp3FileSavingFinished(succeed, error);
        }

        private void _mp3Saver_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            Mp3FileSavingProgress(e.ProgressPercentage);
        }

        private void _mp3Saver_DoWork(object sender, DoWorkEventArgs e)
        {
            // The file name arrives as the worker argument from SaveSessionInMp3File. An existing
            // file is deleted first, then each session appends its cues and silences in sequence
            // order, so the track runs roughly as long as the program.
            string fileName = (string)e.Argument;
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }

            // Disposed in finally so the file handle is released even when appending a clip
            // throws; that exception then surfaces as e.Error in RunWorkerCompleted.
            FileStream output = new FileStream(fileName, FileMode.Create);
            try
            {
                foreach (var session in BreathHoldSequence)
                {
                    // The percentage is the session's position before it is written, e.g. the
                    // fourth of ten sessions reports 30, so 100 is never reported from here. The
                    // first session is also preceded by the session-start cue.
                    _mp3Saver.ReportProgress((BreathHoldSequence.IndexOf(session) * 100) / BreathHoldSequence.Count);
                    //start holding sound for first session
                    if (session == BreathHoldSequence.First())
                    {
                        //notify which sesion we are starting
                        AppendAudioResourceToStream(output, SoundResources.SessionStarts);
                    }
                    // Breathing sessions get silence, then spoken cues timed to the end. A
                    // 20-second rest gives 5 s of silence, "fifteen", 4 s of silence, "ten", 5 s
                    // of silence, then five to one with half-second gaps, then the start-holding
                    // cue. A 12-second rest starts with 2 s of silence and "ten"; an 8-second rest
                    // starts with 3 s of silence and the countdown.
                    if (session.BreathState == BreathHoldState.Breathing)
                    {

                        //Check the diffrant counts for writing to the stream
                        int localDuration = session.Duration;
                        if (localDuration > 15)
                        {
                            AppendSilenceToStream(output, localDuration - 15);
                            AppendAudioResourceToStream(output, SoundResources.Fifteen);
                            AppendSilenceToStream(output, 4);
                            // Setting localDuration to 10 makes the next block add no further
                            // silence before "ten".
                            localDuration = 10;
                        }
                        // The check is on session.Duration, not localDuration, so for long rests
                        // it still runs after the fifteen block, with localDuration already set to
                        // 10.
                        if (session.Duration > 10)
                        {
                            AppendSilenceToStream(output, localDuration - 10);
                            AppendAudioResourceToStream(output, SoundResources.Ten);
                            AppendSilenceToStream(output, 5);
                            localDuration = 5;
                        }
                        if (session.Duration > 5)
                        {
                            AppendSilenceToStream(output, localDuration - 5);
                            AppendAudioResourceToStream(output, SoundResources.Five);
                            AppendAudioResourceToStream(output, SoundResources.SilenceHalf);
                            AppendAudioResourceToStream(output, SoundResources.Four);
                            AppendAudioResourceToStream(output, SoundResources.SilenceHalf);
                            AppendAudioResourceToStream(output, SoundResources.Three);
                            AppendAudioResourceToStream(output, SoundResources.SilenceHalf);
                            AppendAudioResourceToStream(output, SoundResources.Two);
                            AppendAudioResourceToStream(output, SoundResources.SilenceHalf);
                            AppendAudioResourceToStream(output, SoundResources.One);
                            AppendAudioResourceToStream(output, SoundResources.SilenceHalf);
                        }
                        //listen too holding beck breathe sound for Start Holding breathe
                        AppendAudioResourceToStream(output, SoundResources.StartHolding);
                    }

                    if (session.BreathState == BreathHoldState.Holding)
                    {
                        // Each hold except the last is plain silence for its full duration,
                        // followed by the stop-holding cue. With sessions from CreateProgramm,
                        // holds of 180 seconds or more also beep after each full minute.
                        if (session != BreathHoldSequence.Last())
                        {
                            if (session.BeepOnEveryMinute)
                            {
                                AppendSilenceToStream(output, session.Duration, true);
                            }
                            else
                            {
                                AppendSilenceToStream(output, session.Duration);
                            }

                            AppendAudioResourceToStream(output, SoundResources.StopHoldingBreathe);
                        }
                        else
                        {
                            // The last hold counts down from thirty. A 180-second hold gives 150 s
                            // of silence, "thirty", 19 s of silence, "ten", 5 s of silence, five
                            // to one, then the session-ends cue.
                            int localDuration = session.Duration;
                            if (session.Duration > 30)
                            {
                                AppendSilenceToStream(output, localDuration - 30);
                                AppendAudioResourceToStream(output, SoundResources.Thirty);
                                AppendSilenceToStream(output, 19);
                                // Set to 10 so the following block adds no silence before "ten".
                                localDuration = 10;
                            }
                            if (session.Duration > 10)
                            {
                                AppendSilenceToStream(output, localDuration - 10);
                                AppendAudioResourceToStream(output, SoundResources.Ten);
                                AppendSilenceToStream(output, 5);
                                localDuration = 5;
                            }
                            if (session.Duration > 5)
                            {
                                AppendSilenceToStream(output, localDuration - 5);
                                AppendAudioResourceToStream(output, SoundResources.Five);
                                AppendAudioResourceToStream(output, SoundResources.SilenceHalf);
                                AppendAudioResourceToStream(output, SoundResources.Four);
                                AppendAudioResourceToStream(output, SoundResources.SilenceHalf);
                                AppendAudioResourceToStream(output, SoundResources.Three);
                                AppendAudioResourceToStream(output, SoundResources.SilenceHalf);
                                AppendAudioResourceToStream(output, SoundResources.Two);
                                AppendAudioResourceToStream(output, SoundResources.SilenceHalf);
                                AppendAudioResourceToStream(output, SoundResources.One);
                                AppendAudioResourceToStream(output, SoundResources.SilenceHalf);
                            }
                            AppendAudioResourceToStream(output, SoundResources.SessionEnds);
                        }
                    }
                }
                output.Flush();
            }
            finally
            {
                if (output != null)
                {
                    output.Dispose();
                }
            }
        }

        /// <summary>
        /// A value of zero or below returns at once, which covers rest steps that have shrunk to
        /// nothing.
        /// </summary>
        private void AppendSilenceToStream(Stream s, int seconds, bool beepOnEveryMinute)
        {
            //If the seconds is negative; there is no rest time. Leave the calculations
            if (seconds <= 0)
            {
                return;
            }
            //calculate the needed pockets: minutes, tens and seconds so there is a minimum
            //of streams needed to append to the stream.
            //there is a small chance that the interval is not exactly the one the user
            //selected due the added of the audio resource for the letters
            int minutes = seconds / 60;
            // Splitting into 60, 10 and 1 second clips keeps the clip count small: 135 seconds
            // becomes 2 minutes, 1 ten and 5 singles, 8 clips in total.
            int tens = (seconds % 60) / 10;
            int secondsremaining = (seconds % 60) % 10;

            for (int i = 0; i < minutes; i++)
            {
                AppendAudioResourceToStream(s, SoundResources.Silence60);

                //if program entered as method that wants the beep on every minute
                //we wil add a beep after the 60 seconds silence
                if (beepOnEveryMinute)
                {
                    // Only full 60-second clips are followed by a beep, so a 150-second hold with
                    // beeps gets two.
                    AppendAudioResourceToStream(s, SoundResources.Beep);
                }
            }
            for (int i = 0; i < tens; i++)
            {
                AppendAudioResourceToStream(s, SoundResources.Silence10);
            }
            for (int i = 0; i < secondsremaining; i++)
            {
                AppendAudioResourceToStream(s, SoundResources.Silence1);
            }
        }

        private void AppendSilenceToStream(Stream s, int seconds)
        {
            AppendSilenceToStream(s, seconds, false);
        }

        private void AppendAudioResourceToStream(Stream stream, string resourceName)
        {
            // Each embedded MP3 clip is read and its frames are copied raw into the target without
            // decoding. The clip's ID3v2 tag is written only when the target is still at position
            // 0, so the output carries at most one tag, taken from the first clip.
            using (Stream psAudio = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
            using (Mp3FileReader audio = new Mp3FileReader(psAudio))
            {

                //if first stream, include all meta data
                if (stream.Position == 0 && audio.Id3v2Tag != null)
                {
                    //first write the ID3v2 tag:
                    stream.Write(audio.Id3v2Tag.RawData, 0, audio.Id3v2Tag.RawData.Length);
                }

                Mp3Frame frame;
                // Frames are copied until ReadNextFrame returns null at the end of the clip.
                while ((frame = audio.ReadNextFrame()) != null)
                    stream.Write(frame.RawData, 0, frame.RawData.Length);
            }
        }

        public void SaveSessionInMp3File(string fileName)
        {
            // Returns immediately, with progress and the outcome arriving through the MP3 saving
            // events. RunWorkerAsync throws if a previous save is still running.
            _mp3Saver.RunWorkerAsync(fileName);
        }


        #endregion
        #region Session visualy
        public void PrintSession()
        {
            throw new NotImplementedException("Method PrintSession is not implemented");
        }
        #endregion
        #region Starting and Stopping the Programm
        public void StartProgramm()
        {
            // Nothing happens on an empty sequence. Otherwise progress is reset and CurrentSession
            // is set before the timers start, because the tick handler reads CurrentSession.
            if (BreathHoldSequence.Any())
            {
                ResetData();
                StartTimers();
                ProgrammStarted();
            }
        }
        public void StopProgramm()
        {
            // Clears CurrentSession and reports the program as not completed; StartProgramm is
            // needed to run again.
            StopTimers();
            CurrentSession = null;
            ProgrammEnded(false);
        }
        public void PauseProgramm()
        {
            // Keeps CurrentSession and all progress, so UnpauseProgramm continues from the same
            // second.
            StopTimers();
        }
        public void UnpauseProgramm()
        {
            StartTimers();
        }

        private void ResetData()
        {
            // Zeroes the elapsed counter and every session's progress, then makes the first
            // session current.
            TotalSecondsPassedInProgramm = 0;
            foreach (var session in BreathHoldSequence)
            {
                session.ProgressState = 0;
            }
            CurrentSession = BreathHoldSequence[0];
        }
        #endregion

        #region private functions
        private void _backGroundMusicTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Runs on a thread-pool thread every three seconds while the program runs.
            if (!BackGroundMusicEnabled)
            {
                return;
            }
            // Exceptions from Play are caught and ignored, so a failing clip does not reach the
            // timer.
            try
            {
                _backgroundPlayer.Play();
            }
            catch (Exception)
            {

            }
        }

        private void _player_DoWork(object sender, DoWorkEventArgs e)
        {
            // The resource name comes from PlaySound(string).
            string resource = (string)e.Argument;
            try
            {
                //put the resource sound in a memory stream
                //The usage is using to safe release the resources
                using (Stream stream = new MemoryStream())
                {
                    // The WAV resource is copied into a memory stream that is disposed after
                    // PlaySync returns. PlaySync blocks this worker until the cue ends, which
                    // keeps IsBusy true and makes PlaySound drop cues requested in the meantime.
                    using (Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resource))
                    {
                        byte[] data = new byte[resourceStream.Length];
                        int len;
                        while ((len = resourceStream.Read(data, 0, data.Length)) > 0)
                            stream.Write(data, 0, len);
                    }
                    stream.Position = 0;
                    // The heartbeat is stopped so it does not sound over the cue; the next
                    // three-second tick starts it again.
                    _backgroundPlayer.Stop();
                    // and finaly play the sound
                    _speechPlayer.Stream = stream;
                    _speechPlayer.PlaySync();
                }
            }
            catch (System.Exception)
            {

            }
        }

        private void _startingConfiguration_InitialPropertyChanged(object sender, EventArgs e)
        {
            // eventhandler for the notification when a property of the start configuration
            //was changed, so creating a new programm is waranted
            CreateProgramm();
        }

        private void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            //count for this session
            TotalSecondsPassedInProgramm++;
            // Each tick adds one second. Before the last session, a finished session hands over to
            // the next one in the same tick, and that session's first second is counted at once,
            // so a 120-second session shows 120 and then the next shows 1. On the last session,
            // reaching the duration ends the program and returns before any sound or tick event.
            if (!IsLastSession)
            {
                //this is the session we are usualy in
                if (CurrentSession.ProgressState >= CurrentSession.Duration)
                {
                    //if the session is done, we have to navigate to the next session
                    CurrentSession = BreathHoldSequence[BreathHoldSequence.IndexOf(CurrentSession) + 1];
                }
                CurrentSession.ProgressState++;
                CurrentSessionUpdated("ProgressState");
            }
            else
            {
                //special for the last session, we now know that we have an encounter and that the programm has come to it's completion
                if (CurrentSession.ProgressState >= CurrentSession.Duration)
                {
                    EndRunningSession();
                    return;
                }
                CurrentSession.ProgressState++;
                CurrentSessionUpdated("ProgressState");
            }
            // Cues are chosen from the progress value just set.
            PlaySound(CurrentSession);

            // The tick event is skipped when the timer has already been stopped, so no tick is
            // reported after a stop.
            if (_timer.Enabled)
            {
                ProgrammTimerTicked();
            }

        }

        private void PlaySound(Session session)
        {
            // The session-start cue plays on the first second of the first session, and only when
            // that session is longer than 10 seconds.
            if (IsFirstSession && session.ProgressState == 1 && session.Duration > 10)
            {
                //when agins we want to play the sound  but not for short breathe counts
                PlaySound(SoundResources.SessionStartsWav);
            }
            // In a rest, cues fire at 15, 10 and 5 to 1 seconds before the end, and the
            // start-holding cue at the end, e.g. for a 120-second rest "fifteen" plays at second
            // 105.
            if (CurrentSession.BreathState == BreathHoldState.Breathing)//if we are in the beath session we want to play a sound back
            {
                if (session.ProgressState == CurrentSession.Duration - 15)
                {
                    PlaySound(SoundResources.FifteenWav);
                }
                if (session.ProgressState == CurrentSession.Duration - 10)
                {
                    PlaySound(SoundResources.TenWav);
                }
                if (session.ProgressState == CurrentSession.Duration - 5)
                {
                    PlaySound(SoundResources.FiveWav);
                }
                if (session.ProgressState == CurrentSession.Duration - 4)
                {
                    PlaySound(SoundResources.FourWav);
                }
                if (session.ProgressState == CurrentSession.Duration - 3)
                {
                    PlaySound(SoundResources.ThreeWav);
                }
                if (session.ProgressState == CurrentSession.Duration - 2)
                {
                    PlaySound(SoundResources.TwoWav);
                }
                if (session.ProgressState == CurrentSession.Duration - 1)
                {
                    PlaySound(SoundResources.OneWav);
                }
                if (session.ProgressState == CurrentSession.Duration)
                {
                    PlaySound(SoundResources.StartHoldingWav);
                }
            }
            if (CurrentSession.BreathState == BreathHoldState.Holding)
            {
                //when we are in the holding session we don't want to play during the session but when we are finished
                if (session.BeepOnEveryMinute && CurrentSession.ProgressState % 60 == 0 && session.ProgressState != CurrentSession.Duration)
                {
                    // In a hold with BeepOnEveryMinute set, a beep plays at each multiple of 60
                    // seconds except the final second, where the end cue plays instead.
                    PlaySound(SoundResources.BeepWav);
                }
                // Only the last hold gets a countdown (30, 10, 5 to 1) and the session-ends cue;
                // other holds play only the stop-holding cue at their last second.
                if (IsLastSession)
                {
                    //when in the last session give a countdown but also play the finished sound
                    if (session.ProgressState == CurrentSession.Duration - 30)
                    {
                        PlaySound(SoundResources.ThirtyWav);
                    }
                    if (session.ProgressState == CurrentSession.Duration - 10)
                    {
                        PlaySound(SoundResources.TenWav);
                    }
                    if (session.ProgressState == CurrentSession.Duration - 5)
                    {
                        PlaySound(SoundResources.FiveWav);
                    }
                    if (session.ProgressState == CurrentSession.Duration - 4)
                    {
                        PlaySound(SoundResources.FourWav);
                    }
                    if (session.ProgressState == CurrentSession.Duration - 3)
                    {
                        PlaySound(SoundResources.ThreeWav);
                    }
                    if (session.ProgressState == CurrentSession.Duration - 2)
                    {
                        PlaySound(SoundResources.TwoWav);
                    }
                    if (session.ProgressState == CurrentSession.Duration - 1)
                    {
                        PlaySound(SoundResources.OneWav);
                    }
                    if (session.ProgressState == CurrentSession.Duration)
                    {
                        PlaySound(SoundResources.SessionEndsWav);
                    }
                }
                else
                {
                    //the class will inform us that the breathesounds have to play
                    if (session.ProgressState == CurrentSession.Duration)
                    {
                        PlaySound(SoundResources.StopHoldingBreatheWav);
                    }
                }
            }
        }

        private void PlaySound(string resourceName)
        {
            // A cue requested while the previous one is still playing is dropped, not queued.
            if (!_player.IsBusy)
            {
                _player.RunWorkerAsync(resourceName);
            }
        }

        private bool IsLastSession
        {
            // Compares by reference with the last element; Last() throws InvalidOperationException
            // on an empty sequence.
            get { return BreathHoldSequence.Last() == CurrentSession; }
        }
        private bool IsFirstSession
        {
            get { return BreathHoldSequence.First() == CurrentSession; }
        }

        private void StartTimers()
        {
            _timer.Start();
            _backGroundMusicTimer.Start();
        }
        private void StopTimers()
        {
            _timer.Stop();
            _backGroundMusicTimer.Stop();
        }
        #endregion

        #region properties
        public System.Version CurrentVersion
        {
            get
            {
                return _currentVersion;
            }
        }
        public StartConfiguration StartingConfiguration
        {
            get
            {
                return _startingConfiguration;
            }
        }

        /// <summary>
        /// Null until StartProgramm and after StopProgramm; while running or paused it refers to an
        /// element of BreathHoldSequence.
        /// </summary>
        public Session CurrentSession
        {
            get;
            set;
        }

        public  int TotalSecondsInProgramm
        {
            get
            {
                // Recomputed from the session durations on every read, so it reflects the sequence
                // as it is now.
                CalculateTotalSeconds();
                return _totalSecondsInProgramm;
            }
            set
            {
                _totalSecondsInProgramm = value;
            }
        }

        public double VolumeLevel
        {
            get
            {
                return _volumeLevel;
            }
            set
            {
                _volumeLevel = value;
                // Setting the level also changes the device's wave output volume immediately.
                SetVolumeLevel(value);
            }
        }

        /// <summary>
        /// Seconds since StartProgramm, incremented once per tick and reset by ResetData.
        /// </summary>
        public int TotalSecondsPassedInProgramm
        {
            get;
            set;
        }

        #endregion
        #region methods
        /// <summary>
        /// Ends the current running session
        /// </summary>
        public void EndRunningSession()
        {
            // Called by the tick handler when the last session completes; reports the program as
            // completed and leaves CurrentSession on the last session.
            StopTimers();
            ProgrammEnded(true);
        }
        /// <summary>
        /// Use the StartingConfiguration to create a complete programm
        /// </summary>
        public bool CreateProgramm()
        {
            // On an invalid configuration the sequence is emptied, so StartProgramm will not run.
            bool validConfiguration = StartingConfiguration.ValidateStartingParameters();
            if (validConfiguration)
            {
                // The intro comes first, then each loop adds a hold followed by a rest. The rest
                // after the final hold is left out, so the program ends on a hold whenever Loops
                // is at least 1. With the defaults this gives holds of 120, 135, 150, 165 and 180
                // seconds with 120-second rests between them: ten sessions and 1350 seconds in
                // total, and only the 180-second hold has BeepOnEveryMinute set.
                var intro = new Session() { BreathState = BreathHoldState.Breathing, Duration = StartingConfiguration.Intro, Number = 0, Description = "Intro" };
                BreathHoldSequence.Clear();
                BreathHoldSequence.Add(intro);
                int breathHold = StartingConfiguration.InitialBreathHold;
                int breathRest = StartingConfiguration.InitialRestTime;
                for (int i = 0; i < StartingConfiguration.Loops; i++)
                {
                    var holdSession = new Session() { BreathState = BreathHoldState.Holding, Duration = breathHold, Number = 0, BeepOnEveryMinute = breathHold >= 180, Description = string.Format("Loop {0}", i + 1) };
                    var breatheSession = new Session() { BreathState = BreathHoldState.Breathing, Duration = breathRest, Number = 0, Description = string.Format("Loop {0}", i + 1) };
                    // Steps are applied after both sessions of the loop are created, so loop 1
                    // uses the initial values.
                    breathRest -= _startingConfiguration.DecreaseRestStep;
                    breathHold += _startingConfiguration.IncreaseHoldStep;
                    BreathHoldSequence.Add(holdSession);
                    if (i < StartingConfiguration.Loops-1)
                    {
                        BreathHoldSequence.Add(breatheSession);
                    }                    
                }
            }
            else
            {
                BreathHoldSequence.Clear();
            }
            // Resetting and then recalculating makes the backing total match the new sequence.
            TotalSecondsInProgramm = 0;
            CalculateTotalSeconds();
            return validConfiguration;
        }

        /// <summary>
        /// loading an ApneaStaticTrainer file with a session
        /// and loading this session in the program
        /// </summary>
        public bool LoadSession(string fileName)
        {
            // Any failure to open, parse or deserialize the file returns false.
            bool result = false;
            try
            {
                // The reader prohibits DTD processing and sets no resolver, so no external
                // entities are fetched while parsing.
                XmlSerializer formatter = new XmlSerializer(typeof(SerializableData));

                using (StreamReader sr = new StreamReader(fileName))
                using (XmlReader xr = XmlReader.Create(sr, new XmlReaderSettings() { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                {
                    // A root that is not a SerializableData becomes null through as, and the
                    // private overload returns false for it.
                    SerializableData input = formatter.Deserialize(xr) as SerializableData;
                    result = LoadSession(input);
                }
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// taking a ProgrammHistory object and load the session from it
        /// </summary>
        public bool LoadSession(ProgrammHistory historyItem)
        {
            return LoadSession((SerializableData)historyItem);
        }

        private bool LoadSession(SerializableData data)
        {
            //when we got the data  we can take it and overwrite the current starting configuration
            if (data != null)
            {
                // The sequence is cleared and refilled after the configuration copy, so the stored
                // sessions, not ones generated from the configuration, end up in the sequence.
                StartingConfiguration.CopyFrom(data.StartConfiguration);

                BreathHoldSequence.Clear();
                foreach (var session in data.Sessions)
                {
                    BreathHoldSequence.Add(session);
                }
                // Refreshes the cached total for the loaded sessions.
                CalculateTotalSeconds();
                return true;
            }
            return false;
        }

        private void CalculateTotalSeconds()
        {
            _totalSecondsInProgramm = 0;
            foreach (Session session in BreathHoldSequence)
            {
                _totalSecondsInProgramm += session.Duration;
            }
        }

        public ObservableCollection<Session> BreathHoldSequence
        {
            get
            {
                return _breathHoldSequence;
            }
        }

        /// <summary>
        /// Save the current session as an .xml file in the specified location
        /// </summary>
        public void SaveSession(string fileName)
        {
            // Both the configuration and the actual sessions are stored, so loading restores the
            // saved sessions instead of regenerating them.
            var data = new SerializableData(StartingConfiguration, BreathHoldSequence);
            XmlSerializer formatter = new XmlSerializer(typeof(SerializableData));
            // StreamWriter creates or overwrites the file; exceptions are not caught here and
            // reach the caller.
            using (StreamWriter sw = new StreamWriter(fileName))
            {
                formatter.Serialize(sw, data);
            }
        }

        #endregion
        #region event triggers
        /// <summary>
        /// Each trigger raises its event only when a handler is attached. Tick, session and ended
        /// events are raised from the timer's thread-pool thread; the MP3 and version events are
        /// raised from BackgroundWorker progress and completion handlers.
        /// </summary>
        private void ProgrammStarted()
        {
            if (OnProgrammStarted != null)
            {
                OnProgrammStarted(this, new EventArgs());
            }
        }
        private void ProgrammTimerTicked()
        {
            if (OnProgrammTimerTick != null)
            {
                OnProgrammTimerTick(this, new EventArgs());
            }
        }
        private void ProgrammEnded(bool programmCompleted)
        {
            if (OnProgrammEnded != null)
            {
                OnProgrammEnded(this, new ProgrammEndedEventArgs() { ProgrammCompleted = programmCompleted });
            }
        }

        private void CurrentSessionUpdated(string propertyName)
        {
            // Carries the name of the session property that changed, which the tick handler always
            // passes as "ProgressState".
            if (OnCurrentSessionUpdated != null)
            {
                OnCurrentSessionUpdated(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void Mp3FileSavingProgress(int percentageDone)
        {
            if (OnMp3FileSavingProgress != null)
            {
                OnMp3FileSavingProgress(this, new Mp3FileSavingProgressEventArgs() { ProgressPercentage = percentageDone });
            }
        }

        private void NewVersionAvaliable(string link)
        {
            if (OnNewVersionAvaliable != null)
            {
                OnNewVersionAvaliable(this, new NewVersionAvaliableEventArgs() { DownloadUrl = link });
            }
        }

        private void Mp3FileSavingFinished(bool succeess,string error)
        {
            if (OnMp3FileSavingFinished != null)
            {
                OnMp3FileSavingFinished(this, new Mp3FileSavingFinishedEventArgs() { Succesed = succeess, Error = error });
            }
        }
        #endregion
    }
}
