/*
 * Utility helpers for JSON conversion with DataContractJsonSerializer and UTF-8 text, plus date,
 * week, number and database-value conversions. The week scheme comes from GetWeek: week 1 runs
 * from January 1 through the first Sunday, and later weeks run Monday to Sunday. GetYearWeek, both
 * GetLastWeek overloads and fromYearWeekToDaterange all build on GetWeek, with YearWeek and
 * DateRange carrying their results. Every method is static and no state is shared.
 */
using System;
using System.Text;
using System.Runtime.Serialization.Json;
using System.IO;

namespace Helper{
    public class JsonHelper
    {

        /// <summary>
        /// Writes node into a memory stream as the given type and decodes the bytes as UTF-8, so
        /// the type must be one the data contract serializer accepts.
        /// </summary>
        public static string ConvertToJson(Type type, object node)
        {
            DataContractJsonSerializer myDataContracJsonSerializer = new DataContractJsonSerializer(type);
            using (MemoryStream stream = new MemoryStream())
            {
                myDataContracJsonSerializer.WriteObject(stream, node);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }
        /// <summary>
        /// Encodes the string as UTF-8 bytes and deserializes them as the given type; the caller
        /// casts the returned object.
        /// </summary>
        public static object ConvertToObject(Type type, String jsonString)
        {
            DataContractJsonSerializer myDataContracJsonSerializer = new DataContractJsonSerializer(type);
            using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(jsonString)))
            {
                return myDataContracJsonSerializer.ReadObject(stream);
            }
        }

