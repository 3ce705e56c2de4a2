/*
 * Holds a start configuration and a list of rest and hold sessions, plus readable summary lines
 * derived from the sessions. The summary is rebuilt only when the Sessions property is assigned,
 * through the setter or the two-argument constructor. Adding to or changing the existing list
 * leaves the summary stale.
 */
using System.Collections.Generic;
using System.Text;

namespace ApneaStaticTrainer.Model
{
    public class SerializableData
    {
        #region Fields
        private StartConfiguration _startConfiguration;
        private List<Session> _sessions = new List<Session>();
        private List<string> _programmSummary = new List<string>();
        #endregion Fields

        #region CTor
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to rebuild instances from the
        /// history file.
        /// </summary>
        public SerializableData()
        {
        }

        public SerializableData(StartConfiguration startConfiguration, IEnumerable<Session> sessions)
        {
            _startConfiguration = startConfiguration;
            Sessions = new List<Session>(sessions);
        }
        #endregion CTor
        public StartConfiguration StartConfiguration
        {
            get { return _startConfiguration; }
            set { _startConfiguration = value; }
        }

        public List<Session> Sessions
        {
            get { return _sessions; }
            set
            {
                _sessions = value;
                UpdateProgrammSummary();
            }
        }
        public List<string> ProgrammSummary
        {
            get { return _programmSummary; }
            set { _programmSummary = value; }
        }

        /// <summary>
        /// Sessions are read in pairs: an even index is the rest and the next index is the hold.
        /// Each pair adds one summary line to a cleared summary.
        /// </summary>
        private void UpdateProgrammSummary()
        {
            ProgrammSummary.Clear();
            StringBuilder sb = new StringBuilder();
            // Requires an even session count, because Sessions[i + 1] is read on every pass.
            for (int i = 0; i < Sessions.Count; i += 2)
            {
                sb.Clear();
                sb.AppendFormat("{0} RESTING, {1} APNEA ", ToMinSecString(Sessions[i].Duration),
                    ToMinSecString(Sessions[i + 1].Duration));
                ProgrammSummary.Add(sb.ToString());
            }
        }
        private string ToMinSecString(int duration)
        {
            // For example, 95 seconds gives 1 minute and 35 seconds, printed as 1' 35''. 45
            // seconds has no minutes and prints as 45''.
            int minutes = duration / 60;
            int seconds = duration % 60;

            string format = "{0}' {1}''";
            if (minutes == 0)
            {
                format = "{1}''";
            }
            return string.Format(format, minutes, seconds);
        }
    }
}
