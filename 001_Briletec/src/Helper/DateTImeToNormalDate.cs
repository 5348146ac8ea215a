/*
 * Formats a bound date as its month, day and year followed by a 12-hour time.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Briletec.Helper
{
    public class DateTImeToNormalDate:IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // An unparseable or null value throws here, since nothing catches it.
            DateTime date = DateTime.Parse(value.ToString());

            // The time uses the invariant culture, so the marker stays AM or PM. In an English
            // culture, 5 March 2021 at 14:07 gives "Mar 05, 2021 - 02:07 PM".
            return date.ToString("MMM dd, yyyy") + " - " + date.ToString("hh:mm tt", System.Globalization.CultureInfo.InvariantCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
