/*
 * Lists the manifest resource names of the sound clips embedded in the assembly, in the dotted
 * form that embedded resources are named by. Most clips come in both an MP3 and a WAV form.
 */
namespace ApneaStaticTrainer.Model
{
    public class SoundResources
    {
        /// <summary>
        /// Each value joins with dots the default namespace, the folders Resources and Sound, and
        /// the file name. Moving or renaming a file changes its resource name, and a string that no
        /// longer matches finds no resource.
        /// </summary>
        public static string SessionStarts => "ApneaStaticTrainer.Resources.Sound.SessionStarts.mp3";

        public static string SessionStartsWav => "ApneaStaticTrainer.Resources.Sound.SessionStarts.wav";

        public static string SessionEnds => "ApneaStaticTrainer.Resources.Sound.SessionEnds.mp3";

        public static string SessionEndsWav => "ApneaStaticTrainer.Resources.Sound.SessionEnds.wav";

        /// <summary>
        /// Countdown cues for 30, 15, 10 and 5 down to 1 seconds, each with an MP3 and a WAV entry.
        /// </summary>
        public static string Thirty => "ApneaStaticTrainer.Resources.Sound.30.mp3";

        public static string ThirtyWav => "ApneaStaticTrainer.Resources.Sound.30.wav";

        public static string Fifteen => "ApneaStaticTrainer.Resources.Sound.15.mp3";

        public static string FifteenWav => "ApneaStaticTrainer.Resources.Sound.15.wav";

        public static string Ten => "ApneaStaticTrainer.Resources.Sound.10.mp3";

        public static string TenWav => "ApneaStaticTrainer.Resources.Sound.10.wav";

        public static string Five => "ApneaStaticTrainer.Resources.Sound.5.mp3";

        public static string FiveWav => "ApneaStaticTrainer.Resources.Sound.5.wav";

        public static string Four => "ApneaStaticTrainer.Resources.Sound.4.mp3";

        public static string FourWav => "ApneaStaticTrainer.Resources.Sound.4.wav";

        public static string Three => "ApneaStaticTrainer.Resources.Sound.3.mp3";

        public static string ThreeWav => "ApneaStaticTrainer.Resources.Sound.3.wav";

        public static string Two => "ApneaStaticTrainer.Resources.Sound.2.mp3";

        public static string TwoWav => "ApneaStaticTrainer.Resources.Sound.2.wav";

        public static string One => "ApneaStaticTrainer.Resources.Sound.1.mp3";

        public static string OneWav => "ApneaStaticTrainer.Resources.Sound.1.wav";

        /// <summary>
        /// Cues for starting the breath hold and for ending it to breathe again.
        /// </summary>
        public static string StartHolding => "ApneaStaticTrainer.Resources.Sound.StartHolding.mp3";

        public static string StartHoldingWav => "ApneaStaticTrainer.Resources.Sound.StartHolding.wav";

        public static string StopHoldingBreathe => "ApneaStaticTrainer.Resources.Sound.StopHoldingBreathe.mp3";

        public static string StopHoldingBreatheWav => "ApneaStaticTrainer.Resources.Sound.StopHoldingBreathe.wav";

        /// <summary>
        /// The silence clips have MP3 names only; their property and file names give lengths of 60,
        /// 10, 1 and half a second.
        /// </summary>
        public static string Silence60 => "ApneaStaticTrainer.Resources.Sound.Silence60sec.mp3";

        public static string Silence10 => "ApneaStaticTrainer.Resources.Sound.Silence10sec.mp3";

        public static string Silence1 => "ApneaStaticTrainer.Resources.Sound.Silence1sec.mp3";

        public static string SilenceHalf => "ApneaStaticTrainer.Resources.Sound.SilenceHalfsec.mp3";

        /// <summary>
        /// Like every member here, these are static getters that return the same constant string on
        /// each call.
        /// </summary>
        public static string Beep => "ApneaStaticTrainer.Resources.Sound.Beep.mp3";

        public static string BeepWav => "ApneaStaticTrainer.Resources.Sound.Beep.wav";

        public static string HeartBeat => "ApneaStaticTrainer.Resources.Sound.HeartBeat.mp3";

        public static string HeartBeatWav => "ApneaStaticTrainer.Resources.Sound.HeartBeat.wav";
    }
}