        public static object ConvertToObject(Type type, Stream jsonStream)
        {
            // Disposing the reader also closes jsonStream, so the caller cannot reuse it. The
            // whole text is read and re-encoded as UTF-8 before deserializing.
            using (StreamReader sr = new StreamReader(jsonStream))
            {
                DataContractJsonSerializer myDataContracJsonSerializer = new DataContractJsonSerializer(type);
                MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(sr.ReadToEnd()));
                return myDataContracJsonSerializer.ReadObject(stream);
            }
        }

    }

    public struct YearWeek
    {
        public Int32 week;
        public Int32 year;

    }

    public class DateRange
    {
        public DateTime dateStart = new DateTime();
        public DateTime dateEnd = new DateTime();
    }

    public class FormatHelper
    {
        /// <summary>
        /// Builds length characters, each drawn from 1-9 and A-F; Next(0, 15) yields indexes 0 to
        /// 14, covering all fifteen entries. Seeding from a new Guid's hash keeps calls made in
        /// quick succession from repeating.
        /// </summary>
        public static string GenerateRandomFature(int length)
        {
            string[] myArray = new string[]
	        {
		        "1","2","3","4","5","6","7","8","9","A","B","C","D","E","F"
	        };
            StringBuilder strB = new StringBuilder();
            Random rand = new Random(Guid.NewGuid().GetHashCode());
            for (int i = 0; i < length; i++)
            {
                strB.Append(myArray[rand.Next(0, 15)]);
            }
            return strB.ToString();
        }
        public static DateTime FromStringToDatetime(string value)
        {
            DateTime result = new DateTime();
            // When parsing fails, TryParse leaves result at DateTime.MinValue, and that is what
            // the caller gets back.
            DateTime.TryParse(value, out result);
            return result;
        }
        public static string FromDatetimeToString(DateTime dateTime)
        {
            return dateTime.ToString("yyyy-MM-dd HH:mm:ss");
        }

        public static bool boolDate(string strDate)
        {
            // Any exception from Parse, including one for a null argument, yields false.
            try
            {
                DateTime.Parse(strDate);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static int GetWeek(DateTime dt)
        {
            int weeknum;
            int year = dt.Year;
            DateTime day = new DateTime(year, 1, 1);
            // Finds the year's first Sunday; days up to and including it are week 1. Example: if
            // that Sunday is day 3, day 4 gives (4-3-1)/7+2 = 2, day 10 gives 2, and day 11 gives
            // 3.
            while (day.DayOfWeek != System.DayOfWeek.Sunday)
                day = day.AddDays(1);
            if (dt.DayOfYear - day.DayOfYear < 1)
                weeknum = 1;
            else weeknum = ((dt.DayOfYear - day.DayOfYear - 1) / 7) + 2;
            return weeknum;
        }

        public static YearWeek GetYearWeek(DateTime dt)
        {
            YearWeek yearweek;
            yearweek.week = GetWeek(dt);
            yearweek.year = dt.Year;
            return yearweek;
        }

        public static YearWeek GetLastWeek(DateTime dt)
        {

            int year = dt.Year - 1;
            DateTime day = new DateTime(year, 12, DateTime.DaysInMonth(year, 12));
            YearWeek lastweek;

            // In week 1, the previous week is the last week of the prior year, taken from that
            // year's December 31.
            if (GetWeek(dt) == 1)
            {
                lastweek.week = GetWeek(day);
                lastweek.year = year;
                return lastweek;
            }
            else
            {

                lastweek.week = GetWeek(dt) - 1;
                lastweek.year = dt.Year;
                return lastweek;
            }
        }

        /// <summary>
        /// yw is a copy of the caller's struct, so changing its fields here leaves the caller's
        /// value unchanged.
        /// </summary>
        public static YearWeek GetLastWeek(YearWeek yw)
        {
            int year = yw.year - 1;
            DateTime day = new DateTime(year, 12, DateTime.DaysInMonth(year, 12));


            if (yw.week == 1)
            {
                yw.week = GetWeek(day);
                yw.year = year;
                return yw;
            }
            else
            {

                yw.week = yw.week - 1;

                return yw;
            }
        }


        public static DateRange fromYearWeekToDaterange(int year, int week)
        {
            DateTime Mondy = new DateTime();
            DateRange dr = new DateRange();

            // weeknum is the number of the year's last, possibly partial, week.
            DateTime day = new DateTime(year, 12, DateTime.DaysInMonth(year, 12));
            int weeknum = GetWeek(day);
            if (week == 0)
            {
                dr.dateStart = new DateTime(year, 1, 1);
                dr.dateEnd = new DateTime(year, 12, DateTime.DaysInMonth(year, 12));
                return dr;
            }
            if (week == 1)
            {
                dr.dateStart = new DateTime(year, 1, 1);
                Mondy = dr.dateStart;
                while (Mondy.DayOfWeek != System.DayOfWeek.Sunday)
                    Mondy = Mondy.AddDays(1);
                dr.dateEnd = Mondy;
                return dr;
            }
            // The last week ends on December 31 and starts on the Monday on or before it.
            if (weeknum == week)
            {
                dr.dateEnd = day;
                Mondy = dr.dateEnd;
                while (Mondy.DayOfWeek != System.DayOfWeek.Monday)
                    Mondy = Mondy.AddDays(-1);
                dr.dateStart = Mondy;
                return dr;
            }
            // The do-while first tests January 2, so it finds the Monday right after the first
            // Sunday, where week 2 begins. Week n starts 7*(n-2) days later, so week 3 gives i =
            // 7.
            Mondy = new DateTime(year, 1, 1);
            do
            {
                Mondy = Mondy.AddDays(1);
            } while (Mondy.DayOfWeek != System.DayOfWeek.Monday);
            double i = week * 7 - 14;
            dr.dateStart = Mondy.AddDays(i);
            dr.dateEnd = dr.dateStart.AddDays(6);
            return dr;

        }
        /// <summary>
        /// Returns true only if every character is '0' to '9'; an empty string returns true.
        /// </summary>
        public static bool boolNum(string tempStr)
        {
            for (int i = 0; i < tempStr.Length; i++)
            {
                int chartr = Convert.ToInt32(tempStr[i]);
                //检查对应的ASCII码是否是数字  
                if (chartr < 48 || chartr > 57)
                    return false;
            }
            return true;
        }
        public static bool boolBetween(YearWeek yearweek, YearWeek ywStart, YearWeek ywEnd)
        {
            // year*100+week turns each pair into one sortable number (year 1, week 5 gives 105),
            // which keeps order while weeks stay under 100; both bounds are inclusive.
            if ((yearweek.year * 100 + yearweek.week < ywStart.year * 100 + ywStart.week) || (yearweek.year * 100 + yearweek.week > ywEnd.year * 100 + ywEnd.week))
                return false;
            else return true;
        }

        /// <summary>
        /// Maps DBNull.Value from a database read to null; ToDbValue does the reverse for writes.
        /// </summary>
        public static object FromDbValue(object value)
        {
            if (value == DBNull.Value)
                return null;
            else
                return value;
        }

        public static object ToDbValue(object value)
        {
            if (value == null)
                return DBNull.Value;
            else
                return value;
        }

        public static Int64 DateTimeToUnixTimestamp(DateTime dateTime)
        {
            DateTime startTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // Local times are converted to UTC first, while Utc and Unspecified values are taken
            // as UTC. Convert.ToInt64 rounds the fractional seconds to the nearest whole second.
            return Convert.ToInt64(((dateTime.Kind == DateTimeKind.Local ? dateTime.ToUniversalTime() : dateTime) - startTime).TotalSeconds);
        }

        public static DateTime UnixTimestampToDateTime(long timestamp)
        {
            // The epoch has DateTimeKind.Unspecified, so the result is a UTC clock time that is
            // neither marked as UTC nor converted to local time.
            DateTime startTime = new DateTime(1970, 1, 1, 0, 0, 0);
            return startTime.AddSeconds(timestamp);
        }

        public static bool FromTextToBool(string value)
        {
            // Only the exact lowercase text false gives false; anything else, including False, an
            // empty string or null, gives true.
            switch (value)
            {
                case "false":
                    return false;
            }

            return true;
        }
    }
}
