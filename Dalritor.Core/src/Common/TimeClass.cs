/*
 * Holds a time of day counted in seconds, exposes its hours, minutes and seconds, and formats or
 * parses it as HH:mm:ss.
 */
using System;
using System.Text.RegularExpressions;

namespace Dalritor.Core.Common
{
    public class TimeClass
    {
        private readonly DateTime _dateTime;

        /// <summary>
        /// The seconds are added to DateTime's minimum value, so they must not be negative. Whole
        /// days drop out of Hour, Minute and Second, so 90000 seconds reads as 01:00:00.
        /// </summary>
        public TimeClass(double seconds)
        {
            _dateTime = new DateTime().AddSeconds(seconds);
        }

        public int Hour
        {
            get { return _dateTime.Hour; }
        }

        public int Minute
        {
            get { return _dateTime.Minute; }
        }

        public int Second
        {
            get { return _dateTime.Second; }
        }
        /// <summary>
        /// Rebuilt from the time-of-day parts, so fractions of a second and whole days are lost: a
        /// value built from 90000 gives 3600.
        /// </summary>
        public double TotalSeconds
        {
            get { return _dateTime.Second + _dateTime.Minute * 60 + _dateTime.Hour * 3600; }
        }

        public override string ToString()
        {
            return _dateTime.ToString("HH:mm:ss");
        }

        /// <summary>
        /// A null or empty string counts as success and leaves the result null. Any other text must
        /// contain an h:mm-like pattern somewhere, and DateTime.TryParse with the current culture
        /// then supplies the parts, ignoring any date. Example: "7:05" gives 25500 seconds.
        /// </summary>
        public static bool TryParse(string s, out TimeClass timeClass)
        {
            timeClass = null;
            if (string.IsNullOrEmpty(s))
                return true;
            var time = new Regex(@"\d\d?:\d\d?(:\d\d?)?");
            if (!time.IsMatch(s))
                return false;
            DateTime result;
            if (!DateTime.TryParse(s, out result))
                return false;
            timeClass = new TimeClass(result.Second + result.Minute * 60 + result.Hour * 3600);
            return true;
        }
    }
}
