/*
 * Turns a bound value into a one-line label of at most 25 characters, plus "..." when it was cut,
 * for Xamarin.Forms bindings. A failure while converting is logged through ExceptionRepository and
 * yields an empty string instead.
 */
using System;
using System.Globalization;
using Briletec.Local_Data;
using Xamarin.Forms;

namespace Briletec.Helper
{
    public class CatNameToShortName:IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {

            try
            {
                // A null value throws here, and the catch below turns that into an empty label.
                string shortname = value.ToString();
                // Runs before the '\r' step, so a full newline pair becomes a single space first
                // and any stray carriage return is then handled by the next line.
                shortname = shortname.Replace(System.Environment.NewLine, " ");
                shortname = shortname.Replace('\r', ' ');
               
                

                // A 30-character name keeps its first 25 characters and gains "...", 28 in all,
                // while a name of exactly 25 passes unchanged.
                if (shortname.Length > 25)
                {
                    shortname = shortname.Substring(0, 25);
                    shortname = shortname + "...";
                    return shortname;
                }
                return shortname;
            }
            catch (Exception er)
            {

                ExceptionRepository exceptionRepository = new ExceptionRepository();
                exceptionRepository.AddException(er, "catname converter");
                return "";
            }


        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
