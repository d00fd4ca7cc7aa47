/*
 * Turns the rows returned by Utility.Database.SelectData into typed lists of digests, events,
 * event details, stations and station details. Each column is read by position, and a default is
 * put in when a cell does not parse. Define builds a Database for one of those five kinds and
 * lists its QueryItems names in the same order as the column indexes the matching Inquire method
 * reads, so the two have to change together. The DateTime overloads turn a moment into an
 * origin-time window using the shared PreEventSeconds and PostEventSeconds, then hand the filter
 * text to the string overloads. Event and digest lists come back sorted by time, while station
 * lists keep the table's row order.
 */
using System;
using System.Collections.Generic; 
using System.Data;

namespace StrongMotion
{
    public class Query
    {
        /// <summary>
        /// Maps thirteen columns, index 0 to 12, onto a Digest. Text columns are copied as they
        /// are, numbers that fail to parse become 0, and times that fail to parse become
        /// DateTime.MinValue. The where text goes to SelectData unchanged.
        /// </summary>
        public static List<Digest> InquireDigests(Utility.Database db, string where=null)
        {
            List<Digest> digests = new List<Digest>();
            // SelectData may hand back null, which is why the table is checked before use; a null
            // table or one with no rows yields an empty list.
            DataTable table = db.SelectData(where);


            if (table != null)
            {
                if (table.Rows.Count > 0)
                { 
                    foreach (DataRow row in table.Rows)
                    {
                        // The out variables dd, nn and dbl are declared at first use and reused by
                        // later initializers, and each TryParse writes them before they are read.
                        // Parsing without a format provider follows the current culture, so number
                        // and date text must match the culture the program runs under.
                        Digest digest = new Digest
                        {
                            StartTime = DateTime.TryParse(row[0].ToString(), out DateTime dd) ? dd : DateTime.MinValue,
                            ChannelCount = int.TryParse(row[1].ToString(), out int nn) ? nn : 0,
                            SampleFrequency = double.TryParse(row[2].ToString(), out double dbl) ? dbl : 0.0,
                            StepCount = int.TryParse(row[3].ToString(), out nn) ? nn : 0,
                            PeakAcc = double.TryParse(row[4].ToString(), out dbl) ? dbl : 0.0,
                            Intensity = double.TryParse(row[5].ToString(), out dbl) ? dbl : 0.0,   
                            ReferencePlace = row[6].ToString(),
                            Instrument = row[7].ToString(),
                            AdjustedTime = DateTime.TryParse(row[8].ToString(), out dd) ? dd : DateTime.MinValue,
                            StationCode = row[9].ToString(),
                            EventID = int.TryParse(row[10].ToString(), out nn) ? nn : 0,
                            FileName = row[11].ToString(),
                            ID = int.TryParse(row[12].ToString(), out nn) ? nn : 0
                        };
                        digests.Add(digest);
                    }
                }

                // Sorting is ascending by StartTime. List.Sort is not stable, so rows with equal
                // start times may come back in any order.
                if (table.Rows.Count > 1)
                {
                    digests.Sort((a, b) =>
                    {
                        return a.StartTime.CompareTo(b.StartTime);
                    });

                }
            }
    
            // Returns an empty list rather than null, so callers can loop over the result without
            // a null check.
            return digests;
        }

        /// <summary>
        /// Reads eight columns into EventDetail. Latitude and longitude that are not plain numbers
        /// go through DmsToDegree, so text such as "35-30-36N" is converted instead of becoming
        /// zero. Depth, magnitude and ID fall back to 0.
        /// </summary>
        public static List<EventDetail> InquireEventDetails(Utility.Database db, string where = null)
        {
            List<EventDetail> events = new List<EventDetail>();
            DataTable table = db.SelectData(where);
            if (table != null && table.Rows.Count > 0)
            {
                foreach (DataRow row in table.Rows)
                {
                    EventDetail ev = new EventDetail
                    {
                        OriginTime = DateTime.TryParse(row[0].ToString(), out DateTime dd) ? dd : DateTime.MinValue,
                        Epicenter = row[1].ToString(),
                        Latitude = double.TryParse(row[2].ToString(), out double dbl) ? dbl : DmsToDegree(row[2].ToString()),
                        Longitude = double.TryParse(row[3].ToString(), out dbl) ? dbl : DmsToDegree(row[3].ToString()),
                        Depth = double.TryParse(row[4].ToString(), out dbl) ? dbl : 0.0,
                        Magnitude = double.TryParse(row[5].ToString(), out dbl) ? dbl : 0.0,
                        ID = int.TryParse(row[6].ToString(), out int no) ? no : 0,
                        EpicenterJa = row[7].ToString()
                    };
                    events.Add(ev);
                }

                if (table.Rows.Count > 1)
                {
                    events.Sort((a, b) =>
                    {
                        return a.OriginTime.CompareTo(b.OriginTime);
                    });
                }
            }

            return events;
        }
        /// <summary>
        /// A time that is not above DateTime.MinValue leaves where null, so the call goes through
        /// unfiltered. Otherwise the text stored under the "OriginTime" key of db.QueryItems is
        /// used as the column name, so db must hold that key. The window is inclusive at both ends:
        /// with the defaults, a time of 12:00:00 selects origins from 11:54:00 to 12:04:00.
        /// </summary>
        public static List<EventDetail> InquireEventDetails(Utility.Database db, DateTime when)
        {
            string where = null;
            if (when > DateTime.MinValue)
            {   
                // Both offsets are read from the static properties at call time, so a change to
                // them affects every later query. In the format string, "/" is the culture's date
                // separator rather than a literal slash.
                DateTime date1 = when.AddSeconds(-Query.PreEventSeconds);
                DateTime date2 = when.AddSeconds(Query.PostEventSeconds);
                where = db.QueryItems["OriginTime"] + ">='" + date1.ToString("yyyy/MM/dd HH:mm:ss") + "'";
                where += " and " + db.QueryItems["OriginTime"] + "<='" + date2.ToString("yyyy/MM/dd HH:mm:ss") + "'";
            }
            return Query.InquireEventDetails(db, where);
        }

