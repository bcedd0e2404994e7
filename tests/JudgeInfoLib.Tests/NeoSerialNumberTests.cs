/*
 * xUnit tests for NeoSerialNumber. They build serials with Add2CharsAsCheckDigit and split them on
 * '-'. They check that the check characters refuse a changed symbol, that the second part yields
 * the expiry year and month, and that the first part decides the license count. ChangeChar is
 * shared with SerialNumberTests to spoil a serial at one position.
 */
using Xunit;

namespace JudgeInfoLib.Tests
{
    public class NeoSerialNumberTests
    {
        private readonly NeoSerialNumber Neo_Serial = new NeoSerialNumber();

        /// <summary>
        /// Puts another symbol at Index, for serials that must be refused.
        /// </summary>
        internal static string ChangeChar(string Serial, int Index)
        {
            // Swapping in '1' for '0' and '0' for anything else always gives a different symbol,
            // so the result differs from the input exactly at Index.
            char Other = (Serial[Index] == '0') ? '1' : '0';
            return Serial.Substring(0, Index) + Other + Serial.Substring(Index + 1);
        }

        private string[] MakeParts(string Body)
        {
            // The check characters are appended before splitting, so the getters see the parts of
            // a complete serial.
            return Neo_Serial.Add2CharsAsCheckDigit(Body).Split('-');
        }

        [Fact]
        public void Add2CharsAsCheckDigitAppendsTwoCheckChars()
        {
            // The body comes back upper-cased with two characters added, and a malformed body
            // yields a one-character result rather than an exception.
            Assert.Equal("AB12-0000289-05C2", Neo_Serial.Add2CharsAsCheckDigit("ab12-0000289-05"));
            // The second part is one character short.
            Assert.Equal("I", Neo_Serial.Add2CharsAsCheckDigit("AB12-000028-05"));
        }

        [Fact]
        public void IsInputSerialNumberValidRefusesAnyChangedChar()
        {
            string Serial = Neo_Serial.Add2CharsAsCheckDigit("AB12-0000289-05");
            Assert.True(Neo_Serial.IsInputSerialNumberValid(Serial.Split('-')));
            Assert.False(Neo_Serial.IsInputSerialNumberValid(ChangeChar(Serial, Serial.Length - 2).Split('-')));
            Assert.False(Neo_Serial.IsInputSerialNumberValid(ChangeChar(Serial, Serial.Length - 1).Split('-')));
            // Index 6 lies inside the second part, so a changed body character fails just as a
            // changed check character does.
            Assert.False(Neo_Serial.IsInputSerialNumberValid(ChangeChar(Serial, 6).Split('-')));
        }

        [Fact]
        public void GetExpiringYearAndMonthReadTheSecondPart()
        {
            string[] Parts = MakeParts("AB12-0000289-05");
            Assert.Equal(2028, Neo_Serial.GetExpiringYear(Parts));
            Assert.Equal(9, Neo_Serial.GetExpiringMonth(Parts));
            // A non-digit among the year characters gives 0 and an out-of-range month gives -1.
            Assert.Equal(0, Neo_Serial.GetExpiringYear(MakeParts("AB12-00002A9-05")));
            // 'F' stands for 13.
            Assert.Equal(-1, Neo_Serial.GetExpiringMonth(MakeParts("AB12-000028F-05")));
        }

        [Fact]
        public void GetLicenseCountIsZeroForOnlyFreeItems()
        {
            Assert.Equal(5, Neo_Serial.GetLicenseCount(MakeParts("AB12-0000289-05")));
            // With "0212" as the first part the count is 0 where "AB12" gives 5;
            // IsOnlyFreeLicenseItem takes the first part on its own, as the next two asserts show.
            Assert.Equal(0, Neo_Serial.GetLicenseCount(MakeParts("0212-0000289-05")));
            Assert.True(Neo_Serial.IsOnlyFreeLicenseItem("0312"));
            Assert.False(Neo_Serial.IsOnlyFreeLicenseItem("0412"));
        }
    }
}
