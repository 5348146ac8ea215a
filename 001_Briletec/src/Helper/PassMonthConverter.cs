/*
 * Returns only the Hijri month that HijriDateClass computes for a bound DateTime, or for the
 * current moment when the value is not a DateTime.
 */
using System;
using System.Globalization;
using HijriDate;
using Xamarin.Forms;

namespace Briletec.Helper
{
    public class PassMonthConverter:IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or any other non-DateTime value gives the current Hijri month instead of an
            // error.
            DateTime date = value is DateTime ? DateTime.Parse(value.ToString()) : DateTime.Now;
            HijriDateClass h = new HijriDateClass();
            HijriDate.HDateFormat hd = h.getHijriDate(date);
            return hd.Month;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
