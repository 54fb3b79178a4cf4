/*
 * Static predicates over the raw text of a form field, each answering true or false without
 * throwing, null included. Most build on IsNumber: IsDigits adds an exact length, IsInRange adds a
 * length cap and an inclusive numeric range, and the IP checks apply IsInRange to each dotted
 * part. The account and event-code checks test characters one by one, and the time and date checks
 * hand the text to DateTime.TryParseExact with the invariant culture.
 */
using System;
using System.Globalization;
using System.Linq;

namespace Amt2k.Core.Helpers
{
    // The rules the screens check before a value is saved to the panel.
    public static class ValidationHelpers
    {
        /// <summary>
        /// Null and empty give false; char.IsDigit accepts any Unicode decimal digit, not only 0 to
        /// 9.
        /// </summary>
        public static bool IsNumber(string value)
        {
            return !string.IsNullOrEmpty(value) && value.All(char.IsDigit);
        }

        /// <summary>
        /// Lets a field be left blank: null or empty is true, anything else must be all digits.
        /// </summary>
        public static bool IsNumericOrEmpty(string value)
        {
            return string.IsNullOrEmpty(value) || IsNumber(value);
        }

        static bool IsDigits(string value, int count)
        {
            return IsNumber(value) && value.Length == count;
        }

        public static bool IsValidFourDigits(string value) { return IsDigits(value, 4); }

        public static bool IsValidSixDigits(string value) { return IsDigits(value, 6); }

        /// <summary>
        /// The five-character cap keeps int.TryParse inside int, and leading zeros pass: "007"
        /// parses to 7 and is in 0 to 9, while "000010" has six characters and fails even though
        /// its value is 10.
        /// </summary>
        static bool IsInRange(string value, int min, int max)
        {
            int number;
            return IsNumber(value) && value.Length <= 5 && int.TryParse(value, out number) && number >= min && number <= max;
        }

        public static bool IsValidOneByte(string value) { return IsInRange(value, 0, 255); }

        public static bool IsValid0at2(string value) { return IsInRange(value, 0, 2); }

        public static bool IsValid0at5(string value) { return IsInRange(value, 0, 5); }

        public static bool IsValid0at6(string value) { return IsInRange(value, 0, 6); }

        public static bool IsValid0at9(string value) { return IsInRange(value, 0, 9); }

        public static bool IsValid0at20(string value) { return IsInRange(value, 0, 20); }

        /// <summary>
        /// Declared as an extension method, so it can also be called as value.IsValid0at99().
        /// </summary>
        public static bool IsValid0at99(this string value) { return IsInRange(value, 0, 99); }

        public static bool IsValid1at99(string value) { return IsInRange(value, 1, 99); }

        public static bool IsValid0at1000(string value) { return IsInRange(value, 0, 1000); }

        // A number of at most two digits (the callers check its range).
        public static bool IsValid0at9Digit(string value) { return IsNumber(value) && value.Length <= 2; }

        /// <summary>
        /// Ports 1 to 65535: "0" and "65536" fail, "80" passes.
        /// </summary>
        public static bool IsValidPort(string value) { return IsInRange(value, 1, 65535); }

        public static bool IsValidTelephone(string value)
        {
            // Null and empty count as valid; otherwise at most 20 digits.
            return IsNumericOrEmpty(value) && (value == null || value.Length <= 20);
        }

        // Contact-ID account: four characters, digits 0 to 9 and letters B to F.
        public static bool IsValidAccount(string value)
        {
            // Upper-casing first lets b to f pass as well; A and a fail.
            return value != null && value.Length == 4 && value.ToUpperInvariant().All(c => char.IsDigit(c) || (c >= 'B' && c <= 'F'));
        }

        public static bool IsValidEventCode(string value)
        {
            // Uri.IsHexDigit takes 0 to 9, A to F and a to f, one to three of them, so "1A" and
            // "e3f" pass here although A fails the three-character check below.
            return !string.IsNullOrEmpty(value) && value.Length <= 3 && value.All(Uri.IsHexDigit);
        }

        public static bool IsValidEventCode3Digits(string value)
        {
            // Exactly three characters, 0 to 9 or B to F after upper-casing: "13b" passes, "13A"
            // fails.
            return value != null && value.Length == 3 && value.ToUpperInvariant().All(c => char.IsDigit(c) || (c >= 'B' && c <= 'F'));
        }

        public static bool IsValidIPAddress2(string value)
        {
            var parts = (value ?? string.Empty).Split('.');
            return parts.Length == 4 && parts.All(p => IsInRange(p, 0, 255) && p.Length <= 3);
        }

        public static bool IsValidIPAddress(string value) { return IsValidIPAddress2(value); }

        public static bool IsLocalIPAddress(string value)
        {
            if (!IsValidIPAddress2(value))
                return false;
            var octets = value.Split('.').Select(int.Parse).ToArray();
            return octets[0] == 10 || octets[0] == 127 || (octets[0] == 192 && octets[1] == 168) || (octets[0] == 172 && octets[1] >= 16 && octets[1] <= 31);
        }

        static bool IsDateTime(string value, string format)
        {
            DateTime parsed;
            // The whole text must match the format, so "12:30" is a valid hour and "12:30:00" is
            // not; "25:00" fails, and a null value gives false.
            return DateTime.TryParseExact(value, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out parsed);
        }

        public static bool IsValidHour(string value) { return IsDateTime(value, "HH:mm"); }

        public static bool IsValidHourAmt8000(string value) { return IsDateTime(value, "HH:mm:ss"); }

        public static bool IsValidDate(string value) { return IsDateTime(value, "dd/MM/yyyy"); }

        // Day and month of a leap year, so that 29/02 is a date.
        public static bool IsValidDateWithoutYear(string value) { return IsDateTime(value + "/2000", "dd/MM/yyyy"); }
    }
}