        /// <summary>
        /// Works like InquireEventDetails but reads only the first six columns and builds Event
        /// objects.
        /// </summary>
        public static List<Event> InquireEvents(Utility.Database db, string where = null)
        {
            List<Event> events = new List<Event>();
            DataTable table = db.SelectData(where);
            if (table != null && table.Rows.Count > 0)
            {
                foreach (DataRow row in table.Rows)
                {
                    Event ev = new Event
                    {
                        OriginTime = DateTime.TryParse(row[0].ToString(), out DateTime dd) ? dd : DateTime.MinValue,
                        Epicenter = row[1].ToString(),
                        Latitude = double.TryParse(row[2].ToString(), out double dbl) ? dbl : DmsToDegree(row[2].ToString()),
                        Longitude = double.TryParse(row[3].ToString(), out dbl) ? dbl : DmsToDegree(row[3].ToString()),
                        Depth = double.TryParse(row[4].ToString(), out dbl) ? dbl : 0.0,
                        Magnitude = double.TryParse(row[5].ToString(), out dbl) ? dbl : 0.0
                    };
                    events.Add(ev);
                }

                if (table.Rows.Count > 1)
                {
                    events.Sort((a, b) =>
                    {
                        return a.OriginTime.CompareTo(b.OriginTime);
                    });
                }
            }

            return events;
        }


        /// <summary>
        /// Builds the same inclusive origin-time window as the EventDetail overload and passes it
        /// to InquireEvents.
        /// </summary>
        public static List<Event> InquireEvents(Utility.Database db, DateTime when)
        {
            string where = null;
            if (when > DateTime.MinValue)
            {
                DateTime date1 = when.AddSeconds(-Query.PreEventSeconds);
                DateTime date2 = when.AddSeconds(Query.PostEventSeconds);
                where = db.QueryItems["OriginTime"] + ">='" + date1.ToString("yyyy/MM/dd HH:mm:ss") + "'";
                where += " and " + db.QueryItems["OriginTime"] + "<='" + date2.ToString("yyyy/MM/dd HH:mm:ss") + "'";
            }
            return Query.InquireEvents(db, where);
        }

   

        /// <summary>
        /// Reads ten columns into StationDetail, and ReferenceSensorNo falls back to 0. The list is
        /// not sorted.
        /// </summary>
        public static List<StationDetail> InquireStationDetails(Utility.Database db, string where = null)
        {
            List<StationDetail> stations = new List<StationDetail>();
            DataTable table = db.SelectData(where);
            if (table != null && table.Rows.Count > 0)
            {
                foreach (DataRow row in table.Rows)
                {
                    StationDetail st = new StationDetail
                    {
                        Code = row[0].ToString(),
                        Name = row[1].ToString(),
                        Latitude = double.TryParse(row[2].ToString(), out double dbl) ? dbl : DmsToDegree(row[2].ToString()),
                        Longitude = double.TryParse(row[3].ToString(), out dbl) ? dbl : DmsToDegree(row[3].ToString()),
                        Identifier = row[4].ToString(),
                        SensorPlaces = row[5].ToString(),
                        ReferenceSensorNo = int.TryParse(row[6].ToString(), out int n) ? n : 0,
                        Azimuth = row[7].ToString(),
                        Insturument = row[8].ToString(),
                        NameJa = row[9].ToString()
                    };
                    stations.Add(st);
                }
            }

            return stations;
        }

        /// <summary>
        /// Reads code, name and coordinates from the first four columns and keeps the table's row
        /// order.
        /// </summary>
        public static List<Station> InquireStations(Utility.Database db, string where = null)
        {
            List<Station> stations = new List<Station>();
            DataTable table = db.SelectData(where);
            if (table != null && table.Rows.Count > 0)
            {
                foreach (DataRow row in table.Rows)
                {
                    Station st = new Station
                    {
                        Code = row[0].ToString(),
                        Name = row[1].ToString(),
                        Latitude = double.TryParse(row[2].ToString(), out double dbl) ? dbl : DmsToDegree(row[2].ToString()),
                        Longitude = double.TryParse(row[3].ToString(), out dbl) ? dbl : DmsToDegree(row[3].ToString())
                    };
                    stations.Add(st);
                }
            }

            return stations;
        }

