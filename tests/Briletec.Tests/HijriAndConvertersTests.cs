/*
 * Checks the HijriDate conversion and the value converters the list pages use, all on one fixed
 * evening timestamp so the expected Hijri day, month and year stay stable. The converters are
 * called directly with a null target type and parameter.
 */
using System;
using System.Globalization;
using Briletec.Helper;
using HijriDate;
using Xamarin.Forms;
using Xunit;

namespace Briletec.Tests
{
    /// <summary>JOBS 26: Hijri dates and the converters that the lists show them through.</summary>
    public class HijriAndConvertersTests
    {
        /// <summary>
        /// The evening hour lets the 12-hour format check below see PM.
        /// </summary>
        static readonly DateTime Ashura = new DateTime(2024, 7, 16, 19, 30, 0);

        [Fact]
        public void HijriDateHasDayMonthYearAndArabicForms()
        {
            var date = new HijriDateClass().getHijriDate(Ashura);
            Assert.Equal((10, "Muharrum-ul-Haram", 1446), (date.Day, date.Month, date.Year));
            Assert.Equal("١٠", date.ArabicDay);
            Assert.Equal("١٤٤٦", date.ArabicYear);
            Assert.Equal("محرم الحرام", date.ArabicMonth);
        }

        [Fact]
        public void PassAndTrailConvertersShowHijriParts()
        {
            // Each of the first three converters returns one part: the day as an int, the month
            // name and the year as an int. DatetimeToHijri joins them as "10 Muharrum-ul-Haram,
            // 1446", and TrailTimeConverter drops the space after the comma and appends a time
            // after " - ".
            Assert.Equal(10, new DatetimeToPassDateConverter().Convert(Ashura, null, null, CultureInfo.InvariantCulture));
            Assert.Equal("Muharrum-ul-Haram", new PassMonthConverter().Convert(Ashura, null, null, CultureInfo.InvariantCulture));
            Assert.Equal(1446, new DateTimeToTimeConverter().Convert(Ashura, null, null, CultureInfo.InvariantCulture));
            Assert.Equal("10 Muharrum-ul-Haram, 1446", new DatetimeToHijri().Convert(Ashura, null, null, CultureInfo.InvariantCulture));
            Assert.StartsWith("10 Muharrum-ul-Haram,1446 - ", (string)new TrailTimeConverter().Convert(Ashura, null, null, CultureInfo.InvariantCulture));
        }

        [Fact]
        public void NotificationDateAndColourFollowToday()
        {
            // Only the tail is asserted, so the form of the month name is not pinned; the time is
            // in 12-hour form with AM/PM.
            Assert.EndsWith(" 16, 2024 - 07:30 PM", (string)new DateTImeToNormalDate().Convert(Ashura, null, null, CultureInfo.InvariantCulture));
            var colour = new DateTimeToColorConverter();
            // An item dated today gets the highlight colour, and any other day gets the light
            // grey.
            Assert.Equal(Color.FromHex("#f9cbe8"), colour.Convert(DateTime.Now, null, null, null));
            Assert.Equal(Color.FromHex("#f2f2f2"), colour.Convert(Ashura, null, null, null));
        }

        [Fact]
        public void StatusColoursAndShortNames()
        {
            var status = new StatusToColorConverter();
            Assert.Equal(Color.FromHex("#e60000"), status.Convert("Open", null, null, null));
            Assert.Equal(Color.FromHex("#e2af00"), status.Convert("In Progress", null, null, null));
            Assert.Equal(Color.FromHex("#A9A9A9"), status.Convert("Closed", null, null, null));
            // Status matching is case-sensitive: lowercase closed falls to plain gray.
            Assert.Equal(Color.Gray, status.Convert("closed", null, null, null));
            var shortName = new CatNameToShortName();
            Assert.Equal("Duas", shortName.Convert("Duas", null, null, null));
            // A long category name is cut and ends in "...", while a short one passes through
            // unchanged.
            Assert.Equal("Collected sermons of the ...", shortName.Convert("Collected sermons of the Ashara", null, null, null));
        }
    }
}
