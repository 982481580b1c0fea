/*
 * Parses and prints a duration string of the form [-]PnYnMnDTnHnMnS. Each part is stored in its
 * own field, and the fields are never normalized. The string constructor wraps every failure in a
 * SamlException. ToString rebuilds a string from the fields, leaving out parts that are zero.
 */
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;



namespace Quatezo.Saml2.Metadata
{
    public class Duration
    {
        private int days;
        private int hours;
        private int minutes;
        private int months;
        private bool negative;
        private decimal seconds;
        private int years;
        public Duration()
        {
        }
        /// <summary>
        /// Trace for "-P1Y2M3DT4H5M6.5S": the sign sets negative, and splitting on 'T' gives
        /// "-P1Y2M3D" and "4H5M6.5S". The date part then yields 1, 2 and 3, and the time part
        /// yields 4, 5 and 6.5. The split is what lets the two 'M' designators mean months and
        /// minutes.
        /// </summary>
        public Duration(string duration)
        {
            // Every exception in this block is rethrown as a SamlException with status
            // FailedToConvertTextToDuration. This includes the ArgumentExceptions below, an index
            // error on input "-", and int.Parse overflow.
            try
            {
                if (string.IsNullOrEmpty(duration))
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, "The '{0}' parameter must be specified.", "duration"), "duration");
                }
                int startPointer = 0;
                if (duration[startPointer] == '-')
                {
                    this.negative = true;
                    ++startPointer;
                }
                if (duration[startPointer] != 'P')
                {
                    throw new ArgumentException("The 'duration' parameter is not formatted correctly.", "duration");
                }
                string[] parts = duration.Split('T');
                // Each regex takes only the first digit run directly before its designator. Other
                // characters in the part are not examined, and missing designators leave their
                // field at 0.
                Match match = new Regex("[0-9]+(?=Y)").Match(parts[0]);
                if (match.Success)
                {
                    this.years = int.Parse(match.Value);
                }
                match = new Regex("[0-9]+(?=M)").Match(parts[0]);
                if (match.Success)
                {
                    this.months = int.Parse(match.Value);
                }
                match = new Regex("[0-9]+(?=D)").Match(parts[0]);
                if (match.Success)
                {
                    this.days = int.Parse(match.Value);
                }
                if (parts.Length > 1)
                {
                    match = new Regex("[0-9]+(?=H)").Match(parts[1]);
                    if (match.Success)
                    {
                        this.hours = int.Parse(match.Value);
                    }
                    match = new Regex("[0-9]+(?=M)").Match(parts[1]);
                    if (match.Success)
                    {
                        this.minutes = int.Parse(match.Value);
                    }
                    match = new Regex("[0-9\\.]+(?=S)").Match(parts[1]);
                    if (match.Success)
                    {
                        // The invariant culture makes '.' the decimal point whatever the current
                        // locale. For example, "6.5" parses to 6.5m.
                        this.seconds = decimal.Parse(match.Value, CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Quatezo.Saml.SamlException(ex, Quatezo.Saml.SamlExceptionStatus.FailedToConvertTextToDuration);
            }
        }
        /// <summary>
        /// The values are stored as given, with no range or sign checks.
        /// </summary>
        public Duration(bool negative, int years, int months, int days, int hours, int minutes, decimal seconds)
        {
            this.negative = negative;
            this.years = years;
            this.months = months;
            this.days = days;
            this.hours = hours;
            this.minutes = minutes;
            this.seconds = seconds;
        }
        /// <summary>
        /// A single leading '-' applies to the whole duration; the fields themselves are printed as
        /// stored.
        /// </summary>
        public override string ToString()
        {
            StringBuilder duration = new StringBuilder();
            if (this.negative)
            {
                duration.Append("-");
            }
            duration.Append("P");
            if (this.years != 0)
            {
                duration.AppendFormat("{0}Y", this.years);
            }
            if (this.months != 0)
            {
                duration.AppendFormat("{0}M", this.months);
            }
            if (this.days != 0)
            {
                duration.AppendFormat("{0}D", this.days);
            }
            // 'T' is written when any time field is non-zero, or when years, months and hours are
            // all 0. Traces: all zero gives "PT0S", days 3 alone gives "P3DT0S", and years 1 alone
            // gives "P1Y".
            if (this.hours != 0 || this.minutes != 0 || this.seconds != 0 ||
                this.years == 0 && this.months == 0 && this.hours == 0)
            {
                duration.Append("T");
            }
            if (this.hours != 0)
            {
                duration.AppendFormat("{0}H", this.hours);
            }
            if (this.minutes != 0)
            {
                duration.AppendFormat("{0}M", this.minutes);
            }
            // Uses the same fallback test as the 'T' above, so a 'T' is never left without a
            // following part.
            if (this.seconds != 0 || this.years == 0 && this.months == 0 && this.hours == 0)
            {
                // A decimal keeps its scale, so 6.50m is written as "6.50S".
                duration.AppendFormat(CultureInfo.InvariantCulture, "{0}S", this.seconds);
            }
            return duration.ToString();
        }
        public int Days { get { return this.days; } set { this.days = value; } }
        public int Hours { get { return this.hours; } set { this.hours = value; } }
        public int Minutes { get { return this.minutes; } set { this.minutes = value; } }
        public int Months { get { return this.months; } set { this.months = value; } }
        public bool Negative { get { return this.negative; } set { this.negative = value; } }
        public decimal Seconds { get { return this.seconds; } set { this.seconds = value; } }
        public int Years { get { return this.years; } set { this.years = value; } }
    }
}
