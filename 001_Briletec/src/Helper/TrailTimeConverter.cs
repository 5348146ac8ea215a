/*
 * Binding converter that shows a DateTime as a Hijri date followed by the 24-hour local time, in
 * the form "Day Month,Year - HH:mm". A value that is not a DateTime shows the current time
 * instead.
 */
using HijriDate;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Briletec.Helper
{
    public class TrailTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Round-tripping through ToString and Parse gives a DateTime of Unspecified kind.
            // ToLocalTime then treats that value as UTC and shifts it by the device's offset.
            var timevalue = value is DateTime ? DateTime.Parse(value.ToString()) : DateTime.Now;
            var nondubaitime = timevalue.ToLocalTime();
            var gregorian = new HijriDateClass();
            var format = gregorian.getHijriDate(nondubaitime);
            return format.Day+ " " + format.Month + "," + format.Year + " - " + nondubaitime.ToString("HH:mm");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
