/*
 * Table-driven checks of the static ValidationHelpers predicates. Each case passes one string and
 * expects true or false, so the cases pin the edges of each rule, such as lengths, numeric ranges
 * and which hex letters are allowed.
 */
using Amt2k.Core.Helpers;
using Xunit;

namespace Amt2k.Tests
{
    public class ValidationTests
    {
        [Theory]
        [InlineData("192.168.1.1", true)]
        [InlineData("0.0.0.0", true)]
        [InlineData("256.1.1.1", false)]
        [InlineData("192.168.1", false)]
        [InlineData("192.168.1.a", false)]
        [InlineData("", false)]
        [InlineData(null, false)]
        public void IpAddresses(string ip, bool valid)
        {
            Assert.Equal(valid, ValidationHelpers.IsValidIPAddress(ip));
            // Both IP validators must give the same answer for every row, null and the empty
            // string included.
            Assert.Equal(valid, ValidationHelpers.IsValidIPAddress2(ip));
        }

        [Theory]
        [InlineData("10.0.0.5", true)]
        [InlineData("172.16.0.1", true)]
        [InlineData("172.32.0.1", false)]
        [InlineData("192.168.0.10", true)]
        [InlineData("8.8.8.8", false)]
        public void LocalAddresses(string ip, bool local) => Assert.Equal(local, ValidationHelpers.IsLocalIPAddress(ip));

        /// <summary>
        /// Accounts must have exactly four characters; three and five are refused. B, C, D and F
        /// pass where A does not.
        /// </summary>
        [Theory]
        [InlineData("1234", true)]
        [InlineData("BCDF", true)]
        [InlineData("12A4", false)] // A stands for 0 on the wire and is not typed
        [InlineData("123", false)]
        [InlineData("12345", false)]
        public void Accounts(string account, bool valid) => Assert.Equal(valid, ValidationHelpers.IsValidAccount(account));

        /// <summary>
        /// The rows bound the range: 0 and 65536 are refused, 65535 passes, and a letter anywhere
        /// fails.
        /// </summary>
        [Theory]
        [InlineData("9009", true)]
        [InlineData("65535", true)]
        [InlineData("0", false)]
        [InlineData("65536", false)]
        [InlineData("90a9", false)]
        public void Ports(string port, bool valid) => Assert.Equal(valid, ValidationHelpers.IsValidPort(port));

        [Fact]
        public void NumberRanges()
        {
            Assert.True(ValidationHelpers.IsValidOneByte("255"));
            Assert.False(ValidationHelpers.IsValidOneByte("256"));
            Assert.False(ValidationHelpers.IsValid1at99("0"));
            // IsValid0at99 is an extension method, so it is called on the string itself.
            Assert.True("99".IsValid0at99());
            Assert.False(ValidationHelpers.IsValid0at20("21"));
            Assert.False(ValidationHelpers.IsValid0at1000("-1"));
            // The empty string separates the two checks: IsNumericOrEmpty accepts it and IsNumber
            // does not.
            Assert.True(ValidationHelpers.IsNumericOrEmpty(""));
            Assert.False(ValidationHelpers.IsNumber(""));
            Assert.True(ValidationHelpers.IsValidFourDigits("0123"));
            Assert.False(ValidationHelpers.IsValidFourDigits("123"));
            Assert.False(ValidationHelpers.IsValidSixDigits("12345a"));
        }

        [Fact]
        public void TelephonesAndEventCodes()
        {
            Assert.True(ValidationHelpers.IsValidTelephone("01234567890123456789"));
            // Twenty digits is the longest number accepted. Twenty-one digits, or a dash, is
            // refused.
            Assert.False(ValidationHelpers.IsValidTelephone("012345678901234567890"));
            Assert.False(ValidationHelpers.IsValidTelephone("12-34"));
            Assert.True(ValidationHelpers.IsValidEventCode("1A3"));
            Assert.False(ValidationHelpers.IsValidEventCode("1G3"));
            Assert.True(ValidationHelpers.IsValidEventCode3Digits("1B3"));
            // The plain event code takes hex letters but refuses G. The three-digit variant
            // refuses A while taking B.
            Assert.False(ValidationHelpers.IsValidEventCode3Digits("1A3"));
        }

        /// <summary>
        /// Both rows drive all four validators with one expected flag, so every value in the second
        /// row must fail on its own: hour 24, minute 60, 31 February and day 32.
        /// </summary>
        [Theory]
        [InlineData("10:25", "10:25:32", "17/03/2016", "17/03", true)]
        [InlineData("24:00", "10:60:00", "31/02/2016", "32/01", false)]
        public void HoursAndDates(string hour, string hour8000, string date, string dayMonth, bool valid)
        {
            Assert.Equal(valid, ValidationHelpers.IsValidHour(hour));
            Assert.Equal(valid, ValidationHelpers.IsValidHourAmt8000(hour8000));
            Assert.Equal(valid, ValidationHelpers.IsValidDate(date));
            Assert.Equal(valid, ValidationHelpers.IsValidDateWithoutYear(dayMonth));
        }
    }
}
