/*
 * Holds the settings of one ODBC table, reads rows through them, and stores them as one XML file
 * per Identifier. SelectData turns QueryItems into a SELECT statement, fills a DataTable and
 * returns null for the failure types it catches. LoadDatabaseFromXmlFile and SaveDatabaseToXmlFile
 * use the same element layout, so a saved object loads back with the same values. The class is
 * [Serializable] so that Tools.CloneObject can deep-copy it for DatabaseDialog.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Utility
{
    /// <summary>
    /// Settings of a table read through ODBC, and the columns to select from it
    /// </summary>
    [Serializable]
    public class Database
    {
        /// <summary>
        /// Item key -> column name, in the order the columns are selected (an empty name selects the key itself)
        /// </summary>
        public Dictionary<string, string> QueryItems { get; set; } = new Dictionary<string, string>();

        public string Identifier { get; set; } = "";

        public bool RefersDatabase { get; set; }

        /// <summary>
        /// ODBC connection string, e.g. "Driver=SQLite3;Database=/path/file.db"
        /// </summary>
        public string ConnectionString { get; set; } = "";

        public string TableName { get; set; } = "";

        /// <summary>
        /// Selects the QueryItems' columns from the table; null when the database cannot be read
        /// </summary>
        public DataTable SelectData(string where)
        {
            // Each item contributes its column name, or its key when the name is empty; for
            // example {"Time": "", "Temp": "t_c"} gives "Time, t_c", in the dictionary's
            // enumeration order.
            string columns = string.Join(", ", this.QueryItems.Select(p => string.IsNullOrEmpty(p.Value) ? p.Key : p.Value));
            string sql = "SELECT " + columns + " FROM " + this.TableName;
            // The where text is appended as given, without its keyword: "t_c > 20" yields "SELECT
            // Time, t_c FROM T WHERE t_c > 20".
            if (!string.IsNullOrEmpty(where))
            {
                sql += " WHERE " + where;
            }

            try
            {
                // Fill opens the closed connection itself and closes it again; the using blocks
                // dispose both objects even when Fill throws.
                using (OdbcConnection connection = new OdbcConnection(this.ConnectionString))
                using (OdbcDataAdapter adapter = new OdbcDataAdapter(sql, connection))
                {
                    DataTable table = new DataTable();
                    adapter.Fill(table);
                    return table;
                }
            }
            catch (Exception ex) when (ex is OdbcException || ex is ArgumentException || ex is InvalidOperationException)
            {
                // Only these three exception types map to null; any other exception reaches the
                // caller.
                return null;
            }
        }

        /// <summary>
        /// Returns null when no file exists for the identifier. Absent elements fall back to the
        /// identifier argument, false, or "". Malformed XML or a RefersDatabase value that is not a
        /// boolean throws here.
        /// </summary>
        public static Database LoadDatabaseFromXmlFile(string identifier)
        {
            string path = XmlFilePath(identifier);
            if (!File.Exists(path))
            {
                return null;
            }

            XElement root = XDocument.Load(path).Root;
            Database db = new Database
            {
                Identifier = (string)root.Element("Identifier") ?? identifier,
                RefersDatabase = (bool?)root.Element("RefersDatabase") ?? false,
                ConnectionString = (string)root.Element("ConnectionString") ?? "",
                TableName = (string)root.Element("TableName") ?? ""
            };
            foreach (XElement item in root.Elements("QueryItems").Elements("Item"))
            {
                // When keys repeat, the later Item wins; a missing Column attribute becomes "",
                // which selects the key; a missing Key attribute makes the indexer throw.
                db.QueryItems[(string)item.Attribute("Key")] = (string)item.Attribute("Column") ?? "";
            }
            return db;
        }

        public static void SaveDatabaseToXmlFile(Database db)
        {
            // CreateDirectory creates the folder when it is missing and does nothing when it
            // exists; Save then overwrites any earlier file.
            string path = XmlFilePath(db.Identifier);
            Directory.CreateDirectory(Path.GetDirectoryName(path));

            XElement root = new XElement("Database",
                new XElement("Identifier", db.Identifier),
                new XElement("RefersDatabase", db.RefersDatabase),
                new XElement("ConnectionString", db.ConnectionString),
                new XElement("TableName", db.TableName),
                new XElement("QueryItems", db.QueryItems.Select(p =>
                    new XElement("Item", new XAttribute("Key", p.Key), new XAttribute("Column", p.Value ?? "")))));
            new XDocument(root).Save(path);
        }

        // one file per Identifier in the user's application-data folder
        private static string XmlFilePath(string identifier)
        {
            // The identifier is used as the file name unchanged, e.g. "rain" becomes rain.xml
            // under the application-data folder.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BrowseWave", identifier + ".xml");
        }
    }
}
