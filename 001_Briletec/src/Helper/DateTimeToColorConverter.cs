/*
 * Picks a row background, pink when the bound date falls on today and light grey otherwise.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Briletec.Helper
{
    public class DateTimeToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Both sides become current-culture short-date strings, so the time of day is ignored
            // and only the calendar day is compared.
            string date = DateTime.Parse(value.ToString()).ToString("d");
            string currentdate = DateTime.Now.ToString("d");
            if (date == currentdate)
            {
                return Color.FromHex("#f9cbe8");
            }

            return Color.FromHex("#f2f2f2");
          

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
