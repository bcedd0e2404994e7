/*
 * xUnit tests for SerialNumber. Most read a single packages.xml, opened by a relative path from
 * the test run's working directory. GetSerialType is tested on in-memory lists and the other
 * methods through file paths. They cover validity per serial type, whether a serial could be a
 * past one, and the lookup of the earlier release Id in a package group. The expected values spell
 * out the rules on box count, box lengths, prefixes, letters and years.
 */
using System.Collections.Generic;
using Xunit;

namespace JudgeInfoLib.Tests
{
    public class SerialNumberTests
    {
        // The one list serves as both the old and the current package list.
        private const string Xml = "packages.xml";
        private readonly SerialNumber Serial_Number = new SerialNumber();

        [Fact]
        public void GetSerialTypeTakesTheFirstListHoldingTheId()
        {
            List<string> OldStdbIds = new List<string> { "113", "601" };
            List<string> NowStdbIds = new List<string> { "601", "701" };
            // Membership alone does not decide the type: 113 is in the old list yet gets 2, and
            // 601, in both lists, gets 4.
            Assert.Equal(1, SerialNumber.GetSerialType("134", OldStdbIds, NowStdbIds));
            Assert.Equal(2, SerialNumber.GetSerialType("113", OldStdbIds, NowStdbIds));
            Assert.Equal(3, SerialNumber.GetSerialType("101", OldStdbIds, NowStdbIds));
            Assert.Equal(4, SerialNumber.GetSerialType("601", OldStdbIds, NowStdbIds));
            Assert.Equal(5, SerialNumber.GetSerialType("701", OldStdbIds, NowStdbIds));
            // A null Id, an empty Id and an Id outside every rule all give -1.
            Assert.Equal(-1, SerialNumber.GetSerialType(null, OldStdbIds, NowStdbIds));
            Assert.Equal(-1, SerialNumber.GetSerialType("", OldStdbIds, NowStdbIds));
            Assert.Equal(-1, SerialNumber.GetSerialType("999", OldStdbIds, NowStdbIds));
        }

        /// <summary>
        /// Per the rows: type 1 accepts an empty serial for 134. For 113, type 2 accepts 61234 but
        /// refuses a leading 5, a sixth digit or a letter. Type 3 accepts 971234 for 101 but not
        /// 991234, nor 811234 for 114. Type 0 refuses a serial that type 2 accepts.
        /// </summary>
        [Theory]
        [InlineData("134", "", 1, true)]
        [InlineData("113", "61234", 2, true)]
        [InlineData("113", "51234", 2, false)]
        [InlineData("113", "612345", 2, false)]
        [InlineData("113", "6123A", 2, false)]
        [InlineData("101", "971234", 3, true)]
        [InlineData("101", "991234", 3, false)]
        [InlineData("114", "811234", 3, false)]
        [InlineData("113", "61234", 0, false)]
        public void IsValidSerialNumberChecksOneBoxByType(string Id, string Serial, int SerialType, bool Expected)
        {
            Assert.Equal(Expected, Serial_Number.IsValidSerialNumber(Id, Xml, Xml, Serial, SerialType));
        }

        /// <summary>
        /// Each failing row changes one thing in a passing serial: the first box, the two-digit
        /// start of the second box, the box lengths, or the case or letter that begins the third
        /// box.
        /// </summary>
        [Theory]
        [InlineData("602", "MA01:0712345:C123", true)]
        [InlineData("602", "MA02:0712345:C123", false)]
        [InlineData("602", "MA01:0612345:C123", false)]
        [InlineData("602", "MA01:071234:C1234", false)]
        [InlineData("602", "MA01:0712345:c123", false)]
        [InlineData("602", "MA01:0712345:P123", false)]
        [InlineData("201", "DR28:0612345:C123", true)]
        [InlineData("157", "MC57:0412345:C123", true)]
        [InlineData("157", "MC57:0512345:C123", false)]
        [InlineData("167", "MX67:1121234:C123", true)]
        [InlineData("167", "MX67:1131234:C123", false)]
        public void IsValidSerialNumberChecksThreeBoxesAgainstTheOldList(string Id, string Serial, bool Expected)
        {
            Assert.Equal(Expected, Serial_Number.IsValidSerialNumber(Id, Xml, Xml, Serial, 4));
        }

        [Fact]
        public void IsValidSerialNumberChecksNeoTypeAgainstTheCurrentList()
        {
            // The serial is built in the '-' form and turned into the ':' form that the type-5
            // check reads, matching the split Program applies.
            string Serial = new NeoSerialNumber().Add2CharsAsCheckDigit("AB12-0000289-05").Replace('-', ':');
            Assert.True(Serial_Number.IsValidSerialNumber("701", Xml, Xml, Serial, 5));
            // 702 differs in Nendo and 703 in GroupNo.
            Assert.False(Serial_Number.IsValidSerialNumber("702", Xml, Xml, Serial, 5));
            Assert.False(Serial_Number.IsValidSerialNumber("703", Xml, Xml, Serial, 5));
            // Spoiling the last check character refuses the serial even for the matching Id.
            Assert.False(Serial_Number.IsValidSerialNumber("701", Xml, Xml, NeoSerialNumberTests.ChangeChar(Serial, Serial.Length - 1), 5));
        }

        [Fact]
        public void CouldBePastSerialNumberNeedsTheGroupNoAndAPThirdBox()
        {
            Assert.True(Serial_Number.CouldBePastSerialNumber("602", "MA01:0512345:P123", Xml));
            // Changing the third box's 'P' to 'C', or "MA01" to "MB01", refuses the serial on its
            // own.
            Assert.False(Serial_Number.CouldBePastSerialNumber("602", "MA01:0512345:C123", Xml));
            Assert.False(Serial_Number.CouldBePastSerialNumber("602", "MB01:0512345:P123", Xml));
        }

        [Fact]
        public void GetPassedReleaseIdFindsTheEarlierPackageOfTheGroup()
        {
            // Arguments are the Id, the current serial, the past serial and the list; a past
            // serial from 05 against a current one from 07 returns 601, the earlier package.
            Assert.Equal("601", Serial_Number.GetPassedReleaseId("602", "MA01:0712345:C123", "MA01:0512345:C123", Xml));
            // "97" is 1997, before 2005, and "99" is 1999, before 2005.
            Assert.Equal("600", Serial_Number.GetPassedReleaseId("601", "MA01:0512345:C123", "MA01:9712345:C123", Xml));
            // Null is expected when the past serial's year comes after the current one's, whether
            // both are 20xx, as here, or 2005 against 1999 on the next line.
            Assert.Null(Serial_Number.GetPassedReleaseId("601", "MA01:0512345:C123", "MA01:0712345:C123", Xml));
            Assert.Null(Serial_Number.GetPassedReleaseId("599", "MA01:9912345:C123", "MA01:0512345:C123", Xml));
            // The current serial must fit the inserted media, and the last five digits must match.
            Assert.Null(Serial_Number.GetPassedReleaseId("602", "MA01:0612345:C123", "MA01:0512345:C123", Xml));
            Assert.Null(Serial_Number.GetPassedReleaseId("602", "MA01:0712345:C123", "MA01:0554321:C123", Xml));
        }
    }
}
