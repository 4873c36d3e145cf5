using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Braravex.Utility.Validation
{
    /// <summary>
    /// The rules of the sign-up and login forms. Null is never valid.
    /// </summary>
    public static class ValidationUtility
    {
        private const int DEFAULT_MIN_PASSWORD_LENGTH = 5;
        private const int DEFAULT_MAX_PASSWORD_LENGTH = 25;

        private static readonly Regex EMAIL_PATTERN = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s.]{2,}$");

        /// <summary>
        /// Length between min and max, both included.
        /// </summary>
        public static bool IsStringLengthValid(string text, int minLength, int maxLength)
        {
            return text != null && text.Length >= minLength && text.Length <= maxLength;
        }

        /// <summary>
        /// The bounds default to those of the sign-up form (5 to 25), so login checks the same rule.
        /// </summary>
        public static bool IsPasswordValid(string password, int minLength = DEFAULT_MIN_PASSWORD_LENGTH, int maxLength = DEFAULT_MAX_PASSWORD_LENGTH)
        {
            return IsStringLengthValid(password, minLength, maxLength);
        }

        /// <summary>
        /// One '@' with a name before it and a domain with a dot after it, no spaces.
        /// </summary>
        public static bool IsEmailAddressValid(string email)
        {
            return email != null && EMAIL_PATTERN.IsMatch(email);
        }

        /// <summary>
        /// A real date written day, month, year with the separator ("5.3.1990" or "05.03.1990"),
        /// not in the future, at least minAge years before today.
        /// </summary>
        public static bool IsValidBirthday(string text, char separator, int minAge)
        {
            if (text == null)
            {
                return false;
            }

            string[] parts = text.Split(separator);
            int day, month, year;
            if (parts.Length != 3 || parts[2].Length != 4 ||
                !int.TryParse(parts[0], NumberStyles.None, CultureInfo.InvariantCulture, out day) ||
                !int.TryParse(parts[1], NumberStyles.None, CultureInfo.InvariantCulture, out month) ||
                !int.TryParse(parts[2], NumberStyles.None, CultureInfo.InvariantCulture, out year))
            {
                return false;
            }

            if (year < 1 || month < 1 || month > 12 || day < 1 || day > DateTime.DaysInMonth(year, month))
            {
                return false;
            }

            DateTime birthday = new DateTime(year, month, day);
            DateTime today = DateTime.Today;
            return birthday <= today && birthday <= today.AddYears(-minAge);
        }
    }
}
