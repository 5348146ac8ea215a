/*
 * Converts a Gregorian DateTime into Hijri day, month and year using the .NET HijriCalendar, then
 * fills an HDateFormat with the numeric parts, an English-transliterated month name, full and
 * short Arabic month names, and the day and year written in Arabic-Indic digits. getHijriDate
 * builds the result and passes the string forms of Day and Year through ConvertNumerals.
 * HDateFormat only holds the values.
 */
using System;
using System.Globalization;  

namespace HijriDate
{
    public class HijriDateClass
    {
		/// <summary>
		/// This function takes the DateTime instance as parameter and return Hijri date
		/// </summary>
		/// <param name="dateTime"></param>
		/// <returns></returns>
		public HDateFormat getHijriDate(DateTime dateTime)
		{
			HDateFormat hDate = new HDateFormat();
			//Hijri date is required
			HijriCalendar hijriCalendar = new HijriCalendar();
			// Day, month and year come from the Hijri calendar's own arithmetic, not from the
			// Gregorian fields of dateTime; a dateTime outside the calendar's supported range
			// makes these calls throw ArgumentOutOfRangeException.
			hDate.Day = hijriCalendar.GetDayOfMonth(dateTime);
			hDate.Year = hijriCalendar.GetYear(dateTime);

			//Now we have to set the Month string
			int month = hijriCalendar.GetMonth(dateTime);
			// GetMonth returns 1 to 12, so the default branch, which repeats the month 12 names,
			// is not reached by calendar output.
			switch (month)
			{
				case 1:
					hDate.Month = "Muharrum-ul-Haram";
					hDate.ArabicMonth = "محرم الحرام";
					hDate.ArabicMonthShort = "محرم ";
					break;
				case 2:
					hDate.Month = "Safar-ul-Muzaffar";
					hDate.ArabicMonth = "صفر المظفر ";
					hDate.ArabicMonthShort = "صفر ";
					break;
				case 3:
					hDate.Month = "Rabi-ul-Awwal";
					hDate.ArabicMonth = "ربيع الاول ";
					hDate.ArabicMonthShort = "ربيع الاول";
					break;
				case 4:
					hDate.Month = "Rabi-ul-Aakhar";
					hDate.ArabicMonth = "ربيع الاخر";
					hDate.ArabicMonthShort = "ربيع الاخر";
					break;
				case 5:
					hDate.Month = "Jamadal-Ula";
					hDate.ArabicMonth = "جماد الاولى";
					hDate.ArabicMonthShort = "جماد الاول ";
					break;
				case 6:
					hDate.Month = "Jumadal-Ukhra";
					hDate.ArabicMonth = "جماد الاخرى";
					hDate.ArabicMonthShort = "جماد الاخر";
					break;
				case 7:
					hDate.Month = "Rajab-ul-Asab";
					hDate.ArabicMonth = "رجب الاصب";
					hDate.ArabicMonthShort = "رجب";
					break;
				case 8:
					hDate.Month = "Shaban-al-Karim";
					hDate.ArabicMonth = "شعبان الكريم";
					hDate.ArabicMonthShort = "شعبان";
					break;
				case 9:
					hDate.Month = "Ramazan-al-Moazzam";
					hDate.ArabicMonth = "رمضان المعظم";
					hDate.ArabicMonthShort = "رمضان";
					break;
				case 10:
					hDate.Month = "Shawwal-al-Mukarram";
					hDate.ArabicMonth = "شوال المكرم";
					hDate.ArabicMonthShort = "شوال ";
					break;
				case 11:
					hDate.Month = "Zilqadatil-Haram";
					hDate.ArabicMonth = "ذي القعدة الحرام";
					hDate.ArabicMonthShort = "ذي القعدة";
					break;
				case 12:
					hDate.Month = "Zilhajjatil-Haram";
					hDate.ArabicMonth = "ذي الحجة الحرام";
					hDate.ArabicMonthShort = "ذي الحجة";
					break;
				default:
					hDate.Month = "Zilhajjatil-Haram";
					hDate.ArabicMonth = "ذي الحجة الحرام";
					hDate.ArabicMonthShort = "ذي الحجة";
					break;
			}

			//Arabic Day
			hDate.ArabicDay = ConvertNumerals(hDate.Day.ToString());
			//Arabic Year
			hDate.ArabicYear = ConvertNumerals(hDate.Year.ToString());
			return hDate;
		}

		/// <summary>
		/// Receives the numerals in English language and convert it to Arabic
		/// </summary>
		/// <param name="input"></param>
		/// <returns></returns>
		public string ConvertNumerals(string input)
		{
			// Each ASCII digit is swapped for its Arabic-Indic counterpart and other characters
			// pass through unchanged. Order does not matter because no replacement yields an ASCII
			// digit. For example, year 1445 comes back as four Arabic-Indic digits. A null input
			// throws NullReferenceException.
			return input.Replace('0', '٠').Replace('1', '١').Replace('2', '٢').Replace('3', '٣').
				Replace('4', '٤').Replace('5', '٥').Replace('6', '٦').
				Replace('7', '٧').Replace('8', '٨').Replace('9', '٩');
		}
	}

	/// <summary>
	/// Holds the numeric Day and Year alongside their display strings; getHijriDate fills every
	/// property.
	/// </summary>
	public class HDateFormat
	{
		public int Day { get; set; }
		public string Month { get; set; }
		public int Year { get; set; }
		public string ArabicDay { get; set; }
		public string ArabicMonth { get; set; }
		public string ArabicMonthShort { get; set; }
		public string ArabicYear { get; set; }
	}
}
