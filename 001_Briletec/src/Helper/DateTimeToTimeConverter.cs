/*
 * Returns the Hijri year that HijriDateClass computes for a bound DateTime, or for the current
 * moment when the value is anything else.
 */
using System;
using System.Globalization;
using HijriDate;
using Xamarin.Forms;

namespace Briletec.Helper
{
    public class DateTimeToTimeConverter:IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A non-DateTime value, null included, falls back to DateTime.Now instead of throwing,
            // and a DateTime is round-tripped through its string form.
            DateTime date = value is DateTime ? DateTime.Parse(value.ToString()) : DateTime.Now;
            HijriDateClass h = new HijriDateClass();
            HijriDate.HDateFormat hd = h.getHijriDate(date);
            return hd.Year;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