        /// <summary>
        /// Splits a degree, minute and second string on '-', ':', quote marks and the upper-case
        /// letters N, E, W and S. The first part counts as whole degrees, the second as minutes
        /// divided by 60, and the third as seconds divided by 3600. For example, "35-30-36N" gives
        /// 35 + 0.5 + 0.01 = 35.51.
        /// </summary>
        private static double DmsToDegree(string str)
        {
            char[] delimiters = new char[] { '-', ':', '\'', '"',  'N', 'E', 'W', 'S'};
            string[] parts = str.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);

            int n = parts.Length;
            // Empty text, or text that splits into more than three parts, gives 0.0, the same
            // value a caller gets for an unparsable number.
            if (n == 0 || n > 3) 
            { 
                return 0.0;
            }

            double degree = 0.0;
            // A part that fails to parse adds nothing, so a bad minute field still leaves the
            // degrees. Lower-case hemisphere letters are not delimiters, so they remain inside a
            // part and make that part add nothing.
            degree += double.TryParse(parts[0], out double dbl) ? dbl : 0.0;
            if (n > 1)
            { 
                degree += double.TryParse(parts[1], out dbl) ? dbl / 60.0 : 0.0;
                if (n > 2)
                { 
                    degree += double.TryParse(parts[2], out dbl) ? dbl / 3600.0 : 0.0;
                }
            }
            // The result is made negative if an upper-case S or W appears anywhere in the original
            // text, so "139:45W" gives -139.75.
            if (str.IndexOf('S') >= 0 || str.IndexOf('W') >= 0)
            {
                degree = -degree;
            }
            return degree;

        }
        /// <summary>
        /// An unknown key returns null. Each known key adds its names with empty values and sets
        /// Identifier to the key. The order of the Add calls matches the column positions read by
        /// the Inquire method of the same kind.
        /// </summary>
        public static Utility.Database Define(string key)
        {
            Utility.Database db = new Utility.Database();
            switch (key)
            {
                // The default label comes first in the switch, but C# matches a key against every
                // case before falling back to default, so its position has no effect.
                default:
                    return null;
                case "Event":
                    db.QueryItems.Add("OriginTime", "");
                    db.QueryItems.Add("Epicenter", "");
                    db.QueryItems.Add("Latitude", "");
                    db.QueryItems.Add("Longitude", "");
                    db.QueryItems.Add("Depth", "");
                    db.QueryItems.Add("Magnitude", "");
                    db.Identifier = "Event";
                    break;
                case "Station":
                    db.QueryItems.Add("Code", "");
                    db.QueryItems.Add("Name", "");
                    db.QueryItems.Add("Latitude", "");
                    db.QueryItems.Add("Longitude", "");
                    db.Identifier = "Station";
                    break;
                case "EventDetail":
                    db.QueryItems.Add("OriginTime", "");
                    db.QueryItems.Add("Epicenter", "");
                    db.QueryItems.Add("Latitude", "");
                    db.QueryItems.Add("Longitude", "");
                    db.QueryItems.Add("Depth", "");
                    db.QueryItems.Add("Magnitude", "");
                    db.QueryItems.Add("ID", "");
                    db.QueryItems.Add("EpicenterJa", "");
                    db.Identifier = "EventDetail";
                    break;
                case "StationDetail":
                    db.QueryItems.Add("Code", "");
                    db.QueryItems.Add("Name", "");
                    db.QueryItems.Add("Latitude", "");
                    db.QueryItems.Add("Longitude", "");
                    db.QueryItems.Add("Identifier", "");
                    db.QueryItems.Add("SensorPlaces", "");
                    db.QueryItems.Add("ReferenceSensor", "");
                    db.QueryItems.Add("Azimuth", "");
                    db.QueryItems.Add("Insturument", "");
                    db.QueryItems.Add("NameJa", "");
                    db.Identifier = "StationDetail";
                    break;
                case "Digest":
                    db.QueryItems.Add("StartTime", "");
                    db.QueryItems.Add("ChannelCount", "");
                    db.QueryItems.Add("SampleFrequency", "");
                    db.QueryItems.Add("StepCount", "");
                    db.QueryItems.Add("PeakAcc", "");
                    db.QueryItems.Add("Intensity", "");
                    db.QueryItems.Add("ReferencePlace", "");
                    db.QueryItems.Add("Instrument", "");
                    db.QueryItems.Add("AdjustedTime", "");
                    db.QueryItems.Add("StationCode", "");
                    db.QueryItems.Add("EventID", "");
                    db.QueryItems.Add("FileName", "");
                    db.QueryItems.Add("ID", "");
                    db.Identifier = "Digest";
                    break;

            }
            return db;
        }

        /// <summary>
        /// Seconds added after the given time when building a window; this value is shared by all
        /// callers.
        /// </summary>
        public static int PostEventSeconds { get; set; } = 240;


        /// <summary>
        /// Seconds taken off before the given time; the default of 360 makes the window start six
        /// minutes earlier.
        /// </summary>
        public static int PreEventSeconds { get; set; } = 360;

    }
}
