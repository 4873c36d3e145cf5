/*
 * Pins down, with xUnit facts, what ValidationUtility must return for sign-up and login input:
 * inclusive length bounds, a password range, an email shape, and a birthday that is a real
 * day-month-year date old enough. Each fact calls the static checks directly with fixed strings.
 * The exception is the birthday fact, which builds its two boundary strings from today's date so
 * they sit on the cutoff whenever the tests run.
 */
using System;
using Braravex.Utility.Validation;
using Xunit;

namespace Braravex.Tests
{
    /// <summary>
    /// The rules PnlCreateUser and PnlLogin apply, with the bounds they pass.
    /// </summary>
    public class ValidationTests
    {
        [Fact]
        public void SignUpFieldsKeepTheirLengthBounds()
        {
            // Both ends are inclusive: with bounds 3 and 10, lengths 3 and 10 pass while 2 and 11
            // fail.
            Assert.False(ValidationUtility.IsStringLengthValid("ab", 3, 10));
            Assert.True(ValidationUtility.IsStringLengthValid("abc", 3, 10));
            Assert.True(ValidationUtility.IsStringLengthValid("abcdefghij", 3, 10));
            Assert.False(ValidationUtility.IsStringLengthValid("abcdefghijk", 3, 10));
            // Null must yield false rather than throw.
            Assert.False(ValidationUtility.IsStringLengthValid(null, 2, 30));

            // Login checks passwords with the sign-up bounds, 5 to 25.
            Assert.False(ValidationUtility.IsPasswordValid("1234"));
            // The one-argument overload must act as if given 5 and 25, which the explicit call
            // below checks at the upper end.
            Assert.True(ValidationUtility.IsPasswordValid("12345"));
            Assert.True(ValidationUtility.IsPasswordValid(new string('x', 25), 5, 25));
            Assert.False(ValidationUtility.IsPasswordValid(new string('x', 26)));
        }

        [Fact]
        public void EmailNeedsANameAtADomainWithADot()
        {
            Assert.True(ValidationUtility.IsEmailAddressValid("anna.muster@example.ch"));
            Assert.False(ValidationUtility.IsEmailAddressValid("anna.muster@example"));
            Assert.False(ValidationUtility.IsEmailAddressValid("@example.ch"));
            Assert.False(ValidationUtility.IsEmailAddressValid("anna muster@example.ch"));
            Assert.False(ValidationUtility.IsEmailAddressValid("anna@@example.ch"));
            Assert.False(ValidationUtility.IsEmailAddressValid(""));
        }

        [Fact]
        public void BirthdayMustBeARealDateAtLeastEighteenYearsAgo()
        {
            DateTime eighteenYearsAgo = DateTime.Today.AddYears(-18);
            // Day and month are joined without leading zeros, so the parser must accept one-digit
            // parts as well as padded ones.
            string exactly18 = eighteenYearsAgo.Day + "." + eighteenYearsAgo.Month + "." + eighteenYearsAgo.Year;
            DateTime dayLater = eighteenYearsAgo.AddDays(1);
            string oneDayShort = dayLater.Day + "." + dayLater.Month + "." + dayLater.Year;

            Assert.True(ValidationUtility.IsValidBirthday("5.3.1990", '.', 18));
            Assert.True(ValidationUtility.IsValidBirthday("05.03.1990", '.', 18));
            Assert.True(ValidationUtility.IsValidBirthday(exactly18, '.', 18));
            // Someone turning 18 tomorrow is still too young, so the age check must compare whole
            // dates, not just years.
            Assert.False(ValidationUtility.IsValidBirthday(oneDayShort, '.', 18));
            // February 31 must fail as no real date, and a missing year or another separator and
            // order must fail too.
            Assert.False(ValidationUtility.IsValidBirthday("31.2.1990", '.', 18));
            Assert.False(ValidationUtility.IsValidBirthday("5.3.", '.', 18));
            Assert.False(ValidationUtility.IsValidBirthday("1990-03-05", '.', 18));
        }
    }
}
