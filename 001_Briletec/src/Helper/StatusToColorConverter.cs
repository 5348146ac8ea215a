/*
 * Binding converter that turns a status text into a color. "Active" and "Open" map to #e60000, "In
 * Progress" to #e2af00, "Closed" to #A9A9A9, and any other text to Color.Gray.
 */
using System;
using System.Globalization;
using Briletec.Local_Data;
using Xamarin.Forms;

namespace Briletec.Helper
{
    public class StatusToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // A null value throws on ToString; the catch logs it and returns Color.Gray, the
                // same result as an unknown status. Matching is case-sensitive, so "open" falls to
                // the default.
                var aaa = value.ToString();
                switch (aaa)
                {
                    case "Active":
                        return Color.FromHex("#e60000");                        
                    case "Open":
                        return Color.FromHex("#e60000");
                    case "In Progress":
                        return Color.FromHex("#e2af00");
                    case "Closed":
                        return Color.FromHex("#A9A9A9");                        
                    default:
                        return Color.Gray;                        
                }
            }
            catch (Exception ex)
            {
                ExceptionRepository exRepo = new ExceptionRepository();
                exRepo.AddException(ex, "color converter");
                return Color.Gray;
            }
        }

        /// <summary>
        /// Works one way only; a two-way binding that calls ConvertBack will throw.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
