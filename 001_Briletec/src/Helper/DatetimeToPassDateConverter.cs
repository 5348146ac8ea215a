/*
 * Returns only the Hijri day that HijriDateClass computes for a bound DateTime, or for the current
 * moment when the value is not a DateTime.
 */
using System;
using System.Globalization;
using HijriDate;
using Xamarin.Forms;

namespace Briletec.Helper
{
    public class DatetimeToPassDateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {

            // Null or any other non-DateTime value gives today's Hijri day instead of an error.
            DateTime date = value is DateTime ? DateTime.Parse(value.ToString()) : DateTime.Now;
            HijriDateClass h = new HijriDateClass();
            HijriDate.HDateFormat hd = h.getHijriDate(date);
            return hd.Day;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
