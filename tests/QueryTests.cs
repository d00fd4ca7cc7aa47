/*
 * Runs Query's station and event lookups against a small SQLite database written through ODBC in a
 * temp folder that each test instance creates and deletes. CreateDatabase writes the tables and
 * returns the connection string. StationDb, or the event test itself, maps the item keys from
 * Query.Define to column names and sets the table before InquireStations, InquireEvents or
 * Database.SelectData reads it.
 */
using System;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using StrongMotion;
using Utility;
using Xunit;

namespace Tests
{
    public class QueryTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "querytests_" + Guid.NewGuid().ToString("N"));

        public QueryTests()
        {
            Directory.CreateDirectory(this.dir);
        }

        public void Dispose()
        {
            Directory.Delete(this.dir, true);
        }

        // An SQLite file with a station table and an event table, written through ODBC
        internal static string CreateDatabase(string dir)
        {
            // The connection needs an ODBC driver registered under the name SQLite3; without it
            // Open throws and every test here fails.
            string conn = "Driver=SQLite3;Database=" + Path.Combine(dir, "test.db");
            // All columns are TEXT, so the reader must parse the numbers and times itself. OSK
            // gives its position as degrees, minutes and seconds with a hemisphere letter, and the
            // event rows are stored out of time order.
            string[] sqls =
            {
                "CREATE TABLE stn (st_code TEXT, Name TEXT, lat TEXT, lon TEXT)",
                "INSERT INTO stn VALUES ('TKY', 'Tokyo', '35.6895', '139.6917')",
                "INSERT INTO stn VALUES ('OSK', 'Osaka', '34-41-30N', '135-30-00E')",
                "CREATE TABLE eq (ot TEXT, place TEXT, lat TEXT, lon TEXT, dep TEXT, mag TEXT)",
                "INSERT INTO eq VALUES ('2024/01/01 16:14:01', 'Late', '37.0', '137.0', '10', '4.0')",
                "INSERT INTO eq VALUES ('2024/01/01 16:14:00', 'Second', '37.5', '137.2', '16', '6.5')",
                "INSERT INTO eq VALUES ('2024/01/01 16:03:59', 'Early', '37.0', '137.0', '10', '3.0')",
                "INSERT INTO eq VALUES ('2024/01/01 16:04:00', 'First', '37.4', '137.3', '12', '5.5')",
            };
            using (OdbcConnection c = new OdbcConnection(conn))
            {
                c.Open();
                foreach (string sql in sqls)
                {
                    using (OdbcCommand cmd = new OdbcCommand(sql, c))
                    {
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            return conn;
        }

        // Station settings as the program fills them in (Name left empty: the key names the column)
        internal static Database StationDb(string conn)
        {
            // Only the column names, connection string and table are filled in; the Name key keeps
            // whatever Define gave it.
            Database db = Query.Define("Station");
            db.QueryItems["Code"] = "st_code";
            db.QueryItems["Latitude"] = "lat";
            db.QueryItems["Longitude"] = "lon";
            db.ConnectionString = conn;
            db.TableName = "stn";
            db.RefersDatabase = true;
            return db;
        }

        [Fact]
        public void InquireStationsSelectsTheCodeFromTheTable()
        {
            Database db = StationDb(CreateDatabase(this.dir));

            // The condition is built from the mapped column, giving st_code='TKY'.
            Station tky = Query.InquireStations(db, db.QueryItems["Code"] + "='TKY'").Single();
            Assert.Equal(("TKY", "Tokyo", 35.6895, 139.6917), (tky.Code, tky.Name, tky.Latitude, tky.Longitude));

            Station osk = Query.InquireStations(db, db.QueryItems["Code"] + "='OSK'").Single();
            // 34-41-30N is expected as 34 + 41/60 + 30/3600 = 34.691667, and 135-30-00E as 135 +
            // 30/60 = 135.5.
            Assert.Equal(34.691667, osk.Latitude, 5);
            Assert.Equal(135.5, osk.Longitude, 5);

            Assert.Equal(2, Query.InquireStations(db).Count);
            Assert.Empty(Query.InquireStations(db, db.QueryItems["Code"] + "='XXX'"));
        }

        [Fact]
        public void InquireEventsPicksTheEventsAroundTheTimeSorted()
        {
            Database db = Query.Define("Event");
            string[] columns = { "ot", "place", "lat", "lon", "dep", "mag" };
            // Columns are assigned in the order of the keys from Define("Event"), so this relies
            // on that order being time, place, latitude, longitude, depth and magnitude.
            foreach (var (key, i) in db.QueryItems.Keys.ToList().Select((k, i) => (k, i)))
            {
                db.QueryItems[key] = columns[i];
            }
            db.ConnectionString = CreateDatabase(this.dir);
            db.TableName = "eq";

            // PreEventSeconds (360) before to PostEventSeconds (240) after, both ends included
            var events = Query.InquireEvents(db, new DateTime(2024, 1, 1, 16, 10, 0));

            // Around 16:10:00, the window runs from 16:04:00 to 16:14:00. First and Second sit
            // exactly on its ends and come back in time order; Early and Late each miss it by one
            // second.
            Assert.Equal(new[] { "First", "Second" }, events.Select(e => e.Epicenter));
            Event second = events[1];
            Assert.Equal((new DateTime(2024, 1, 1, 16, 14, 0), 37.5, 137.2, 16.0, 6.5),
                (second.OriginTime, second.Latitude, second.Longitude, second.Depth, second.Magnitude));
            // The test expects DateTime.MinValue to return all four rows, so it applies no time
            // limit.
            Assert.Equal(4, Query.InquireEvents(db, DateTime.MinValue).Count);
        }

        /// <summary>
        /// A missing file, an empty string and a malformed string fail to connect. Null builds the
        /// real database but names a table that is not in it.
        /// </summary>
        [Theory]
        [InlineData("Driver=SQLite3;Database=/nonexistent/dir/none.db", "stn")]
        [InlineData("", "stn")]
        [InlineData("not a connection string", "stn")]
        [InlineData(null, "no_such_table")]
        public void UnreadableDatabaseGivesNullAndNoStations(string conn, string table)
        {
            Database db = StationDb(conn ?? CreateDatabase(this.dir));
            db.TableName = table;

            // A failed read is expected to return null from SelectData and an empty list from
            // InquireStations, not to throw.
            Assert.Null(db.SelectData(null));
            Assert.Empty(Query.InquireStations(db));
        }
    }
}
