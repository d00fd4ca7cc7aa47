/*
 * Keeps the program's options as public properties with default values and moves the whole set to
 * and from an XML file with XmlSerializer. Both the load and the save method take a null path to
 * mean the default file under the user's application-data folder. Loading returns null instead of
 * throwing when the file is missing or cannot be read, so callers must supply their own defaults.
 * Saving creates the folder first and lets any write error reach the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace BrowseWave
{
    /// <summary>
    /// Options of BrowseWave, kept as an XML file in the user's application-data folder.
    /// OptionDialog reads and writes the properties by name (its controls' tags).
    /// </summary>
    [Serializable]
    public class Options
    {
        // View
        public bool OverlaysWave { get; set; }
        /// <summary>
        /// XmlSerializer builds the object with the parameterless constructor, so these initial
        /// values stay in place for any element that a stored file lacks.
        /// </summary>
        public int PlotWaveCount { get; set; } = 6;
        public string PathToViewWave { get; set; } = "";
        public bool IsAdminMode { get; set; }

        // File filter
        public bool UsesFileFilter { get; set; }
        public string FileFilter { get; set; } = "";
        /// <summary>
        /// XmlSerializer fills an existing list by adding items to it, so this list starts empty
        /// and the stored entries are appended to it.
        /// </summary>
        public List<string> FileFilters { get; set; } = new List<string>();

        // Station and time
        public bool SpecifiesStationCode { get; set; }
        public string StationCode { get; set; } = "";
        public bool ModifiesStartTime { get; set; }
        public DateTime StartTime { get; set; } = new DateTime(2000, 1, 1);
        public bool TrimsRecordTime { get; set; }
        public double TrimStart { get; set; } = 0.0;
        public double TrimLength { get; set; } = 120.0;
        public bool AdjustsRecordTime { get; set; }
        public int ContinuousFileCount { get; set; } = 5;

        // Processing
        public bool ResamplesWave { get; set; }
        public int ResamplingFreq { get; set; } = 100;
        public bool RemovesOffset { get; set; }
        public double TimeForOffset { get; set; } = 5.0;
        public bool AppliesBandpassFilter { get; set; }
        public double LowcutFreq { get; set; } = 0.1;
        public double HighcutFreq { get; set; } = 20.0;
        public int FilterOrder { get; set; } = 4;
        public bool MultipliesFactor { get; set; }
        public double[] Multipliers { get; set; } = new double[] { 1 };
        public bool TurnsDownChannels { get; set; }
        public int[] TurnDownChannels { get; set; } = new int[0];

        // Administration
        public bool LogsDigest { get; set; }
        public string LogDigestFile { get; set; } = "";
        public bool SetsInstAzim { get; set; }
        public int Azimuth { get; set; }
        public string Instrument { get; set; } = "";

        // Default file: <ApplicationData>/BrowseWave/Options.xml
        private static string DefaultPath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BrowseWave", "Options.xml");
        }

        public static Options LoadFromXmlFile(string path)
        {
            if (path == null)
            {
                path = DefaultPath();
            }
            // A missing file returns null without any attempt to open it.
            if (!File.Exists(path))
            {
                return null;
            }
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(Options));
                using (StreamReader sr = new StreamReader(path))
                {
                    return (Options)serializer.Deserialize(sr);
                }
            }
            catch (Exception)
            {
                // Any read or parse error also gives null, so a corrupt file is treated like an
                // absent one.
                return null;
            }
        }

        public static void SaveToXmlFile(Options opts, string path)
        {
            if (path == null)
            {
                path = DefaultPath();
            }
            string dir = Path.GetDirectoryName(path);
            // GetDirectoryName returns an empty string for a bare name such as "Options.xml". This
            // check then skips CreateDirectory, which throws on an empty path.
            if (dir.Length > 0)
            {
                Directory.CreateDirectory(dir);
            }
            XmlSerializer serializer = new XmlSerializer(typeof(Options));
            // StreamWriter replaces any existing file. Disposing it at the end of the using block
            // flushes the XML before the method returns.
            using (StreamWriter sw = new StreamWriter(path))
            {
                serializer.Serialize(sw, opts);
            }
        }
    }
}
