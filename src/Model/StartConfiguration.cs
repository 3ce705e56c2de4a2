/*
 * Holds the six integer settings of a training run and reports each change in two ways: every
 * setter raises PropertyChanged for its own name and then the parameterless InitialPropertyChanged
 * event. ValidateStartingParameters checks that the rest time stays non-negative through the last
 * loop and records the outcome in Invalid, which is left out of XML serialization and does not
 * raise InitialPropertyChanged.
 */
using System;
using System.Xml.Serialization;

namespace ApneaStaticTrainer.Model
{
    public class StartConfiguration : System.ComponentModel.INotifyPropertyChanged
    {
        int _intro;
        int _initialBreathHold;
        int _increaseHoldStep;
        int _initialRestTime;
        int _decreaseRestStep;
        int _loops;
        bool _invalid = false;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raised after any of the six settings is assigned, even to its current value, so a
        /// listener can react to every edit without checking property names.
        /// </summary>
        public event EventHandler InitialPropertyChanged;

        public int Intro
        {
            get { return _intro; }
            set
            {
                _intro = value;
                RaisePropertyChanged("Intro");
                RaiseInitialPropertyChanged();
            }
        }

        public int InitialBreathHold
        {
            get { return _initialBreathHold; }
            set
            {
                _initialBreathHold = value;
                RaisePropertyChanged("InitialBreathHold");
                RaiseInitialPropertyChanged();
            }
        }

        public int IncreaseHoldStep
        {
            get { return _increaseHoldStep; }
            set
            {
                _increaseHoldStep = value;
                RaisePropertyChanged("IncreaseHoldStep");
                RaiseInitialPropertyChanged();
            }
        }

        public int InitialRestTime
        {
            get { return _initialRestTime; }
            set
            {
                _initialRestTime = value;
                RaisePropertyChanged("InitialRestTime");
                RaiseInitialPropertyChanged();
            }
        }

        public int DecreaseRestStep
        {
            get { return _decreaseRestStep; }
            set
            {
                _decreaseRestStep = value;
                RaisePropertyChanged("DecreaseRestStep");
                RaiseInitialPropertyChanged();
            }
        }

        public int Loops
        {
            get { return _loops; }
            set
            {
                _loops = value;
                RaisePropertyChanged("Loops");
                RaiseInitialPropertyChanged();
            }
        }

        [XmlIgnore]
        public bool Invalid
        {
            get { return _invalid; }
            // Only ValidateStartingParameters sets this, so it stays stale after a setting changes
            // until validation runs again.
            private set
            {
                _invalid = value;
                RaisePropertyChanged("Invalid");
            }
        }

        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        private void RaiseInitialPropertyChanged()
        {
            if (this.InitialPropertyChanged != null)
                this.InitialPropertyChanged(this, new EventArgs());
        }

        /// <summary>
        /// Assigns through the setters, so one copy raises six PropertyChanged and six
        /// InitialPropertyChanged events, and Invalid is left unchanged.
        /// </summary>
        public void CopyFrom(StartConfiguration startConfiguration)
        {
            Intro = startConfiguration.Intro;
            InitialBreathHold = startConfiguration.InitialBreathHold;
            IncreaseHoldStep = startConfiguration.IncreaseHoldStep;
            InitialRestTime = startConfiguration.InitialRestTime;
            DecreaseRestStep = startConfiguration.DecreaseRestStep;
            Loops = startConfiguration.Loops;
        }

        public bool ValidateStartingParameters()
        {
            // Rest shrinks by DecreaseRestStep for each loop after the first, e.g. 120 - (8 - 1) *
            // 15 = 15 is valid while 100 - (8 - 1) * 15 = -5 is not; with Loops at 0 the step is
            // added back instead.
            var validLastRestTime = InitialRestTime - ((Loops - 1) * DecreaseRestStep);
            Invalid = !(validLastRestTime >= 0);
            return validLastRestTime >= 0;
        }
    }
}
