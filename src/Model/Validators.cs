/*
 * Two WPF ValidationRule types for text input. LoopsCountValidator accepts an integer from Min to
 * Max inclusive, and NonNegativeValidator accepts any integer of zero or more. Both parse
 * value.ToString() with Int32.TryParse, which uses the current culture rather than the cultureInfo
 * argument.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;

namespace ApneaStaticTrainer.Model
{
    public class LoopsCountValidator : ValidationRule
    {
        /// <summary>
        /// Both bounds default to 0, so unless Min and Max are set, only 0 passes.
        /// </summary>
        private int _min;
        private int _max;

        #region Properties
        public int Min
        {
            get { return _min; }
            set { _min = value; }
        }
        public int Max
        {
            get { return _max; }
            set { _max = value; }
        }

        #endregion Properties
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            int val = 0;
            ValidationResult result = new ValidationResult(true, null);

            if (!(Int32.TryParse(value.ToString(), out val)))
            {
                result = new ValidationResult(false, "Illegal characters");
            }

            // A failed parse leaves val at 0, so this check still runs. With Min 1 and Max 10, the
            // text abc ends with the range message, not "Illegal characters".
            if ((val < this.Min) || (val > this.Max))
            {
                result = new ValidationResult(false,
                  "Please enter loops count in range " + this.Min + " - " + this.Max + ".");
            }

            return result;
        }
    }

    public class NonNegativeValidator : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            ValidationResult result = new ValidationResult(true, null);

            int val = 0;

            if (!(Int32.TryParse(value.ToString(), out val)))
            {
                result = new ValidationResult(false, "Illegal characters");
            }

            // Zero passes this check. A failed parse also leaves val at 0, so the "Illegal
            // characters" result stands for that input.
            if ((val < 0))
            {
                result = new ValidationResult(false,
                  "Please enter positive number");
            }

            return result;
        }
    }

}
