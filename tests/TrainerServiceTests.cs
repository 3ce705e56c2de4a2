/*
 * Drives a real ApneaTrainerService end to end: building the table from start values, validity,
 * timed runs with pause and stop, the spoken countdown cues, save and load, MP3 export and the
 * embedded sounds. Each test gets a fresh service after the Save folder and feed location are
 * reset. Runs use real one-second ticks, so every wait is bounded by a generous timeout. Events
 * raised from background threads are turned into ManualResetEventSlim or AutoResetEvent signals
 * that the test thread waits on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using ApneaStaticTrainer.Model;
using NAudio.Wave;
using Xunit;

namespace ApneaStaticTrainer.Tests
{
    public class TrainerServiceTests
    {
        private readonly ApneaTrainerService _service;

        public TrainerServiceTests()
        {
            TestFolder.Reset();
            _service = new ApneaTrainerService();
        }

        [Fact]
        public void StartValuesBuildTheTableAndEveryChangeRebuildsIt()
        {
            List<Session> table = _service.BreathHoldSequence.ToList();
            // The defaults give an intro of 120 s, five holds of 120 s rising by 15, and four 120
            // s rests between them: 1 + 5 + 4 = 10 sessions, 1350 s in all.
            Assert.Equal(10, table.Count);
            Assert.Equal(1350, _service.TotalSecondsInProgramm);
            Assert.Equal(new[] { 120, 120, 120, 135, 120, 150, 120, 165, 120, 180 }, table.Select(session => session.Duration));
            // The table ends on a hold; no rest follows the last one.
            Assert.Equal(BreathHoldState.Holding, table.Last().BreathState);
            // Of all the sessions, only the last hold, 180 s, is flagged to beep every minute.
            Assert.Equal(new[] { 180 }, table.Where(session => session.BeepOnEveryMinute).Select(session => session.Duration));

            // Changing one property of StartingConfiguration rebuilds the table: two loops leave
            // intro, hold, rest and hold, 120 + 120 + 120 + 135 = 495 s.
            _service.StartingConfiguration.Loops = 2;

            Assert.Equal(new[] { 120, 120, 120, 135 }, _service.BreathHoldSequence.Select(session => session.Duration));
            Assert.Equal(495, _service.TotalSecondsInProgramm);
        }

        [Fact]
        public void ALastRestBelowZeroEmptiesTheTableAndBlocksTheStart()
        {
            bool started = false;
            _service.OnProgrammStarted += (sender, e) => started = true;

            // 5 loops of a 40 s rest shrinking by 10 s: the last rest is exactly 0 and still valid.
            _service.StartingConfiguration.InitialRestTime = 40;
            _service.StartingConfiguration.DecreaseRestStep = 10;
            Assert.False(_service.StartingConfiguration.Invalid);
            // The last rest is 40 − 4 × 10 = 0, so all 10 sessions are built.
            Assert.Equal(10, _service.BreathHoldSequence.Count);

            _service.StartingConfiguration.InitialRestTime = 39;
            // At 39 the last rest would be 39 − 40 = −1: the configuration reports Invalid, and
            // the table empties to 0 s.
            Assert.True(_service.StartingConfiguration.Invalid);
            Assert.Empty(_service.BreathHoldSequence);
            Assert.Equal(0, _service.TotalSecondsInProgramm);
            _service.StartProgramm();
            // With an empty table, StartProgramm returns without raising OnProgrammStarted.
            Assert.False(started);
        }

        [Fact]
        public void StartRunsEverySessionToTheEnd()
        {
            // Intro 1, holds 1 and 2, one rest of 1: a table of 5 s.
            _service.StartingConfiguration.CopyFrom(new StartConfiguration { Intro = 1, InitialBreathHold = 1, IncreaseHoldStep = 1, InitialRestTime = 1, DecreaseRestStep = 0, Loops = 2 });
            int ticks = 0;
            var ended = new ManualResetEventSlim();
            ProgrammEndedEventArgs endedWith = null;
            _service.OnProgrammTimerTick += (sender, e) => ticks++;
            _service.OnProgrammEnded += (sender, e) => { endedWith = e; ended.Set(); };

            _service.StartProgramm();

            // One tick per second of table: intro 1, hold 1, rest 1 and hold 2 give 5 ticks, and
            // OnProgrammEnded reports the run as completed.
            Assert.True(ended.Wait(TimeSpan.FromSeconds(20)));
            Assert.True(endedWith.ProgrammCompleted);
            Assert.Equal(5, ticks);
            // Each session's ProgressState ends equal to its Duration, so progress is left at the
            // full count once a session is done.
            Assert.All(_service.BreathHoldSequence, session => Assert.Equal(session.Duration, session.ProgressState));
        }

        [Fact]
        public void ARunPlaysTheCountdownCuesInOrder()
        {
            // Intro 6 and one hold of 6: a table of 12 s.
            _service.StartingConfiguration.CopyFrom(new StartConfiguration { Intro = 6, InitialBreathHold = 6, IncreaseHoldStep = 0, InitialRestTime = 6, DecreaseRestStep = 0, Loops = 1 });
            // The cues are recorded where the cue worker starts each one, ahead of the service's
            // own handler, so the record does not depend on how long a play takes.
            var player = (BackgroundWorker)typeof(ApneaTrainerService).GetField("_player", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_service);
            // CreateDelegate with the same target and method yields a delegate equal to the one
            // already subscribed, so the removal below finds it; adding it back after the recorder
            // puts the recorder first.
            var play = (DoWorkEventHandler)Delegate.CreateDelegate(typeof(DoWorkEventHandler), _service, "_player_DoWork");
            var cues = new List<string>();
            player.DoWork -= play;
            // BackgroundWorker runs DoWork on a pool thread while the test thread later reads the
            // list, hence the lock.
            player.DoWork += (sender, e) => { lock (cues) cues.Add((string)e.Argument); };
            player.DoWork += play;
            var ended = new ManualResetEventSlim();
            _service.OnProgrammEnded += (sender, e) => ended.Set();

            _service.StartProgramm();

            Assert.True(ended.Wait(TimeSpan.FromSeconds(30)));
            string[] countdown = { SoundResources.FiveWav, SoundResources.FourWav, SoundResources.ThreeWav, SoundResources.TwoWav, SoundResources.OneWav };
            lock (cues)
            {
                // Expected order: five down to one before the hold, then the start-holding cue,
                // the same countdown before the end, then the session-ends cue, 12 cues in all.
                Assert.Equal(countdown.Append(SoundResources.StartHoldingWav).Concat(countdown).Append(SoundResources.SessionEndsWav), cues);
            }
        }

        [Fact]
        public void PauseHoldsTheProgressAndStopEndsTheRunNotCompleted()
        {
            var tick = new AutoResetEvent(false);
            var ended = new ManualResetEventSlim();
            ProgrammEndedEventArgs endedWith = null;
            _service.OnProgrammTimerTick += (sender, e) => tick.Set();
            _service.OnProgrammEnded += (sender, e) => { endedWith = e; ended.Set(); };

            _service.StartProgramm();
            // Waiting for a first tick makes sure the run is under way before it is paused.
            Assert.True(tick.WaitOne(TimeSpan.FromSeconds(5)));
            _service.PauseProgramm();
            int held = _service.CurrentSession.ProgressState;
            // Two seconds without a tick and an unchanged ProgressState show that the timer is
            // halted.
            Assert.False(tick.WaitOne(TimeSpan.FromSeconds(2)));
            Assert.Equal(held, _service.CurrentSession.ProgressState);

            _service.UnpauseProgramm();
            Assert.True(tick.WaitOne(TimeSpan.FromSeconds(5)));
            // Unpausing resumes from the held value: the next tick adds exactly one.
            Assert.Equal(held + 1, _service.CurrentSession.ProgressState);

            _service.StopProgramm();
            Assert.True(ended.Wait(TimeSpan.FromSeconds(5)));
            // StopProgramm raises OnProgrammEnded with ProgrammCompleted false and leaves no
            // current session.
            Assert.False(endedWith.ProgrammCompleted);
            Assert.Null(_service.CurrentSession);
        }

        [Fact]
        public void ASavedSessionLoadsBackAsSaved()
        {
            // The file sits in the Save folder, so the reset before the next test removes it.
            string fileName = Path.Combine(GeneralParameters.InitialFilesPath, "Session.sav");
            _service.StartingConfiguration.Loops = 3;
            // With three loops, index 2 is the first rest; editing it by hand shows that the save
            // keeps the table as it stands, because 99 comes back on load rather than a value
            // rebuilt from the start values.
            _service.BreathHoldSequence[2].Duration = 99;
            _service.SaveSession(fileName);

            var other = new ApneaTrainerService();
            Assert.True(other.LoadSession(fileName));

            Assert.Equal(3, other.StartingConfiguration.Loops);
            Assert.Equal(_service.BreathHoldSequence.Select(session => session.Duration), other.BreathHoldSequence.Select(session => session.Duration));
            Assert.Equal(99, other.BreathHoldSequence[2].Duration);
            Assert.Equal(_service.TotalSecondsInProgramm, other.TotalSecondsInProgramm);

            string notASession = Path.Combine(GeneralParameters.InitialFilesPath, "NotASession.sav");
            File.WriteAllText(notASession, "not a session");
            // A file that is not a session makes LoadSession return false instead of throwing.
            Assert.False(other.LoadSession(notASession));
        }

        [Fact]
        public void TheTableIsExportedAsOneMp3File()
        {
            // Intro 20, holds 35 and 40, one rest of 16: every countdown block of the export runs.
            _service.StartingConfiguration.CopyFrom(new StartConfiguration { Intro = 20, InitialBreathHold = 35, IncreaseHoldStep = 5, InitialRestTime = 16, DecreaseRestStep = 0, Loops = 2 });
            string fileName = Path.Combine(GeneralParameters.InitialFilesPath, "Session.mp3");
            var progress = new List<int>();
            _service.OnMp3FileSavingProgress += (sender, e) => progress.Add(e.ProgressPercentage);

            Mp3FileSavingFinishedEventArgs finished = Export(fileName);

            Assert.True(finished.Succesed, finished.Error);
            // One report per session of the four: i × 100 / 4 for i from 0 to 3, with no 100.
            Assert.Equal(new[] { 0, 25, 50, 75 }, progress);
            // The reader indexes every frame when it opens and refuses a change of sample rate.
            using (var reader = new Mp3FileReader(fileName))
            {
                // The table lasts 111 s; the start, two start-holding, stop-holding and end cues
                // of half a second each come on top, less what the clips' frames round off.
                Assert.InRange(reader.TotalTime.TotalSeconds, 112.5, 113.5);
            }

            // A target in a folder that does not exist ends the export with Succesed false and the
            // exception type's name in Error, reported through the finished event.
            finished = Export(Path.Combine(GeneralParameters.InitialFilesPath, "missing", "Session.mp3"));
            Assert.False(finished.Succesed);
            Assert.Contains("DirectoryNotFoundException", finished.Error);
        }

        /// <summary>
        /// Subscribes, starts the export and waits up to 60 s for the finished event, then
        /// unsubscribes, so each call sees only its own result.
        /// </summary>
        private Mp3FileSavingFinishedEventArgs Export(string fileName)
        {
            Mp3FileSavingFinishedEventArgs finished = null;
            var done = new ManualResetEventSlim();
            EventHandler<Mp3FileSavingFinishedEventArgs> handler = (sender, e) => { finished = e; done.Set(); };
            _service.OnMp3FileSavingFinished += handler;
            _service.SaveSessionInMp3File(fileName);
            Assert.True(done.Wait(TimeSpan.FromSeconds(60)));
            _service.OnMp3FileSavingFinished -= handler;
            return finished;
        }

        [Fact]
        public void EverySoundThatSoundResourcesNamesIsEmbedded()
        {
            Assembly program = typeof(SoundResources).Assembly;
            // Every public static property of SoundResources is taken as a resource name; a name
            // with no embedded stream fails with that name as the message.
            foreach (PropertyInfo property in typeof(SoundResources).GetProperties(BindingFlags.Public | BindingFlags.Static))
            {
                string name = (string)property.GetValue(null);
                Assert.True(program.GetManifestResourceStream(name) != null, name);
            }
        }
    }
}
