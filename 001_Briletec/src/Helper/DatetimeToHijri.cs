/*
 * Builds a Hijri date label of day, month and year from a bound DateTime, or from the current
 * moment for any other value.
 */
using System;
using System.Globalization;
using HijriDate;
using Xamarin.Forms;

namespace Briletec.Helper
{
    public class DatetimeToHijri:IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime date = value is DateTime ? DateTime.Parse(value.ToString()) : DateTime.Now;
            HijriDateClass h = new HijriDateClass();
            HijriDate.HDateFormat hd = h.getHijriDate(date);
            // The pieces are joined as day, space, month, a comma and year, in the form "12 Month,
            // 1442".
            return hd.Day.ToString() + " " + hd.Month + ", " + hd.Year;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
