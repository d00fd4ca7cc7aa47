/*
 * Holds one strong-motion recording in memory and loads it from many instrument and text formats.
 * ReadDataFile calls CheckFileType, which guesses the format from the first header bytes and the
 * file extension. It then runs the matching private reader. Each reader fills DataList["Acc"],
 * Channels, ChannelCount, StepCount, a sample rate or interval, StartTime and the Station and
 * Event fields, and sets HasData. ReadDataFile then works out SampleFreq or TimeInterval from the
 * other, records the source file and runs FindPeak. The processing methods (offset removal,
 * filtering, resampling, trimming, rotation, channel picking, appending, integration) change these
 * arrays in place. They rely on ChannelCount and StepCount matching the sizes of the lists and
 * arrays.
 */
using StrongMotion.Analysis;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace StrongMotion
{
    /// <summary>
    /// One recording. Nearly every method reads or writes DataList["Acc"] directly and expects it
    /// to hold exactly ChannelCount arrays of StepCount samples, in the same order as Channels.
    /// </summary>
    [Serializable]
    public class Record
    {
        // data file type from the last read
        public enum FileTypes { Unknown, Ac, Knet, T3w, Dbl, Md, Mdu2e, Mdu2c, Evt, Smc, Cosmos, Cdmg, V1, V2,
            /// <summary>
            /// Members are cast to int to index fileTypeDescs, so their order is significant; a new
            /// member must go in at the same position in both lists.
            /// </summary>
            Peer, Jma87, JmaHex, JmaCsv, JmaAcc, Gns, FeCsv, Gbd, WinLs, WinKgc, Win32, Turkey, NilimCsv, ImvCsv,
            SonasCsv, Acf, MSeedAscii, Csv, Text }
        /// <summary>
        /// Holds 33 texts, one per FileTypes member in declaration order, read by FileTypeDesc and
        /// LongInformation through (int)FileType.
        /// </summary>
        private static readonly string[] fileTypeDescs = new string[] {
            "Unknown", "BRI AC file", "NIED K-NET/KiK-net file", "Tokyo Sokushin T3W file", "Tokyo Sokushin DBL file",
            "SMAC-MD/MDU binary file", "SMAC-MDU2 event file", "SMAC-MDU2 continuous file",
            "Kinemetrics K-2/Etna event file", "USGS SMC file", "COSMOS V1C/V2C file", "CGS V1/V2/RAW file",
            "CGS V1 file", "CGS V2 file", "PEER at2 file", "JMA-87 file", "JMA hexa-decimal file", "JMA CSV file",
            "JMA ACC file", "New Zealand GNS V1A/V2A file", "Fuji Electric CSV file", "Graphtec binary file",
            "LS-8000 Win file", "KGC Win file", "OYO-SI EPDP Win32 file", "Turkish AFAD text file",
            "NILIM CSV file", "IMV CSV file", "SONAS CSV file", "Acf file", "mseed2ascii text file",
            "CSV file", "Text file"
        };

        // common record data
        public string FileName { get; set; } = "";  // original filename
        public string DisplayName { get; set; } = "";   // to display in gui
        public bool HasData { get; set; }   // if record has waveform data
        public FileTypes FileType { get; set; } // type of original data file
        /// <summary>
        /// The T3w and Win readers stop following continuation files once this many are collected.
        /// ReadJmaHexFile applies the limit only when it is positive, so zero or a negative value
        /// reads every continuation file that exists.
        /// </summary>
        public int MaxContFiles { get; set; } = 5;  // number of files to read continuous files
        public List<SourceFile> SourceFiles { get; set; }   // original date file list
        /// <summary>
        /// Static, so one option set is shared by every Record. Only the text readers and
        /// ReadDataFile's Line/Blocked choice read it.
        /// </summary>
        public static DataFileOption FileOption { get; set; } = new DataFileOption();   // option for text files
        public List<ChannelInfo> Channels { get; set; } // channel list
        public IntegSettings Integ { get; set; }// setting for integration
        public List<double> Intensities { get; set; } = new List<double>();   // JMA seismic intensities of sensors
        /// <summary>
        /// Kept equal to Channels.Count and DataList["Acc"].Count by the readers and by every
        /// method that adds or removes channels.
        /// </summary>
        public int ChannelCount { get; set; }   // number of channels
        public double SampleFreq { get; set; }   // sampling frequency
        public string Instrument { get; set; } = "";   // name of instrument
        /// <summary>
        /// Stays at MinValue when a reader cannot parse a time. LongInformation and ToString still
        /// print it as it is.
        /// </summary>
        public DateTime StartTime { get; set; } = DateTime.MinValue;    // trigging time
        public int StepCount { get; set; }   // number of steps in data
        public int SensorCount { get; set; }    // number of sensors
        public int ReferenceSencorNo { get; set; }  // reference sensor No. for upper building
        public double TimeInterval { get; set; }    // time of one step
        /// <summary>
        /// The readers fill only "Acc". IntegrateAcc creates "Vel", "Disp" and "Husid". In each
        /// list, the array index is the channel index.
        /// </summary>
        public Dictionary<string, List<double[]>> DataList { get; set; }    // list of waveform data
        /// <summary>
        /// Runs parallel to DataList: one Peak per channel under the same key, rebuilt by FindPeak
        /// for "Acc" and by IntegrateAcc for the other keys.
        /// </summary>
        public Dictionary<string, List<Peak>> PeakList { get; set; }    // list of peaks
        /// <summary>
        /// One summary number per key, derived by Calc.PeakValue from the matching PeakList entry.
        /// </summary>
        public Dictionary<string, double> PeakValue { get; set; }   // peak value
        /// <summary>
        /// The setter also assigns Station, so both properties then refer to one object. Assigning
        /// Station afterwards does not update StationDetail.
        /// </summary>
        public StationDetail StationDetail {
            get {
                return stationDetail;
            }
            set {
                stationDetail = value;
                Station = stationDetail;
            }
        }
        /// <summary>
        /// Like StationDetail, the setter makes Event refer to the same object, so edits through
        /// either property are seen by both.
        /// </summary>
        public EventDetail EventDetail {
            get {
                return eventDetail;
            }
            set {
                eventDetail = value;
                Event = eventDetail;
            }
        }

        /// <summary>
        /// LongInformation, RotateWave and the readers work through Station, not StationDetail.
        /// </summary>
        public Station Station { get; set; }
        public Event Event { get; set; }
        /// <summary>
        /// MinValue means there is no adjusted time. LongInformation prints the line only when the
        /// value is later than MinValue.
        /// </summary>
        public DateTime AdjustTime { get; set; } = DateTime.MinValue;

        /// <summary>
        /// Backing field for EventDetail; only the EventDetail setter writes it.
        /// </summary>
        private EventDetail eventDetail;
        private StationDetail stationDetail;

        /// <summary>
        /// Event is first given its own EventDetail, which is then replaced when the EventDetail
        /// setter runs. So after construction Event/EventDetail and Station/StationDetail are two
        /// pairs of shared objects. SourceFiles, Integ and AvoidedChannels stay null until
        /// ReadDataFile, a caller, or AvoidNoSignalChannel sets them.
        /// </summary>
        public Record()
        {
            Station = new Station();
            StationDetail = new StationDetail();
            Event = new EventDetail();
            EventDetail = new EventDetail();
            Digest = new Digest();
            Channels = new List<ChannelInfo>();
            DataList = new Dictionary<string, List<double[]>>();
            PeakList = new Dictionary<string, List<Peak>>();
            PeakValue = new Dictionary<string, double>();
        }

        /// <summary>
        /// Builds a one-line summary such as start time, ", 3ch, 100Hz, 6000steps" and, when
        /// intensities exist, only the first sensor's value with one decimal. The "/" and ":" in
        /// the time format follow the current culture's separators.
        /// </summary>
        public override string ToString()
        {
            string str = StartTime.ToString("yyyy/MM/dd HH:mm:ss");
            str += string.Format(", {0}ch", ChannelCount);
            str += string.Format(", {0}Hz", SampleFreq);
            str += string.Format(", {0}steps", StepCount);
            if (Intensities != null && Intensities.Count > 0)
            {
                str += string.Format(", Int[1-3ch]={0:0.0}", Intensities[0]);
            }
            return str;
        }

        // original filename with header data on HardDisk
        public struct SourceFile
        {
            /// <summary>
            /// A value type, so SourceFiles holds copies. ReadDataFile writes the first entry and
            /// AppendData adds one per appended record, recording each file's own channel count and
            /// type.
            /// </summary>
            public string Filename;
            public int ChannelCount;
            public FileTypes FileType;
            public SourceFile(string fn, int cc, FileTypes ft)
            {
                Filename = fn;
                ChannelCount = cc;
                FileType = ft;
            }
        }

        /// <summary>
        /// The getter builds a new list on each call, so changing the returned list does not rename
        /// any channel. It reads the first ChannelCount entries of Channels.
        /// </summary>
        public List<string> ChannelLabels // list of channel label
        {
            get
            {
                List<string> labels = new List<string>();
                for (int ic = 0; ic < ChannelCount; ic++)
                {
                    labels.Add(Channels[ic].Label);
                }
                return labels;
            }
            set // only label of each channel can be set
            {
                // Writes labels by position for as many items as the value has. A longer list than
                // Channels throws out of range, and a shorter one leaves the remaining labels
                // unchanged.
                for (int ic = 0; ic < value.Count; ic++)
                {
                    Channels[ic].Label = value[ic];
                }
            }
        }

        /// <summary>
        /// A reference type. RearrangeChannels, PickChannel and AppendData pass the same
        /// ChannelInfo objects into the new lists instead of copying them, so a later edit through
        /// one list shows in every list that holds that object.
        /// </summary>
        public class ChannelInfo
        {
            public string Label { get; set; } = "";  // channel label
            public string Unit { get; set; } = "cm/s/s"; // unit of data
            public double Calib { get; set; }    // factor of meter
            /// <summary>
            /// RemoveOffset subtracts every mean it removes, so two calls that remove 0.5 and then
            /// 0.2 lower the stored value by 0.7 in total.
            /// </summary>
            public double Offset { get; set; }   // level of data removed
            /// <summary>
            /// IntegrateAcc sets this to 1 after differentiating a "[V]" channel, so a repeated
            /// integration does not differentiate the same data twice.
            /// </summary>
            public int Differentiated { get; set; }  // check for the velocity wave derived
        }

        /// <summary>
        /// Settings for files that CheckFileType classes as Text or Csv. Only ReadBlockedTextFile
        /// and ReadLinedTextFile read them.
        /// </summary>
        [Serializable]
        public class DataFileOption
        {
            /// <summary>
            /// Both text readers allocate exactly this many channels, whatever the file contains.
            /// </summary>
            public int ChannelCount { get; set; } = 1;
            /// <summary>
            /// The blocked reader fills exactly this many samples per channel. The lined reader
            /// uses it as an upper bound and cuts it to the number of data lines present.
            /// </summary>
            public int StepCount { get; set; } = 6000;
            public double SampleFreq { get; set; } = 100;
            public DataForms DataForm { get; set; }
            /// <summary>
            /// The lined reader splits on commas only when this is Csv, and also on spaces and tabs
            /// otherwise. The result, not the detected type, decides whether the record ends up as
            /// Csv or Text.
            /// </summary>
            public FileTypes FileType { get; set; }
            public bool SpecifiesDetail { get; set; }
            /// <summary>
            /// Lines skipped once at the top of the file, before the optional label line or the
            /// first channel block.
            /// </summary>
            public int HeaderLineCount { get; set; } = 1;
            /// <summary>
            /// Used only when SpecifiesDetail is true. Each line is cut into ColumnCount fields of
            /// this many characters, so 8 columns of width 10 need lines of at least 80 characters.
            /// </summary>
            public int ColumnWidth { get; set; } = 10;
            public int ColumnCount { get; set; } = 8;
            /// <summary>
            /// When true, the lined reader skips the first field of each row (for example, a time
            /// column), so a row needs ChannelCount + 1 fields.
            /// </summary>
            public bool IgnoresFirstColumn { get; set; }
            public bool HasLabel { get; set; }
            /// <summary>
            /// Extra lines skipped before each channel's block in the blocked form. They are
            /// counted from where the previous channel stopped.
            /// </summary>
            public int ChannelHeaderLineCount { get; set; }
            public int StartPosition { get; set; } = 1;
            /// <summary>
            /// Every parsed value is multiplied by this number in both text readers.
            /// </summary>
            public double Factor { get; set; } = 1;
        }
        /// <summary>
        /// Line means one row per time step with channels as columns. Blocked means all samples of
        /// one channel come before the next channel's samples.
        /// </summary>
        public enum DataForms { Line, Blocked }


        public Digest Digest { get; set; }  // for digest LIST.csv
        /// <summary>
        /// Stays null until AvoidNoSignalChannel runs. Entries keep the channel indices from before
        /// any removal.
        /// </summary>
        public List<string> AvoidedChannels { get; set; }   // raw channels which are not contained in the data list

        public double FrequencyInterval { get; set; }
        public double[] Frequencies { get; set; }  // list of frequency
        public double[] Periods { get; set; }  // list of natural period


        // avoid channels which have no signal
        // number of avoided channel numbers is return
        public int AvoidNoSignalChannel()
        {
            // A channel counts as having no signal when every sample equals its first sample, so a
            // one-step record flags every channel. The method needs at least one step per channel
            // and existing "Acc" entries in DataList and PeakList.
            AvoidedChannels = new List<string>();
            List<int> avoided = new List<int>();
            for (int ic = 0; ic < ChannelCount; ic++)
            {
                double val = DataList["Acc"][ic][0];
                int istep = 1;
                for (; istep < StepCount; istep++)
                {
                    if (val != DataList["Acc"][ic][istep]) { break; }
                }
                // The inner loop reaching StepCount without a break means no sample differed from
                // the first one.
                if (istep == StepCount) { avoided.Add(ic); }
            }
            if (avoided.Count > 0)
            {
                // Removing from the highest index down keeps the lower indices valid. For flat
                // channels 1 and 4, it removes 4 first, then 1.
                avoided.Reverse();
                foreach (int i in avoided)
                {
                    // Names use the channel's index from before removal, for example "ch#4[UD]",
                    // so they still point at the original numbering.
                    AvoidedChannels.Add("ch#" + i + "[" + Channels[i].Label + "]");
                    DataList["Acc"].RemoveAt(i);
                    Channels.RemoveAt(i);
                    // PeakList may hold fewer peaks than channels, for example when no FindPeak
                    // has run, so a peak is removed only when one exists at that index.
                    if (PeakList["Acc"] != null && PeakList["Acc"].Count > i) { PeakList["Acc"].RemoveAt(i); }
                    ChannelCount--;
                }
                // The reverse puts the names back in ascending channel order, because they were
                // collected from the highest index down.
                AvoidedChannels.Reverse();
            }
            return avoided.Count;
        }

        /// <summary>
        /// Adds a derived channel, sample by sample, as facts[0]·chans[0] + facts[1]·chans[1]; any
        /// further array entries are ignored. For example, factors 1 and −1 give the difference of
        /// two channels. PeakList["Acc"] must already hold one peak per existing channel so the new
        /// peak lands at the new channel's index.
        /// </summary>
        public void AddChannelByOperation(int[] chans, double[] facts, string label)
        {
            double[] acc = new double[StepCount];
            int ch1 = chans[0];
            int ch2 = chans[1];
            double fact1 = facts[0];
            double fact2 = facts[1];
            double peak = 0;
            int at = 0;
            for (int istep = 0; istep < StepCount; istep++)
            {
                acc[istep] = DataList["Acc"][ch1][istep] * fact1 + DataList["Acc"][ch2][istep] * fact2;
                // The strict comparison keeps the first sample of largest magnitude and its sign.
                // An all-zero result keeps Peak(0, 0).
                if (Math.Abs(acc[istep]) > Math.Abs(peak)) { peak = acc[istep]; at = istep; }
            }

            DataList["Acc"].Add(acc);
            PeakList["Acc"].Add(new Peak(peak, at));
            // The summary value is recomputed because the new channel may now hold the largest
            // peak.
            PeakValue["Acc"] = Calc.PeakValue(PeakList["Acc"]);
            ChannelInfo channel = new ChannelInfo() { Label = label, Unit = "cm/s/s", Calib = 0.0, Offset = 0.0 };
            Channels.Add(channel);
            ChannelCount++;
        }

        // check the type of the data file, this process is fast because of header reading
        public static Record.FileTypes CheckFileType(string filename)
        {
            // Reads up to the first 1024 bytes of the file and tests them in a fixed order.
            // Content signatures come first, then the lower-case extension, then a BCD date at
            // byte 4, then a scan for zero bytes, and finally a "CORRECTED" prefix; anything left
            // is Text. Because content is tested first, a file's header can override its
            // extension.
            string fn = Path.GetFileName(filename);
            string bn = Path.GetFileNameWithoutExtension(filename);
            string ex = Path.GetExtension(filename).ToLower();
            byte[] hd;

            using (FileStream fs = File.Open(filename, FileMode.Open, FileAccess.Read))
            using (BinaryReader br = new BinaryReader(fs))
            {
                // ReadBytes returns fewer bytes for a short file, so the real length is saved in
                // hdLength before padding.
                hd = br.ReadBytes(1024);
            }
            int hdLength = hd.Length;
            // Padding to 1024 zero bytes lets the fixed offsets below, such as 48 or 516, be read
            // without a range check. Only the first hdLength bytes are later scanned for zeros, so
            // the padding is never taken as binary content.
            Array.Resize(ref hd, 1024);

            // ByteToString trims NULs and spaces, and the text is compared in upper case.
            if (ByteToString(hd, 0, 39).ToUpper() == "STRONG GROUND MOTION RECORDS OF TURKIYE")
            {
                return Record.FileTypes.Turkey;
            }

            string hd16 = ByteToString(hd, 0, 16).ToUpper();
            // Padding to 16 characters makes the Substring calls below work even when the trimmed
            // header text is shorter.
            hd16 = (hd16 + new string(' ', 16)).Substring(0, 16);
            string hd4 = hd16.Substring(0, 4);
            string hd2 = hd4.Substring(0, 2);

            // The NilimCsv signature is only a "SOURCE" prefix in the header text.
            if (hd16.Substring(0, 6) == "SOURCE")
            {
                return Record.FileTypes.NilimCsv;
            }
            if (hd16.Substring(0, 5) == "01/61")
            {
                return Record.FileTypes.JmaHex;
            }
            if (hd4 == "TRH(")
            {
                return Record.FileTypes.Jma87;
            }
            if (hd4 == "SITE")
            {
                return Record.FileTypes.JmaAcc;
            }
            if (hd4 == "****")
            {
                // Both SMAC layouts begin with "****". A valid BCD date at byte 516 picks Mdu2e;
                // otherwise the file is taken as Md.
                return IsDateTime(hd, 516) ? Record.FileTypes.Mdu2e : Record.FileTypes.Md;
            }
            if (hd2 == "A-" || hd2 == "B-")
            {
                // An "A-" or "B-" prefix is taken as Dbl only when byte 48 is the character '2'.
                // Otherwise the checks go on to the extension.
                if (hd[48] == '2') { return Record.FileTypes.Dbl; }
            }
            // A case that knows its extension but finds no matching signature sets this to false,
            // so the BCD-date test below cannot reclassify it. Extensions not listed keep it true.
            bool checksDateTime = true;
            switch (ex)
            {
                case ".acf": return Record.FileTypes.Acf;
                case ".ew1":
                case ".ew2":
                case ".ns1":
                case ".ns2":
                case ".ud1":
                case ".ud2":
                    // A file with a K-NET-style extension counts as Knet only when its header
                    // begins "ORIG"; otherwise it is read as plain text.
                    return hd4 == "ORIG" ? Record.FileTypes.Knet : Record.FileTypes.Text;
                case ".v1a":
                case ".v2a":
                    // The "UNCO" or "CORR" prefix decides between Gns and the fallback checks.
                    if (hd4 == "UNCO" || hd4 == "CORR") { return Record.FileTypes.Gns; }
                    checksDateTime = false; break;
                case ".v1c":
                case ".v2c":
                    if (hd4 == "UNCO" || hd4 == "CORR") { return Record.FileTypes.Cosmos; }
                    checksDateTime = false; break;
                case ".v1":
                    if (hd4 == "UNCO") { return Record.FileTypes.V1; }
                    checksDateTime = false; break;
                case ".v2":
                    if (hd4 == "CORR") { return Record.FileTypes.V2; }
                    checksDateTime = false; break;
                case ".ew":
                case ".ns":
                case ".ud":
                    return hd4 == "ORIG" ? Record.FileTypes.Knet : Record.FileTypes.Text;
                case ".dat":
                    // A .dat file whose bytes 4 to 9 form a valid BCD date is taken as Mdu2c.
                    if (IsDateTime(hd, 4)) { return Record.FileTypes.Mdu2c; }
                    checksDateTime = false; break;
                case ".imvfw": return Record.FileTypes.ImvCsv;
                // Byte 4 holds '/' when the file starts with a "yyyy/" date. WriteAcFile writes
                // its header line in that form.
                case ".ac": return hd[4] == '/' ? Record.FileTypes.Ac : Record.FileTypes.Text;
                case ".csv":
                    // Sonas is recognised by the file name, not the content. The name is padded to
                    // 8 characters so shorter names compare without throwing.
                    if ((fn + new string(' ', 8)).Substring(0, 8) == "Node ID ") { return Record.FileTypes.SonasCsv; }
                    if (hd4 == "SITE") { return Record.FileTypes.JmaCsv; }
                    // Takes the characters at 4, 7, 13 and 16. A first line starting like
                    // "yyyy.MM.dd hh:mm:ss" has '.' at 4 and 7 and ':' at 13 and 16, which makes
                    // "..::".
                    string sdate = ((char)hd[4]).ToString() + ((char)hd[7]).ToString() + ((char)hd[13]).ToString() + ((char)hd[16]).ToString();
                    if (sdate == "..::") { return Record.FileTypes.FeCsv; } else { return Record.FileTypes.Csv; }
                case ".dbl": return Record.FileTypes.Dbl;
                case ".evt":
                    if (hd[0] == 'K') { return Record.FileTypes.Evt; }
                    checksDateTime = false; break;
                case ".gbd":
                    if (hd[0] == '$') { return Record.FileTypes.Gbd; }
                    checksDateTime = false; break;
                case ".smc":
                    // Only the three listed prefixes mark Smc; anything else falls back to the
                    // later checks.
                    if (hd4 == "0 UN" || hd4 == "1 UN" || hd4 == "2 CO") { return Record.FileTypes.Smc; }
                    checksDateTime = false; break;
                case ".t3w": return Record.FileTypes.T3w;
                case ".win":
                    // The first four bytes, read as a big-endian integer, decide the layout. If
                    // they are zero, a BCD date is expected at byte 5 (Win32); otherwise at byte 4
                    // (WinKgc).
                    if (ByteToInt(hd, 0, 4) == 0)
                    {
                        if (IsDateTime(hd, 5)) { return Record.FileTypes.Win32; }
                    }
                    else if (IsDateTime(hd, 4)) { return Record.FileTypes.WinKgc; }
                    checksDateTime = false; break;
                case ".at2": return Record.FileTypes.Peer;
                case ".txt":
                    // Six dots in the base name means seven dot-separated parts, which is the name
                    // form ReadMSeedAsciiFile requires.
                    if (bn.Count(c => c == '.') == 6) { return Record.FileTypes.MSeedAscii; }
                    return Record.FileTypes.Text;
            }
            // The date test reads six BCD bytes from byte 4. The regex is not anchored, so any
            // extension that starts with a dot and two digits, such as ".27" or ".123", gives
            // WinLs.
            if (checksDateTime && IsDateTime(hd, 4))
            {
                if (Regex.IsMatch(ex, @"\.\d{2}")) { return Record.FileTypes.WinLs; }
                return Record.FileTypes.Mdu2c;
            }
            // Any zero byte in the real header marks an unrecognised binary file. ReadDataFile
            // then finds no data and throws.
            for (int i = 0; i < hdLength; i++)
            {
                if (hd[i] == 0x0) { return Record.FileTypes.Unknown; }
            }
            // A "CORRECTED" prefix is read as V2 whatever the extension, provided no earlier test
            // matched.
            if (hd16.Substring(0, 9) == "CORRECTED") { return Record.FileTypes.V2; }
            return Record.FileTypes.Text;
        }

        /// <summary>
        /// Merges another record's channels after this one's; app is changed in place. Both sample
        /// rates must be whole numbers, and app is resampled to this record's rate when they
        /// differ. The longer record is then cut to the shorter one's step count. For example, 100
        /// Hz with 6000 steps plus 200 Hz with 12000 steps resamples app to 6000 steps and needs no
        /// cut. SourceFiles must already exist, as set by ReadDataFile.
        /// </summary>
        public void AppendData(Record app)
        {
            int apfreq = (int)app.SampleFreq;
            int selfreq = (int)SampleFreq;
            // Casting to int and comparing back tests for whole numbers: 100 and 50 pass, while
            // 99.5 throws.
            if (apfreq == app.SampleFreq && selfreq == SampleFreq)
            {
                if (apfreq != selfreq) { app.ResampleWave(selfreq); }
            }
            else { throw new Exception("AppendData: Sampling frequency is not the integer multiple, so appending data cannot be resampled."); }

            // ResizeDataList returns new arrays cut to the shorter length, so only "Acc" is
            // resized; other keys keep their old length.
            if (StepCount > app.StepCount)
            {
                DataList["Acc"] = ResizeDataList(DataList["Acc"], app.StepCount);
                StepCount = app.StepCount;
            }
            else if (StepCount < app.StepCount)
            {
                app.DataList["Acc"] = ResizeDataList(app.DataList["Acc"], StepCount);
                app.StepCount = StepCount;
            }

            DataList["Acc"].AddRange(app.DataList["Acc"]);
            PeakList["Acc"].AddRange(app.PeakList["Acc"]);
            // The appended ChannelInfo objects are shared with app, not copied.
            Channels.AddRange(app.Channels);
            ChannelCount += app.ChannelCount;
            DisplayName += "+" + app.DisplayName;
            SourceFile data = new SourceFile(app.FileName, app.ChannelCount, app.FileType);
            SourceFiles.Add(data);
        }

        public void CalcIntensity()
        {
            // Channels are grouped in consecutive triples (0–2, 3–5, and so on), and integer
            // division drops any channels left over. With 7 channels there are 2 sensors and
            // channel 6 is ignored. With fewer than 3, SensorCount becomes 0 and Intensities is
            // left as it was.
            SensorCount = ChannelCount / 3;
            if (SensorCount < 1) { return; }
            Intensities = new List<double>();
            for (int i = 0; i < SensorCount; i++)
            {
                int ch = i * 3;
                List<double[]> acc = new List<double[]>() { DataList["Acc"][ch], DataList["Acc"][ch + 1], DataList["Acc"][ch + 2] };
                // Each sensor's three arrays go to Wave.JMASeismicIntensity together with the step
                // interval, so TimeInterval must already be set.
                Intensities.Add(Wave.JMASeismicIntensity(TimeInterval, acc));
            }
        }

        // apply Butterworth filter
        public void ApplyFilter(double flc, double fhc, int nbut)
        {
            // The filtered result is never assigned back, so the filtering depends on
            // Wave.BandPassFilter changing the passed array. PeakList keeps the values from before
            // filtering until FindPeak runs.
            for (int ich = 0; ich < ChannelCount; ich++)
            {
                Wave.BandPassFilter(TimeInterval, nbut, flc, fhc, DataList["Acc"][ich]);
            }
        }

        // resampling record by newsampfreq
        public void ResampleWave(int newFreq)
        {
            // Both rates are taken as whole numbers of Hz. The new step count uses integer
            // arithmetic: 6000 steps from 100 to 50 Hz gives 3000. Only "Acc" is resampled; other
            // DataList keys keep the old rate.
            int oldFreq = (int)SampleFreq;
            int newstep = StepCount * newFreq / oldFreq;
            List<double[]> newAcc = new List<double[]>();
            for (int ch = 0; ch < ChannelCount; ch++)
            {
                newAcc.Add(Wave.ReSampling(oldFreq, newFreq, DataList["Acc"][ch]));
            }
            DataList["Acc"] = newAcc;
            StepCount = newstep;
            SampleFreq = newFreq;
            TimeInterval = 1d / newFreq;
            // Peaks are recomputed because resampling moves both the values and their step
            // positions.
            FindPeak();
        }

        // rearrange wave channels
        public void RearrangeChannels(int[] channels)
        {
            // Builds a new channel order from indices, silently skipping any outside
            // 0..ChannelCount−1. Sample arrays are copied, but the ChannelInfo objects are shared.
            // With 3 channels, {2, 0, 5} gives two channels: old 2, then old 0. An empty array
            // changes nothing. PeakList is not rebuilt.
            if (channels.Length < 1) { return; }
            int chCount = 0;
            List<ChannelInfo> newChannels = new List<ChannelInfo>();
            List<double[]> newData = new List<double[]>();
            for (int i = 0; i < channels.Length; i++)
            {
                int ch = channels[i];
                if (ch >= 0 && ch < this.ChannelCount)
                {
                    newData.Add(new double[StepCount]);
                    // The copy gives each listed channel its own array, so a duplicated index
                    // gives two independent arrays that share one ChannelInfo.
                    Array.Copy(DataList["Acc"][ch], newData[chCount], StepCount);
                    newChannels.Add(Channels[ch]);
                    chCount++;
                }
            }
            DataList["Acc"] = newData;
            Channels = newChannels;
            ChannelCount = chCount;
        }

        // find peaks
        public void FindPeak()
        {
            // Replaces PeakList["Acc"] with, for each channel, the signed sample of largest
            // magnitude and its step. Ties keep the earliest one: [1, −3, 3] gives Peak(−3, 1).
            // Each channel must have at least one sample.
            PeakList["Acc"] = new List<Peak>();
            for (int ich = 0; ich < ChannelCount; ich++)
            {
                double val = DataList["Acc"][ich][0];
                int at = 0;
                for (int istep = 1; istep < StepCount; istep++)
                {
                    if (Math.Abs(val) < Math.Abs(DataList["Acc"][ich][istep]))
                    {
                        val = DataList["Acc"][ich][istep];
                        at = istep;
                    }
                }
                PeakList["Acc"].Add(new Peak(val, at));
            }
            // The summary is recomputed from the new per-channel peaks.
            PeakValue["Acc"] = Calc.PeakValue(PeakList["Acc"]);
        }

        // information
        public string LongInformation()
        {
            // Builds a multi-line report. The station coordinates, the event section and the
            // epicentral distance appear only when the matching latitude or longitude is non-zero.
            // The per-channel peak lines need PeakList["Acc"] to hold ChannelCount entries. The
            // intensity lines need CalcIntensity to have filled SensorCount and Intensities.
            if (!HasData) { return "No data"; }
            string info = "";
            string lf = Environment.NewLine;

            info += "Station info" + lf;
            info += "- code: " + Station.Code + lf;
            info += "- name: " + Station.Name + lf;
            if (Station.Latitude != 0 || Station.Longitude != 0)
            {
                info += "- latitude: " + Station.Latitude.ToString("0.0000°") + lf;
                info += "- longitude: " + Station.Longitude.ToString("0.0000°") + lf;
            }

            if (Event.Latitude != 0 || Event.Longitude != 0)
            {
                info += "Event info" + lf;
                info += "- origin time: " + Event.OriginTime.ToString("yyyy/MM/dd HH:mm:ss") + lf;
                info += "- epicenter: " + Event.Epicenter + lf;
                info += "- latitude: " + Event.Latitude.ToString("0.0000°") + lf;
                info += "- longitude: " + Event.Longitude.ToString("0.0000°") + lf;
                info += "- depth: " + Event.Depth.ToString("0 km") + lf;
                info += "- magnitude: " + Event.Magnitude.ToString("0.0") + lf;
            }

            info += "Record info" + lf;
            info += "- start time: " + StartTime.ToString("yyyy/MM/dd HH:mm:ss") + lf;
            if (AdjustTime > DateTime.MinValue) { info += "- adjusted time: " + AdjustTime.ToString("yyyy/MM/dd HH:mm:ss") + lf; }
            info += "- filename: " + FileName + lf;
            // The description comes from the enum's position in fileTypeDescs.
            info += "- filetype: " + fileTypeDescs[(int)FileType] + lf;
            info += "- display name: " + DisplayName + lf;
            info += "- channels: " + ChannelCount.ToString() + lf;
            info += "- steps: " + StepCount.ToString() + lf;
            info += "- sample freq: " + SampleFreq.ToString() + " Hz" + lf;
            if (Station.Latitude != 0 || Station.Longitude != 0)
            {
                if (Event.Latitude != 0 || Event.Longitude != 0)
                {
                    // The distance is computed only when both the station and the event have
                    // coordinates.
                    double dist = Calc.EpicDist(Station, Event);
                    info += "- epicentral distance: " + dist.ToString("0.0 km") + lf;
                }
            }
            info += "- peaks:" + lf;
            for (int i = 0; i < ChannelCount; i++)
            {
                // Channel numbers are 1-based and two digits wide; the unit comes from each
                // channel.
                info += " ch#" + (i + 1).ToString("00") + " (" + Channels[i].Label + "): " +
                    PeakList["Acc"][i].Value.ToString("0.00 ") + Channels[i].Unit + lf;
            }
            if (SensorCount > 0)
            {
                info += "- JMA intensities:" + lf;
                for (int i = 0; i < SensorCount; i++)
                {
                    // Sensor i covers channels 3i to 3i+2, the same grouping CalcIntensity uses.
                    string chs = Channels[i * 3].Label + ", " + Channels[i * 3 + 1].Label + " and " + Channels[i * 3 + 2].Label;
                    info += " sensor#" + (i + 1).ToString("00") + " (" + chs + "): " + Intensities[i].ToString("0.0") + lf;
                }
            }
            return info;
        }

        //----------------------------------------------------------------------
        // private methods
        //----------------------------------------------------------------------

        private string InferJmaContFilename(string filename)
        {
            // Works out the next minute's file name. The first character is the year: a digit d
            // gives 1990+d, and a letter gives 2000 plus its distance from 'A'. The second
            // character is the month: a digit for 1–9, or 'A'–'C' for 10–12. Then come two digits
            // each for day, hour and minute. The name must have at least 8 characters.
            string fn = Path.GetFileName(filename);
            char ch = fn[0];
            int year = Char.IsNumber(ch) ? 1990 + ch - '0' : 2000 + ch - 'A';
            ch = fn[1];
            int month = Char.IsNumber(ch) ? ch - '0' : ch - 'A' + 10;
            int day = int.Parse(fn.Substring(2, 2));
            int hour = int.Parse(fn.Substring(4, 2));
            int minute = int.Parse(fn.Substring(6, 2));
            int second = 0;
            DateTime dt = new DateTime(year, month, day, hour, minute, second);
            // Adding one minute lets DateTime handle the carry. Minute 59 of hour 23 on a month's
            // last day rolls over to day 01, 00:00 of the next month, which changes the month
            // character too.
            dt = dt.AddMinutes(1);
            year = dt.Year;
            month = dt.Month;
            day = dt.Day;
            hour = dt.Hour;
            minute = dt.Minute;
            // Re-encodes with the same rules and keeps the original directory and extension.
            fn = (year < 2000) ? (year - 1990).ToString() : ((char)(year - 2000 + 'A')).ToString();
            fn += (month < 10) ? month.ToString() : ((char)(month - 10 + 'A')).ToString();
            fn += day.ToString("00") + hour.ToString("00") + minute.ToString("00");
            fn = Path.Combine(Path.GetDirectoryName(filename), fn + Path.GetExtension(filename));
            return fn;
        }

        private string InferT3wContFilename(string filename)
        {
            // Expects the name to start with 14 digits (yyyyMMddHHmmss), then ".nnn.t3w". The
            // regex is not anchored, so the fields are still cut from position 0.
            string fn = Path.GetFileName(filename);
            if (!Regex.IsMatch(fn, @"\d{14}\.\d{3}\.t3w")) { throw new Exception("InferT3wContFilename: " + filename + " is not expected name."); }
            int year = int.Parse(fn.Substring(0, 4));
            int month = int.Parse(fn.Substring(4, 2));
            int day = int.Parse(fn.Substring(6, 2));
            int hour = int.Parse(fn.Substring(8, 2));
            int minute = int.Parse(fn.Substring(10, 2));
            int second = int.Parse(fn.Substring(12, 2));
            DateTime dt = new DateTime(year, month, day, hour, minute, second);
            // The next file starts 10 minutes later. Everything after the first 14 characters,
            // such as ".001.t3w", is kept, so 23:55:00 becomes 00:05:00 of the next day.
            dt = dt.AddMinutes(10);
            fn = dt.ToString("yyyyMMddHHmmss") + fn.Substring(14);
            return Path.Combine(Path.GetDirectoryName(filename), fn);
        }

        private string InferWinLsContFilename(string filename)
        {
            string fn = Path.GetFileName(filename);
            // Expects "yyMMddHH.mm" with the minute after the dot. Two-digit years of 80 and above
            // map to the 1900s, and the rest to the 2000s.
            if (!Regex.IsMatch(fn, @"\d{8}\.\d{2}")) { throw new Exception("InferWinLsContFilename: " + filename + " is not expected name."); }
            int year = int.Parse(fn.Substring(0, 2));
            year += (year >= 80) ? 1900 : 2000;
            int month = int.Parse(fn.Substring(2, 2));
            int day = int.Parse(fn.Substring(4, 2));
            int hour = int.Parse(fn.Substring(6, 2));
            int minute = int.Parse(fn.Substring(9, 2));
            int second = 0;
            DateTime dt = new DateTime(year, month, day, hour, minute, second);
            dt = dt.AddMinutes(1);
            // Writes the name after one minute in the same form: minute 59 of hour 23 on the last
            // day of year 99 gives "00010100.00".
            fn = dt.ToString("yyMMddHH") + "." + dt.Minute.ToString("00");
            return Path.Combine(Path.GetDirectoryName(filename), fn);
        }

        private string InferWinKgcContFilename(string filename)
        {
            // A name may hold 12 digits (per-minute files) or 10 digits (hourly files). The
            // 12-digit pattern is tested first, because a 12-digit name also contains 10 digits.
            string fn = Path.GetFileName(filename);
            int minInterval;
            if (Regex.IsMatch(fn, @"\d{12}\.win"))
            {
                minInterval = 1;
            }
            else if (Regex.IsMatch(fn, @"\d{10}\.win"))
            {
                minInterval = 60;
            }
            else { throw new Exception("InferWinKgcContFilename: " + filename + " is not expected name."); }
            int year = int.Parse(fn.Substring(0, 4));
            int month = int.Parse(fn.Substring(4, 2));
            int day = int.Parse(fn.Substring(6, 2));
            int hour = int.Parse(fn.Substring(8, 2));
            int minute = (minInterval == 1) ? int.Parse(fn.Substring(10, 2)) : 0;
            int second = 0;
            DateTime dt = new DateTime(year, month, day, hour, minute, second);
            // Adds one minute or sixty minutes, so hourly files step by a whole hour.
            dt = dt.AddMinutes(1 * minInterval);
            string bn = Path.GetDirectoryName(filename);
            switch (minInterval)
            {
                case 1:
                    fn = dt.ToString("yyyyMMddHHmm") + ".win";
                    // A minute file at minute 59 moves the directory as well. If the last folder
                    // name has two characters, it becomes the new hour. When the hour wraps to 00
                    // and the parent folder also has two characters, that folder becomes the new
                    // day. So ".../15/23/...2359.win" leads to ".../16/00/...0000.win". Month and
                    // year folders are never changed.
                    if (minute == 59)
                    {
                        string[] parts = bn.Split(Path.DirectorySeparatorChar);
                        int psize = parts.Length;
                        if (psize > 0 && parts[psize - 1].Length == 2)
                        {
                            hour = dt.Hour;
                            parts[psize - 1] = hour.ToString("00");
                            if (hour == 0 && psize > 1 && parts[psize - 2].Length == 2)
                            {
                                day = dt.Day;
                                parts[psize - 2] = day.ToString("00");
                            }
                        }
                        bn = String.Join(Path.DirectorySeparatorChar.ToString(), parts);
                    }
                    break;
                case 60:
                    fn = dt.ToString("yyyyMMddHH") + ".win";
                    break;
            }
            return Path.Combine(bn, fn);
        }

        // integrate acceleration to get velocity and displacement
        public void IntegrateAcc(int startCh = 0)
        {
            // Integrates each acceleration channel with the method chosen in Integ, which must be
            // set. With startCh 0, the Vel, Disp and Husid lists are reset. A non-zero startCh
            // adds only the channels from that index on. Their list positions match their channel
            // indices only when those lists already hold exactly startCh entries.
            List<string> slist = new List<string>() { "Vel", "Disp", "Husid" };
            if (startCh == 0)   // first call
            {
                foreach (string chkey in slist)
                {
                    DataList[chkey] = new List<double[]>();
                    PeakList[chkey] = new List<Peak>();
                }
            }

            double dt = TimeInterval;
            double lcfreq = Integ.LowCutFreq;
            int order = Integ.ButOrder;

            // integration
            for (int ch = startCh; ch < ChannelCount; ch++)
            {
                List<double[]> vd = null;
                // Picks one of four Wave integrators. Any other IntegMethod leaves vd null, which
                // is then reported as an exception.
                switch (Integ.IntegMethod)
                {
                    case IntegMethods.Fft:  // FFT
                        vd = Wave.IntegrationFft(dt, order, lcfreq, DataList["Acc"][ch]);
                        break;
                    case IntegMethods.Sdof:  // SDOF
                        vd = Wave.IntegrationSdof(dt, DataList["Acc"][ch], Integ.VelFreq, Integ.VelDamp, Integ.DispFreq, Integ.DispDamp);
                        break;
                    case IntegMethods.Latice:  // Nigam's method
                        vd = Wave.IntegrationLatice(dt, DataList["Acc"][ch], lcfreq);
                        break;
                    case IntegMethods.Trapezoid:  // baseline correction
                        vd = Wave.IntegrationTrapezoid(dt, DataList["Acc"][ch], (int)Integ.BaselineTarget, Integ.BaselineOrder);
                        break;
                }

                // velocity and displacement
                if (vd == null) { throw new Exception("IntegrateAcc: Invalid IntegMethod"); }
                double[] vel = vd[0];
                double[] disp = vd[1];

                // differentiation upon request
                if (Channels[ch].Label.IndexOf("[V]") > 0 && Channels[ch].Differentiated == 0)
                {
                    double[] acc = Wave.Differentiation(dt, DataList["Acc"][ch]);
                    Array.Copy(vel, disp, StepCount);
                    Array.Copy(DataList["Acc"][ch], vel, StepCount);
                    Array.Copy(acc, DataList["Acc"][ch], StepCount);
                    // Recomputes every acceleration peak, because this channel's acceleration
                    // array has just been replaced.
                    FindPeak();
                    Channels[ch].Differentiated = 1;
                }

                DataList["Vel"].Add(vel);
                DataList["Disp"].Add(disp);

                // HUSID
                DataList["Husid"].Add(new double[StepCount]);
                // A zero placeholder is added first so the index ch exists, and then it is
                // replaced by Wave.HusidFunction's result.
                DataList["Husid"][ch] = Wave.HusidFunction(dt, DataList["Acc"][ch], false);
                // The Husid peak is the final value at the last step. Each Husid array is then
                // divided by it, so the curve ends at 1. A final value of zero leads to NaN or
                // infinity in that division.
                PeakList["Husid"].Add(new Peak(DataList["Husid"][ch][StepCount - 1], StepCount - 1));
                for (int istep = 0; istep < StepCount; istep++)
                {
                    DataList["Husid"][ch][istep] /= PeakList["Husid"][ch].Value;
                }
            }

            // peaks
            PeakList["Vel"] = Calc.PeakValue(DataList["Vel"]);
            PeakList["Disp"] = Calc.PeakValue(DataList["Disp"]);
            foreach (string chkey in slist)
            {
                // Updates the one-number summaries for Vel, Disp and Husid.
                PeakValue[chkey] = Calc.PeakValue(PeakList[chkey]);
            }
        }

        // multiply factor
        public void MultiplyFactor(double[] fact)
        {
            // Factors are applied channel by channel and wrap around when they run out: {a, b, c}
            // over 6 channels gives a, b, c, a, b, c. An empty array throws. Peaks are not
            // refreshed here.
            int fpos = 0;
            for (int ch = 0; ch < ChannelCount; ch++)
            {
                for (int istep = 0; istep < StepCount; istep++)
                {
                    DataList["Acc"][ch][istep] *= fact[fpos];
                }
                if (++fpos == fact.Length) { fpos = 0; }
            }
        }

        // pick channels
        public void PickChannel(int[] chans)
        {
            // Keeps the listed channels in the given order. Unlike RearrangeChannels, it does not
            // check indices, so a bad index throws. The arrays are shared, not copied, so a
            // repeated index gives two channels backed by one array. A null or empty array leaves
            // the record unchanged.
            if (chans == null || chans.Length == 0) { return; }
            List<double[]> newData = new List<double[]>();
            List<ChannelInfo> newChannels = new List<ChannelInfo>();
            int nCh = chans.Length;
            for (int i = 0; i < nCh; i++)
            {
                newData.Add(DataList["Acc"][chans[i]]);
                newChannels.Add(Channels[chans[i]]);
            }
            DataList["Acc"] = newData;
            Channels = newChannels;
            ChannelCount = nCh;
        }

        // read digital data from files
        public void ReadDataFile(string filename)
        {
            // Classifies the file, runs the matching reader, and finishes only when that reader
            // set HasData; otherwise it throws. Channels is not cleared here, and most readers add
            // to it by index from 0. A Record that already holds channels therefore keeps the old
            // entries in front.
            HasData = false;
            // FileType is set before dispatch because ReadWinFile reads it to choose between its
            // two layouts. Several readers overwrite it afterwards.
            FileType = CheckFileType(filename);
            switch (FileType)
            {
                case Record.FileTypes.Ac: ReadAcFile(filename); break;
                case Record.FileTypes.Acf: ReadAcfFile(filename); break;
                case Record.FileTypes.Knet: ReadKnetFile(filename); break;
                case Record.FileTypes.Md: ReadMdFile(filename); break;
                case Record.FileTypes.Mdu2e:
                case Record.FileTypes.Mdu2c: ReadMdu2File(filename); break;
                case Record.FileTypes.MSeedAscii: ReadMSeedAsciiFile(filename); break;
                case Record.FileTypes.T3w: ReadT3wFile(filename); break;
                case Record.FileTypes.Dbl: ReadDblFile(filename); break;
                case Record.FileTypes.Evt: ReadEvtFile(filename); break;
                case Record.FileTypes.Smc: ReadSmcFile(filename); break;
                case Record.FileTypes.Cosmos: ReadCosmosFile(filename); break;
                case Record.FileTypes.Cdmg: ReadCdmgFile(filename); break;
                case Record.FileTypes.V1: ReadV1File(filename); break;
                case Record.FileTypes.V2: ReadV2File(filename); break;
                case Record.FileTypes.Gns: ReadGnsFile(filename); break;
                case Record.FileTypes.Gbd: ReadGbdFile(filename); break;
                case Record.FileTypes.Peer: ReadPeerFile(filename); break;
                case Record.FileTypes.Jma87: ReadJma87File(filename); break;
                case Record.FileTypes.JmaCsv: ReadJmaCsvFile(filename); break;
                case Record.FileTypes.JmaAcc: ReadJmaAccFile(filename); break;
                case Record.FileTypes.JmaHex: ReadJmaHexFile(filename); break;
                case Record.FileTypes.FeCsv: ReadFeCsvFile(filename); break;
                case Record.FileTypes.NilimCsv: ReadNilimCsvFile(filename); break;
                case Record.FileTypes.WinLs:
                case Record.FileTypes.WinKgc: ReadWinFile(filename); break;
                case Record.FileTypes.Win32: ReadWin32File(filename); break;
                case Record.FileTypes.Turkey: ReadTurkishFile(filename); break;
                case Record.FileTypes.ImvCsv: ReadImvCsvFile(filename); break;
                case Record.FileTypes.SonasCsv: ReadSonasCsvFile(filename); break;
                case Record.FileTypes.Csv: ReadLinedTextFile(filename); break;
                case Record.FileTypes.Text:
                    // Text files use the row-per-step reader or the block reader, as
                    // FileOption.DataForm chooses. Csv files always use the row-per-step reader.
                    if (FileOption.DataForm == DataForms.Line) { ReadLinedTextFile(filename); }
                    else { ReadBlockedTextFile(filename); }
                    break;
                case Record.FileTypes.Unknown: break;
            }
            if (HasData)
            {
                FileName = filename;
                if (FileType == Record.FileTypes.Knet)  // special case for K-NET files
                {
                    // Knet records are built from several component files with the same base name,
                    // so the display name ends in ".*".
                    DisplayName = Path.GetFileNameWithoutExtension(filename) + ".*";
                }
                else
                {
                    DisplayName = Path.GetFileName(filename);
                }
                // Readers set either a rate or an interval, and the missing one is derived here:
                // 100 Hz gives 0.01 s, and 0.005 s gives 200 Hz. A TimeInterval left non-zero from
                // an earlier read would take priority.
                if (TimeInterval == 0)
                {
                    TimeInterval = 1d / SampleFreq;
                }
                else
                {
                    SampleFreq = 1d / TimeInterval;
                }
                SourceFile data = new SourceFile(FileName, ChannelCount, FileType);
                // Starts a new one-entry source list. AppendData adds to it later.
                SourceFiles = new List<SourceFile> { data };
                // Peaks are always recomputed from the loaded samples, replacing any peaks a
                // reader took from the file.
                FindPeak();
            }
            else
            {
                throw new Exception("ReadDataFile: Failed to read " + filename);
            }
        }

        // remove offset
        // if t (sec) is zero, offset is all average of waveform length
        public void RemoveOffset(double toff)
        {
            // With toff > 0, the mean is taken over the first toff seconds. Adding 0.001 keeps a
            // quotient such as 5 / 0.01 from truncating to 499 instead of 500. The window must not
            // exceed StepCount. With toff ≤ 0, the whole record is averaged.
            int nstep = toff > 0 ? (int)(toff / TimeInterval + 0.001) : StepCount;
            for (int ich = 0; ich < ChannelCount; ich++)
            {
                double off = 0;
                for (int istep = 0; istep < nstep; istep++) { off += DataList["Acc"][ich][istep]; }
                off /= nstep;
                for (int istep = 0; istep < StepCount; istep++)
                {
                    DataList["Acc"][ich][istep] -= off;
                }
                // The removed mean is also subtracted from the channel's Offset.
                if (Channels[ich] != null)
                {
                    Channels[ich].Offset -= off;
                }
            }
            // Peaks move once the mean is subtracted, so they are recomputed.
            FindPeak();
        }

        // x-y wave rotation
        // angle : If angle is set to zero and both channels are pair of N*-S* and E*-W*, angle is optimized
        public void RotateWave(double angle)
        {
            // Rotates the first two channels of each consecutive triple; the third is never
            // touched. The regex checks that a label starts with a three-digit azimuth.
            Regex r = new Regex(@"^\d{3}.+");
            for (int i = 0; i < ChannelCount / 3; i++)
            {
                int ch1 = i * 3;
                int ch2 = ch1 + 1;
                bool hasAzimuths = r.IsMatch(Channels[ch1].Label) && r.IsMatch(Channels[ch2].Label);
                double ang;
                // With angle 0, rotation is done only for Ac records whose first two labels carry
                // azimuths. The pair is turned by the first channel's azimuth and relabelled
                // "000"/"090". The method returns at the first triple that does not qualify,
                // leaving any later triples unrotated.
                if (angle == 0) // optimized angle for K-NET ns-ew pair
                {
                    if (!hasAzimuths || FileType != Record.FileTypes.Ac) { return; }
                    ang = Int32.Parse(Channels[ch1].Label.Substring(0, 3));
                    Wave.WaveRotation(ang, DataList["Acc"][ch1], DataList["Acc"][ch2]);
                    Channels[ch1].Label = "000" + Channels[ch1].Label.Substring(3);
                    Channels[ch2].Label = "090" + Channels[ch2].Label.Substring(3);
                }
                else
                {
                    ang = angle;
                    Wave.WaveRotation(ang, DataList["Acc"][ch1], DataList["Acc"][ch2]);
                    // For an Ac record with azimuth labels, the whole-degree part of the angle is
                    // subtracted and reduced into 0–359. Labels "030…" and "120…" rotated by 45
                    // become "345…" and "075…".
                    if (FileType == Record.FileTypes.Ac & hasAzimuths)
                    {
                        int ang1 = Int32.Parse(Channels[ch1].Label.Substring(0, 3));
                        int ang2 = Int32.Parse(Channels[ch2].Label.Substring(0, 3));
                        ang1 -= (int)ang; ang1 %= 360; if (ang1 < 0) ang1 += 360;
                        ang2 -= (int)ang; ang2 %= 360; if (ang2 < 0) ang2 += 360;
                        Channels[ch1].Label = ang1.ToString("000") + Channels[ch1].Label.Substring(3);
                        Channels[ch2].Label = ang2.ToString("000") + Channels[ch2].Label.Substring(3);
                    }
                    else
                    {
                        // Any other record gets the negated angle appended, rounded to a whole
                        // degree with a sign: 45 adds "(-45°)" and 30.6 adds "(-31°)". Repeated
                        // rotations keep adding such text.
                        string angl = "(" + ((-ang).ToString("+0;-0")) + "°)";
                        Channels[ch1].Label += angl;
                        Channels[ch2].Label += angl;
                    }
                }
            }
        }

        // trim waveform
        public void TrimTime(double start, double length = 0)
        {
            // Cuts or pads acceleration to a window of length seconds from start; a length of 0 or
            // a length past the end keeps everything to the end. At 100 Hz with 6000 steps, start
            // 10 and length 20 give steps 1000 to 2999. PeakList is not updated.
            List<double[]> dataAcc = new List<double[]>();
            int st = Math.Min((int)(start * SampleFreq), StepCount);
            int nst = Math.Min((int)(length * SampleFreq), StepCount - st); // number of steps to remain
            if (nst <= 0 || nst > StepCount - st) { nst = StepCount - st; }
            // A negative start pads the front with the channel mean. At 100 Hz with 6000 steps,
            // start −2 and length 0 give 200 padded steps plus all 6000 samples, 6200 in total.
            // With length 30, only the first 2800 samples follow the padding.
            if (st < 0) // negative start
            {
                st = -st;
                for (int ich = 0; ich < ChannelCount; ich++)
                {
                    double off = Stats.Average(DataList["Acc"][ich]);
                    double[] newAcc = new double[nst];
                    for (int i = 0; i < st; i++) { newAcc[i] = off; }
                    Array.Copy(DataList["Acc"][ich], 0, newAcc, st, nst - st);
                    dataAcc.Add(newAcc);
                }
            }
            else
            {
                for (int ich = 0; ich < ChannelCount; ich++)
                {
                    double[] newAcc = new double[nst];
                    Array.Copy(DataList["Acc"][ich], st, newAcc, 0, nst);
                    dataAcc.Add(newAcc);
                }
            }
            DataList["Acc"] = dataAcc;
            StepCount = nst;
            // The time moves by the exact start value, even though the step count was truncated.
            StartTime = StartTime.AddSeconds(start);
        }

        // write data to an AC format file
        public void WriteAcFile(string filename)
        {
            // Writes the fixed-column layout ReadAcFile expects. The header holds a 19-character
            // time, then 4-character channel count, 4-character rate and 6-character step count, a
            // space, and "code: name". Each channel header is 10-character fields for label, peak,
            // peak step, offset and calib, then the unit; samples follow, 8 per line in width 10.
            // The rate must print in four characters for the columns to line up.
            try
            {
                using (StreamWriter sw = new StreamWriter(filename, false, Encoding.ASCII))
                {
                    string str = StartTime.ToString("yyyy/MM/dd HH:mm:ss");
                    str += string.Format("{0,4}{1,4}{2,6}", ChannelCount, SampleFreq, StepCount);
                    str += (" " + Station.Code.Trim() + ": " + Station.Name.Trim());
                    sw.WriteLine(str);
                    for (int ic = 0; ic < ChannelCount; ic++)
                    {
                        string fm = "10:0.000";
                        string key = "Acc";
                        // A label containing "[V]" after its first character is written from the
                        // "Vel" data and peaks with four decimals. Such a record needs
                        // IntegrateAcc to have run first.
                        if (Channels[ic].Label.IndexOf("[V]") > 0)
                        {
                            fm = "10:0.0000";
                            key = "Vel";
                        }
                        str = string.Format("{0,-10}{1," + fm + "}{2,10}",
                           Channels[ic].Label.Trim(), PeakList[key][ic].Value, PeakList[key][ic].At);
                        // The file is written as ASCII, which would turn "²" into '?', so the unit
                        // is rewritten with "/s/s".
                        string unit = Channels[ic].Unit.Replace("/s²", "/s/s");

                        str += string.Format("{0," + fm + "}{1,10:0.000e+0}{2,-10}",
                            Channels[ic].Offset, Channels[ic].Calib, unit);
                        sw.WriteLine(str);
                        str = "";
                        for (int istep = 0; istep < StepCount; istep++)
                        {
                            str += string.Format("{0," + fm + "}", DataList[key][ic][istep]);
                            // A line is written after every 8th value and after the last one, so
                            // 6003 steps give 750 full lines and one line of 3.
                            if (istep == StepCount - 1 || (istep + 1) % 8 == 0)
                            {
                                sw.WriteLine(str);
                                str = "";
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The failure is rethrown as a plain Exception that carries only the message, with
                // this method's name in front.
                throw new Exception("WriteAcFile: " + ex.Message);
            }
        }

        //-------------------------------------------------------------
        // Static methods
        //-------------------------------------------------------------

        // change BCD to int
        private static int BcdToInt(byte[] bytes, int start, int len)
        {
            // Each byte holds two decimal digits, high nibble first, and bytes are joined most
            // significant first: 0x20 0x21 gives 2021. Nibbles above 9 are not rejected here.
            int ret = 0;
            for (int i = start; i < start + len; i++)
            {
                ret = ret * 100 + bytes[i] / 16 * 10 + bytes[i] % 16;
            }
            return ret;
        }

        //  Date and Time Check
        private static bool IsDateTime(byte[] bytes, int start)
        {
            int[] bcds;

            // Rejects the six bytes at once if any nibble is above 9, so non-BCD bytes never reach
            // the range checks.
            for (int i = start; i < start + 6; i++)
            {
                if (bytes[i] / 16 > 9) { return false; }
                if (bytes[i] % 16 > 9) { return false; }
            }
            bcds = new int[6];
            for (int i = 0; i < 6; i++)
            {
                bcds[i] = BcdToInt(bytes, start + i, 1);
            }
            if (bcds[0] < 0 || bcds[0] > 99) { return false; }
            // Checks each field's range: month 1–12, day 1–31, hour 0–23, minute and second 0–59.
            // A day such as 31 in a 30-day month still passes, since the month length is not
            // checked.
            if (bcds[1] < 1 || bcds[1] > 12) { return false; }
            if (bcds[2] < 1 || bcds[2] > 31) { return false; }
            if (bcds[3] < 0 || bcds[3] > 23) { return false; }
            if (bcds[4] < 0 || bcds[4] > 59) { return false; }
            if (bcds[5] < 0 || bcds[5] > 59) { return false; }

            return true;
        }

        // change byte serial to date and time
        private static DateTime ByteSerialToDateTime(byte[] bytes, int start)
        {
            // Reads a signed 4-byte count of seconds from 1980 and splits off seconds, minutes,
            // hours and whole days. The day count is made 1-based before the year loop.
            int sec = ByteToInt(bytes, start, 4);

            int remind = sec / 60;
            int second = sec - 60 * remind;
            sec = remind / 60;
            int minute = remind - 60 * sec;
            remind = sec / 24;
            int hour = sec - 24 * remind;
            remind++;
            int year = 1980;
            int leap;
            // Subtracts whole years until the remainder is zero or below, then restores the last
            // year. For example, 2,678,400 seconds is 31 days, giving day 32. That is still within
            // 1980 (366 days), so DaysToMonthDay yields month 2, day 1.
            do
            {
                if (year % 400 == 0)
                {
                    leap = 1;
                }
                else if (year % 4 == 0 && year % 100 != 0)
                {
                    leap = 1;
                }
                else
                {
                    leap = 0;
                }
                remind -= (365 + leap);
                year++;
            }
            while (remind > 0);

            remind += (365 + leap);
            year--;
            int[] md = DaysToMonthDay(year, remind);
            return new DateTime(year, md[0], md[1], hour, minute, second);
        }

        // change two's complement bytes to int
        private static int ByteToInt(byte[] bytes, int start, int len)
        {
            // Big-endian, treating the top bit of the first byte as the sign: FF FE with len 2
            // gives 65534 − 65536 = −2. A len of up to 4 fits the int result.
            long ret = 0;
            for (int i = start; i < start + len; i++)
            {
                ret = ret * 256 + bytes[i];
            }
            if ((bytes[start] & 0x80) > 0)
            {
                ret -= (1L << len * 8);
            }
            return (int)ret;
        }

        // change 4bytes to single variable
        private static float ByteToSingle(byte[] bytes, int start)
        {
            // The bytes are reversed because the source is big-endian and BitConverter uses the
            // machine's order. The method assumes a little-endian host.
            byte[] bs = new byte[4];
            Array.Copy(bytes, start, bs, 0, 4);
            Array.Reverse(bs);
            return BitConverter.ToSingle(bs, 0);
        }

        // change bytes to string
        private static string ByteToString(byte[] bytes, int start, int len)
        {
            byte[] bs = new byte[len];
            Array.Copy(bytes, start, bs, 0, len);
            // A Japanese current culture uses code page 932, and any other culture uses ASCII.
            // Leading and trailing NULs and spaces are trimmed, so short fields padded with zeros
            // become empty strings.
            Encoding enc = (CultureInfo.CurrentCulture.TwoLetterISOLanguageName == "ja") ?
                Encoding.GetEncoding(932) : Encoding.ASCII;
            return enc.GetString(bs).Trim(new char[] { '\0', ' ' });
        }

        // change bytes to unsigned variable
        private static uint ByteToUint(byte[] bytes, int start, int len)
        {
            // Same big-endian build-up as ByteToInt but without the sign step, so FF FE gives
            // 65534.
            long ret = 0;
            for (int i = start; i < start + len; i++)
            {
                ret = ret * 256 + bytes[i];
            }
            return (uint)ret;
        }

        //  month and day from days
        private static int[] DaysToMonthDay(int year, int days)
        {
            // Turns a 1-based day of the year into {month, day}, adding 29 February in leap years:
            // day 60 of a leap year gives {2, 29}. A count beyond the year returns null, and 0
            // returns {1, 0}.
            int[] mdays = { 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };
            if ((year % 4 == 0 && year % 100 != 0) || year % 400 == 0)
            {
                mdays[1]++;
            }
            for (int i = 0; i < 12; i++)
            {
                if (days <= mdays[i])
                {
                    return new int[] { i + 1, days };
                }
                days -= mdays[i];
            }
            return null;
        }

        // change file type to the description text
        public static string FileTypeDesc(Record.FileTypes ft)
        {
            // Indexes fileTypeDescs by the enum value; a value outside the 33 members throws.
            return fileTypeDescs[(int)ft];
        }

        // resize each wave of the data list, filling the extended part with zero
        private static List<double[]> ResizeDataList(List<double[]> data, int newsize)
        {
            // Always returns new arrays, copying up to newsize samples per channel, so the
            // caller's arrays are never changed. A longer target is zero-filled: 6000 → 5000 keeps
            // the first 5000, and 5000 → 6000 adds 1000 zeros.
            List<double[]> resized = new List<double[]>();
            for (int ich = 0; ich < data.Count; ich++)
            {
                double[] wave = new double[newsize];
                int ncopy = data[ich].Length;
                if (ncopy > newsize) { ncopy = newsize; }
                Array.Copy(data[ich], wave, ncopy);
                if (newsize > ncopy)
                {
                    for (int istep = ncopy; istep < newsize; istep++) { wave[istep] = 0; }
                }
                resized.Add(wave);
            }
            return resized;
        }

        // DBL header
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto, Pack = 2)]
        struct DBL_FHEADER
        {
            /// <summary>
            /// Sequential layout with 2-byte packing gives 512 bytes: a 112-byte note, then steps,
            /// a spare short, channels, rate, dt, delay and a 384-byte memo. ReadDblFile uses
            /// Marshal.SizeOf of this struct to decide how many header bytes to read. Numeric
            /// fields are read in the machine's byte order.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 112)]
            public byte[] note;
            public int steps;
            public Int16 dummy;
            public Int16 chans;
            public Int16 freqs;
            public float dt;
            public Int16 delay;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 384)]
            public byte[] memo;
        }

        // DBL channel header
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto, Pack = 4)]
        struct DBL_CHEADER
        {
            /// <summary>
            /// With 4-byte packing this channel header is 96 bytes. ReadDblFile reads one per
            /// channel directly after the file header, and uses only label, unit and calib.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] label;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public byte[] unit;
            public float full;
            public int digit;
            public float calib;
            public int dummy;
            public int zero;
            public int max;
            public int min;
            public int gain;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 24)]
            public byte[] memo;
        }

        // read Ac format file
        private void ReadAcFile(string filename)
        {
            // Reads the layout WriteAcFile produces. Numbers are parsed with the invariant
            // culture. The peaks in the file are loaded, but ReadDataFile recomputes them
            // afterwards.
            DataList["Acc"] = new List<double[]>();
            PeakList["Acc"] = new List<Peak>();
            using (StreamReader sr = new StreamReader(filename, Encoding.Default))
            {
                NumberFormatInfo numberFormat = CultureInfo.InvariantCulture.NumberFormat;
                string tmp = sr.ReadLine();
                // A start time that cannot be parsed leaves MinValue instead of failing the read.
                StartTime = DateTime.TryParse(tmp.Substring(0, 19), out DateTime st) ? st : DateTime.MinValue;
                ChannelCount = Int32.Parse(tmp.Substring(19, 4));
                SampleFreq = double.Parse(tmp.Substring(23, 4), numberFormat);
                StepCount = Int32.Parse(tmp.Substring(27, 6));
                // Everything from column 34 on is split at the first ':' into station code and
                // name. Without a colon, the whole text becomes the name.
                tmp = tmp.Substring(34);
                int index = tmp.IndexOf(":");
                if (index > 0)
                {
                    Station.Code = tmp.Substring(0, index);
                    Station.Name = tmp.Substring(index + 1).Trim();
                }
                else
                {
                    Station.Code = "";
                    Station.Name = tmp;
                }
                // Number of data lines per channel, with 8 values per line: 6003 steps give 751
                // lines.
                int nline = (StepCount - 1) / 8 + 1;
                for (int ch = 0; ch < ChannelCount; ch++)
                {
                    tmp = sr.ReadLine();
                    DataList["Acc"].Add(new double[StepCount]);
                    ChannelInfo channel = new ChannelInfo();
                    channel.Label = tmp.Substring(0, 10).Trim();
                    PeakList["Acc"].Add(new Peak(Convert.ToDouble(tmp.Substring(10, 10), numberFormat),
                        Convert.ToInt32(tmp.Substring(20, 10))));
                    // Offset, Calib and Unit are read only when the channel line is long enough.
                    // Shorter lines fall back to 0, 0 and "cm/s/s".
                    channel.Offset = tmp.Length >= 40 ? Convert.ToDouble(tmp.Substring(30, 10), numberFormat) : 0d;
                    channel.Calib = tmp.Length >= 50 ? Convert.ToDouble(tmp.Substring(40, 10), numberFormat) : 0d;
                    channel.Unit = tmp.Length > 50 ? tmp.Substring(50).Trim() : "cm/s/s";
                    index = 0;
                    for (int j = 0; j < nline; j++)
                    {
                        tmp = sr.ReadLine();
                        for (int k = 0; k < 8; k++)
                        {
                            DataList["Acc"][ch][index] = double.Parse(tmp.Substring(k * 10, 10), numberFormat);
                            // Stops at StepCount, so the short last line of a channel is not read
                            // past its values.
                            if (++index == StepCount) { break; }
                        }
                    }
                    Channels.Add(channel);
                }
                PeakValue["Acc"] = Calc.PeakValue(PeakList["Acc"]);
            }
            FileType = Record.FileTypes.Ac;
            HasData = true;
        }

        // read acf file
        private void ReadAcfFile(string filename)
        {
            // The base name must have four '_'-separated parts, such as station_yymmdd_hhmm_X1.
            // The second and third parts give the start time, with years taken as 20yy.
            string extension = Path.GetExtension(filename);
            string directory = Path.GetDirectoryName(filename);
            if (!directory.EndsWith(Path.DirectorySeparatorChar.ToString())) { directory += Path.DirectorySeparatorChar; }
            string fn = Path.GetFileNameWithoutExtension(filename);
            string[] parts = fn.Split('_');
            if (parts.Length != 4)
            {
                throw new Exception(string.Format("ReadAcfFile: Unexpected filename ({0})", fn));
            }

            string[] chl = { "X", "Y", "Z" };

            // assume that all file names are same except number of sensor
            string stime = "20" + parts[1].Substring(0, 2) + "-" + parts[1].Substring(2, 2) + "-" + parts[1].Substring(4, 2);
            stime += " " + parts[2].Substring(0, 2) + ":" + parts[2].Substring(2, 2);
            StartTime = DateTime.Parse(stime);
            Station.Code = parts[0].ToUpper();
            fn = parts[0] + "_" + parts[1] + "_" + parts[2] + "_";
            int fnum = 0;
            string fileX;
            // Counts sensors by probing X1, X2, … until one is missing. The first missing number
            // minus one is the sensor count, and each sensor has three channels.
            do
            {
                fnum++;
                fileX = directory + fn + "X" + fnum.ToString() + extension;
            } while (File.Exists(fileX));
            if (fnum == 1)
            {
                throw new Exception("ReadAcfFile: channel files cannot be found.");
            }
            ChannelCount = (fnum - 1) * 3;

            for (int ch = 0; ch < ChannelCount; ch++)
            {
                // Channel ch becomes X, Y or Z by ch % 3, plus its sensor number: ch 4 gives "Y2".
                string label = chl[ch % 3] + (ch / 3 + 1).ToString();
                fileX = directory + fn + label + extension;
                // A missing Y or Z file is skipped, so ChannelCount is taken from the loaded
                // arrays at the end. The rate and step count come from the first file, X1, which
                // always exists here.
                if (File.Exists(fileX))
                {
                    string[] lines = File.ReadAllLines(fileX, Encoding.ASCII);
                    if (ch == 0)
                    {
                        SampleFreq = 1d / double.Parse(lines[3]);
                        StepCount = int.Parse(lines[5]);
                        DataList["Acc"] = new List<double[]>();
                    }
                    DataList["Acc"].Add(new double[StepCount]);

                    int ll = (StepCount - 1) / 5 + 8 + 1;
                    int istep = 0;
                    for (int j = 8; j < ll; j++)
                    {
                        for (int k = 0; k < 5; k++)
                        {
                            DataList["Acc"][DataList["Acc"].Count - 1][istep] = double.Parse(lines[j].Substring(k * 12, 12));
                            if (++istep == StepCount) { break; }
                        }
                    }
                    ChannelInfo channel = new ChannelInfo()
                    {
                       Label = label,
                       Unit = "cm/s²",
                       Calib = 0.0,
                       Offset = 0.0
                    };
                    Channels.Add(channel);
                }
            }
            ChannelCount = DataList["Acc"].Count;
            FileType = Record.FileTypes.Acf;
            HasData = true;
        }

        // read knet file
        private void ReadKnetFile(string filename)
        {
            // Whichever component file was opened, every sibling with the same base name and one
            // of the expected extensions is loaded. The plain set gives three channels; the
            // numbered set gives six, surface ("2") first, then borehole ("1"). Header values are
            // read from column 18 of fixed lines, and the first file found supplies event, station
            // and timing.
            string extension = Path.GetExtension(filename).ToUpper();
            string directory = Path.GetDirectoryName(filename);
            string fn = Path.GetFileNameWithoutExtension(filename);
            string[] fes = null;
            if (!directory.EndsWith(Path.DirectorySeparatorChar.ToString())) { directory += Path.DirectorySeparatorChar; }
            string fename = directory + fn;
            string[] exts = new string[] { ".NS", ".EW", ".UD" };
            int nch = 0;

            switch (extension)
            {
                case ".EW":
                case ".NS":
                case ".UD":
                    nch = 3;
                    exts = new string[] { ".NS", ".EW", ".UD" };
                    fes = new string[] { "NS", "EW", "UD" };
                    Station.Name = "K-NET station";
                    break;
                case ".EW1":
                case ".EW2":
                case ".NS1":
                case ".NS2":
                case ".UD1":
                case ".UD2":
                    nch = 6;
                    exts = new string[] { ".NS2", ".EW2", ".UD2", ".NS1", ".EW1", ".UD1" };
                    fes = new string[] { "NS-S", "EW-S", "UD-S", "NS-B", "EW-B", "UD-B" };
                    Station.Name = "KiK-net station";
                    break;
            }

            ChannelCount = 0;
            for (int i = 0; i < nch; i++)
            {
                string fname = fename + exts[i];
                if (File.Exists(fname))
                {
                    ChannelCount++;
                    string[] lines = File.ReadAllLines(fname, Encoding.ASCII);
                    ChannelInfo channel = new ChannelInfo();
                    if (ChannelCount == 1)
                    {
                        // If the event time cannot be parsed, all event fields are zeroed.
                        // LongInformation then leaves out the event section.
                        if (DateTime.TryParse(lines[0].Substring(18), out DateTime evtime))
                        {
                            Event.OriginTime = evtime;
                            Event.Latitude = double.Parse(lines[1].Substring(18));
                            Event.Longitude = double.Parse(lines[2].Substring(18));
                            Event.Depth = double.Parse(lines[3].Substring(18));
                            Event.Magnitude = double.Parse(lines[4].Substring(18));
                        }
                        else
                        {
                            Event.OriginTime = DateTime.MinValue;
                            Event.Latitude = 0; Event.Longitude = 0;
                            Event.Depth = 0; Event.Magnitude = 0;
                        }

                        Station.Code = lines[5].Substring(18).Trim();
                        Station.Latitude = double.Parse(lines[6].Substring(18));
                        Station.Longitude = double.Parse(lines[7].Substring(18));
                        if (DateTime.TryParse(lines[9].Substring(18), out DateTime dt))
                        {
                            StartTime = dt;
                            StartTime = StartTime.AddSeconds(-15);
                        }
                        else
                        {
                            StartTime = DateTime.MinValue;
                        }
                        SampleFreq = double.Parse(lines[10].Substring(18, 3)); // Hz
                        StepCount = int.Parse(lines[11].Substring(18)) * (int)SampleFreq;
                        DataList["Acc"] = new List<double[]>();
                    }
                    DataList["Acc"].Add(new double[StepCount]);

                    // instrument factor
                    string s = lines[13].Substring(18);
                    // The scale text is "numerator…/denominator". factor1 is the leading run of
                    // digits, spaces and dots, taken only when another character follows it.
                    // factor2 is the text after '/'. So "1000(X)/2000" gives 0.5. A text made only
                    // of such characters leaves factor1 at 1.
                    string ns = " 0123456789.";
                    int js;
                    for (js = 0; js < s.Length; js++)
                    {
                        if (!ns.Contains(s.Substring(js, 1))) { break; }
                    }
                    double factor1;
                    if (js < s.Length) { factor1 = double.Parse(s.Substring(0, js)); }
                    else { factor1 = 1; }

                    js = s.IndexOf("/");
                    double factor2;
                    if (js >= 0) { factor2 = double.Parse(s.Substring(js + 1)); }
                    else { factor2 = 1; }
                    double factor = factor1 / factor2;

                    // Data begin at line index 17 with 8 values of width 9 per line, so 12000
                    // steps need 1500 lines.
                    int j2 = 17 + (StepCount - 1) / 8 + 1;
                    int index = 0;
                    for (int j = 17; j < j2; j++)
                    {
                        for (int k = 0; k < 8; k++)
                        {
                            DataList["Acc"][ChannelCount - 1][index] = double.Parse(lines[j].Substring(k * 9, 9)) * factor;
                            if (++index == StepCount) { break; }
                        }
                    }

                    // The label comes from the file's position in the expected list, so a missing
                    // sibling does not shift the other labels.
                    channel.Label = fes[i];
                    channel.Calib = factor;
                    channel.Offset = 0.0;
                    Channels.Add(channel);
                }
            }
            // If no sibling file exists, HasData stays false and ReadDataFile reports the failure.
            if (ChannelCount > 0)
            {
                FileType = Record.FileTypes.Knet;
                HasData = true;
            }
        }

        // read blocked text file
        private void ReadBlockedTextFile(string filename)
        {
            // Each channel's samples run consecutively. The shared line pointer ist carries on
            // from where the previous channel ended, after skipping ChannelHeaderLineCount lines.
            // Values past StepCount on a line are dropped, and if the file ends early the
            // remaining samples stay zero.
            Encoding enc = (CultureInfo.CurrentCulture.TwoLetterISOLanguageName == "ja") ?
                Encoding.GetEncoding(932) : Encoding.ASCII;
            string[] lines = File.ReadAllLines(filename, enc);
            try
            {
                DataList["Acc"] = new List<double[]>();
                for (int ch = 0; ch < FileOption.ChannelCount; ch++)
                {
                    DataList["Acc"].Add(new double[FileOption.StepCount]);
                    Channels.Add(new ChannelInfo());
                    Channels[ch].Label = "ch#" + (ch + 1).ToString("00");
                }
                int nch = FileOption.ChannelCount;
                int ist = FileOption.HeaderLineCount;
                // In detail mode, fixed-width fields are cut from each line. With width 10, 8
                // columns and 6000 steps, each channel uses 750 lines, each at least 80 characters
                // long.
                if (FileOption.SpecifiesDetail)   // specifies position, column width, column numbers
                {
                    int colCount = FileOption.ColumnCount;
                    int colWidth = FileOption.ColumnWidth;
                    for (int ch = 0; ch < nch; ch++)
                    {
                        ist += FileOption.ChannelHeaderLineCount;
                        int istep = 0;
                        while (ist < lines.Length)
                        {
                            for (int ic = 0; ic < colCount; ic++)
                            {
                                string part = lines[ist].Substring(colWidth * ic, colWidth);
                                DataList["Acc"][ch][istep] = double.Parse(part) * FileOption.Factor;
                                if (++istep == FileOption.StepCount) { break; }
                            }
                            ist++;
                            if (istep == FileOption.StepCount) { break; }
                        }
                    }
                }
                else
                {   // separated by blank, tab, comma
                    char[] delim = new char[] { ' ', '\t' };    // if not comma, ReadLinedTextFile Method is used
                    for (int ch = 0; ch < nch; ch++)
                    {
                        ist += FileOption.ChannelHeaderLineCount;
                        int istep = 0;
                        while (ist < lines.Length)
                        {
                            string[] values = lines[ist].Split(delim, StringSplitOptions.RemoveEmptyEntries);
                            for (int ic = 0; ic < values.Length; ic++)
                            {
                                DataList["Acc"][ch][istep] = double.Parse(values[ic]) * FileOption.Factor;
                                if (++istep == FileOption.StepCount) { break; }
                            }
                            ist++;
                            if (istep == FileOption.StepCount) { break; }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any parse or index error is rethrown as a plain Exception carrying only its
                // message, with this method's name in front.
                throw new Exception("ReadBlockedTextFile: " + ex.Message);
            }

            ChannelCount = FileOption.ChannelCount;
            SampleFreq = FileOption.SampleFreq;
            StepCount = FileOption.StepCount;
            FileType = Record.FileTypes.Text;
            HasData = true;
        }

        // read lined text file
        private void ReadLinedTextFile(string filename)
        {
            // Each line is one time step, with one channel per field; empty fields are dropped, so
            // an empty CSV cell shifts the later columns left. With 3 channels and
            // IgnoresFirstColumn, "0.01,1.2,3.4,5.6" gives 1.2, 3.4 and 5.6, each times Factor.
            Encoding enc = (CultureInfo.CurrentCulture.TwoLetterISOLanguageName == "ja") ?
                Encoding.GetEncoding(932) : Encoding.ASCII;
            string[] lines = File.ReadAllLines(filename, enc);
            char[] delim = new char[] { ',' };
            int nst = FileOption.StepCount;
            if (FileOption.FileType != Record.FileTypes.Csv) { delim = new char[] { ',', ' ', '\t' }; }
            try
            {
                DataList["Acc"] = new List<double[]>();
                for (int ch = 0; ch < FileOption.ChannelCount; ch++)
                {
                    DataList["Acc"].Add(new double[FileOption.StepCount]);
                    Channels.Add(new ChannelInfo());
                    Channels[ch].Label = "ch#" + (ch + 1).ToString("00");
                }
                int iskip = FileOption.IgnoresFirstColumn ? 1 : 0;
                int nitem = FileOption.ChannelCount + iskip;
                int ist = FileOption.HeaderLineCount;
                // The optional label row sits directly after the skipped header lines. It must
                // have a field for every channel, and it uses the same column skip as the data
                // rows.
                if (FileOption.HasLabel)
                {
                    string[] labels = lines[ist].Split(delim, StringSplitOptions.RemoveEmptyEntries);
                    if (labels.Length >= nitem)
                    {
                        for (int ich = iskip; ich < nitem; ich++)
                        {
                            Channels[ich - iskip].Label = labels[ich].Trim();
                        }
                    }
                    else
                    {
                        throw new Exception(string.Format("ReadLinedTextFile: Error in reading header ({0})", lines[ist]));
                    }
                    ist++;
                }
                // Caps the steps at the number of lines left. Trailing blank lines count as steps
                // and fail the field-count check.
                if (nst > lines.Length - ist) { nst = lines.Length - ist; }
                for (int istep = 0; istep < nst; istep++, ist++)
                {
                    string[] values = lines[ist].Split(delim, StringSplitOptions.RemoveEmptyEntries);
                    if (values.Length >= nitem)
                    {
                        for (int ich = iskip; ich < nitem; ich++)
                        {
                            DataList["Acc"][ich - iskip][istep] = double.Parse(values[ich]) * FileOption.Factor;
                        }
                    }
                    else
                    {
                        throw new Exception(string.Format("ReadLinedTextFile: Error in reading data line ({0})", lines[ist]));
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("ReadLinedTextFile: " + ex.Message);
            }

            ChannelCount = FileOption.ChannelCount;
            SampleFreq = FileOption.SampleFreq;
            StepCount = nst;
            // The arrays were sized for FileOption.StepCount, so they are cut to the number of
            // rows actually read.
            DataList["Acc"] = ResizeDataList(DataList["Acc"], nst);
            if (FileOption.FileType == Record.FileTypes.Csv)
            {
                FileType = Record.FileTypes.Csv;
            }
            else
            {
                FileType = Record.FileTypes.Text;
            }
            HasData = true;
        }

        // read cdmg
        private void ReadCdmgFile(string filename)
        {
            // Each channel block ends with a line starting "/&", so those lines give the channel
            // count; every line needs at least two characters. A "CORR" first line means the
            // integer header starts at line index 25 and holds 100 reals; otherwise it starts at
            // 13 with 50 reals. Both headers are read only from the first channel block.
            string[] lines = File.ReadAllLines(filename, Encoding.ASCII);
            int nchan = 0;

            // count channel number
            for (int ich = 0; ich < lines.Length; ich++)
            {
                if (lines[ich].Substring(0, 2) == "/&") { nchan++; }
            }

            int hoffset;
            int headShift;
            if (lines[0].Substring(0, 4).ToUpper() == "CORR")
            {
                hoffset = 25;
                headShift = 1;
            }
            else
            {
                hoffset = 13;
                headShift = 0;
            }

            DataList["Acc"] = new List<double[]>();
            int[] head1 = new int[100];
            double[] head2;
            if (hoffset == 25)
            {
                head2 = new double[100];
            }
            else
            {
                head2 = new double[50];
            }
            int index = 0;
            // 100 integers at 16 per line take 7 lines. The reals at 8 per line take 13 lines (for
            // 100) or 7 lines (for 50).
            int nc1 = (head1.Length - 1) / 16 + 1;
            for (int ip = hoffset; ip < hoffset + nc1; ip++)
            {
                for (int ic = 0; ic < 16; ic++)
                {
                    head1[index] = Convert.ToInt32(lines[ip].Substring(ic * 5, 5));
                    if (++index == head1.Length) { break; }
                }
            }
            index = 0;
            int nc2 = (head2.Length - 1) / 8 + 1;
            for (int ip = hoffset + nc1; ip < hoffset + nc1 + nc2; ip++)
            {
                for (int ic = 0; ic < 8; ic++)
                {
                    head2[index] = Convert.ToDouble(lines[ip].Substring(ic * 10, 10));
                    if (++index == head2.Length) { break; }
                }
            }

            ChannelCount = nchan;
            Station.Code = lines[4 + headShift].Substring(12, 5).Trim();
            Station.Latitude = double.Parse(lines[4 + headShift].Substring(20, 6));
            if (lines[4 + headShift][26] == 'S') { Station.Latitude = -Station.Latitude; }
            Station.Longitude = double.Parse(lines[4 + headShift].Substring(29, 7));
            if (lines[4 + headShift][36] == 'W') { Station.Longitude = -Station.Longitude; }
            Station.Name = lines[5 + headShift].Substring(0, 40).Trim();

            // Start-time fields come from fixed integer header slots, and the step count and
            // interval from slots that depend on the layout. In the uncorrected form the interval
            // is converted to seconds.
            StartTime = new DateTime(head1[23], head1[21], head1[22], head1[16], head1[17], head1[18]);
            if (hoffset == 13)
            {
                StepCount = head1[27];
                TimeInterval = head2[12] * 0.001; // seconds
            }
            else
            {
                StepCount = head1[52];
                TimeInterval = head2[52]; // seconds
            }

            int offset = 0;
            for (int ich = 0; ich < ChannelCount; ich++)
            {
                ChannelInfo channel = new ChannelInfo();
                DataList["Acc"].Add(new double[StepCount]);
                int ip = offset + hoffset + nc1 + nc2;
                index = 0;
                // Lines starting '|' are skipped. The next line gives the unit: "cm/sec2" keeps
                // values as they are, and anything else multiplies by Calc.GRAVITY.
                while (lines[ip][0] == '|')
                {
                    ip++;
                }
                double factor = lines[ip].IndexOf("cm/sec2") >= 0 ? 1 : Calc.GRAVITY;
                int nnc;
                // A format such as "(8f10.3)" gives 8 values per line of width 10. The 'f' and '.'
                // are found from the end of the line. Without a '(' the defaults depend on the
                // layout.
                int i1 = lines[ip].LastIndexOf('(') + 1;
                int nn;
                if (i1 > 0)
                {
                    int i2 = lines[ip].LastIndexOf('f');
                    int i3 = lines[ip].LastIndexOf('.');
                    nnc = int.Parse(lines[ip].Substring(i1, i2 - i1));
                    nn = int.Parse(lines[ip].Substring(i2 + 1, i3 - i2 - 1));
                }
                else if (hoffset == 13)
                {
                    nnc = 8;
                    nn = 9;
                }
                else
                {
                    nnc = 8;
                    nn = 10;
                }

                ip++;
                int j2 = ip + (StepCount - 1) / nnc + 1;
                for (; ip < j2; ip++)
                {
                    for (int k = 0; k < nnc; k++)
                    {
                        DataList["Acc"][ich][index] = Convert.ToDouble(lines[ip].Substring(k * nn, nn)) * factor;
                        if (++index == StepCount) { break; }
                    }
                }
                // The label is cut from the channel header relative to offset. Each later channel
                // starts on the line after the previous channel's "/&".
                channel.Label = lines[offset + headShift + 6].Substring(9, 4).Trim();
                channel.Calib = 0.0;
                channel.Offset = 0.0;
                Channels.Add(channel);
                for (; lines[ip].Substring(0, 2) != "/&"; ip++) ;
                offset = (ip + 1);
            }
            FileType = Record.FileTypes.Cdmg;
            HasData = true;
        }

        // read cdmg v1
        private void ReadV1File(string filename)
        {
            // Each channel header holds its own step count, collected while counting the "/&"
            // block ends. StepCount is the smallest of them, so every channel fits. The fixed
            // headers from line index 13 are read only from the first block.
            string[] lines = File.ReadAllLines(filename, Encoding.ASCII);
            int offset = 0;
            int nchan = 0;

            // count channel number
            List<int> stepsOfChannels = new List<int>();
            for (int i = 0; i < lines.Length; i++)
            {
                if (lines[i].Length > 1 && lines[i].Substring(0, 2) == "/&")
                {
                    stepsOfChannels.Add(int.Parse(lines[offset + 10].Substring(16, 6)));
                    offset = i + 1;
                    nchan++;
                }
            }

            int hoffset = 13;
            DataList["Acc"] = new List<double[]>();
            int[] head1 = new int[100];
            double[] head2 = new double[50];
            int index = 0;
            int nc1 = (head1.Length - 1) / 16 + 1;
            for (int ip = hoffset; ip < hoffset + nc1; ip++)
            {
                for (int ic = 0; ic < 16; ic++)
                {
                    head1[index] = Convert.ToInt32(lines[ip].Substring(ic * 5, 5));
                    if (++index == head1.Length) { break; }
                }
            }
            index = 0;
            int nc2 = (head2.Length - 1) / 8 + 1;
            for (int ip = hoffset + nc1; ip < hoffset + nc1 + nc2; ip++)
            {
                for (int ic = 0; ic < 8; ic++)
                {
                    head2[index] = Convert.ToDouble(lines[ip].Substring(ic * 10, 10));
                    if (++index == head2.Length) { break; }
                }
            }

            ChannelCount = nchan;
            StepCount = stepsOfChannels.Min();
            Station.Code = lines[4].Substring(12, 5).Trim();
            Station.Latitude = double.Parse(lines[4].Substring(20, 6));
            if (lines[4][26] == 'S') { Station.Latitude = -Station.Latitude; }
            Station.Longitude = double.Parse(lines[4].Substring(29, 7));
            if (lines[4][36] == 'W') { Station.Longitude = -Station.Longitude; }
            Station.Name = lines[5].Substring(0, Math.Min(lines[5].Length, 40)).Trim();
            offset = lines[3].IndexOf("TRIGGER TIME:");
            if (offset > 0)
            {
                StartTime = DateTime.Parse(lines[3].Substring(offset + 13));
            }
            else { StartTime = DateTime.MinValue; }

            TimeInterval = head2[12] * 0.001; // seconds
            double factor = lines[11].IndexOf("G/10") > 0 ? Calc.GRAVITY / 10 : 1.0;
            offset = 0;
            double[] tm = new double[StepCount];
            for (int ich = 0; ich < ChannelCount; ich++)
            {
                DataList["Acc"].Add(new double[StepCount]);
                int ip = offset + hoffset + nc1 + nc2;
                index = 0;
                int nnc = 10;
                int nn = 7;

                int j2;
                // Samples come as time-value pairs, 10 fields of width 7 per line. The line count
                // is (steps − 1) × 2 / 10 + 1, so 1000 steps take 200 lines.
                for (j2 = ip + (stepsOfChannels[ich] - 1) * 2 / nnc + 1; ip < j2; ip++)
                {
                    for (int k = 0; k < nnc; k++)
                    {
                        // Values past StepCount are skipped, but the index still counts up to the
                        // channel's own length so the line pointer ends at the block's end. The
                        // extra k++ moves from each time field to its value.
                        if (index < StepCount)
                        {
                            tm[index] = Convert.ToDouble(lines[ip].Substring(k * nn, nn));
                            k++;
                            DataList["Acc"][ich][index] = Convert.ToDouble(lines[ip].Substring(k * nn, nn)) * factor;
                        }
                        if (++index == stepsOfChannels[ich]) { break; }
                    }
                }
                ChannelInfo channel = new ChannelInfo()
                {
                   Label = lines[offset + 6].Substring(9, 4).Trim(),
                   Calib = factor,
                   Offset = 0
                };
                Channels.Add(channel);
                for (; lines[ip].Substring(0, 2) != "/&"; ip++);
                offset = ip + 1;
            }
            // The final interval is the spacing of the first two time values, replacing the
            // header's value. At least two steps are needed.
            TimeInterval = tm[1] - tm[0];
            FileType = Record.FileTypes.Cdmg;
            HasData = true;
        }

        // read cdmg v2
        private void ReadV2File(string filename)
        {
            string[] lines = File.ReadAllLines(filename, Encoding.ASCII);
            // A "FILE" second line marks a single-channel layout. That layout has different header
            // lines, coordinates in degrees, minutes and seconds, and no "/&" scan.
            bool isFile = lines[1].Substring(0, 4).ToUpper() == "FILE";
            int offset = 0;
            int nchan = 0;

            // count channel number
            List<int> stepsOfChannels = new List<int>();
            if (isFile)
            {
                stepsOfChannels.Add(int.Parse(lines[15].Substring(0, 6)));
                nchan = 1;
            }
            else
            {
                for (int i = 0; i < lines.Length; i++)
                {
                    if (lines[i].Length > 1 && lines[i].Substring(0, 2) == "/&")
                    {
                        stepsOfChannels.Add(int.Parse(lines[offset + 15].Substring(0, 6)));
                        offset = i + 1;
                        nchan++;
                    }
                }
            }

            int hoffset = 25;
            DataList["Acc"] = new List<double[]>();
            int[] head1 = new int[100];
            double[] head2 = new double[100];
            int index = 0;
            int nc1 = (head1.Length - 1) / 16 + 1;
            for (int ip = hoffset; ip < hoffset + nc1; ip++)
            {
                for (int ic = 0; ic < 16; ic++)
                {
                    head1[index] = Convert.ToInt32(lines[ip].Substring(ic * 5, 5));
                    if (++index == head1.Length) { break; }
                }
            }
            index = 0;
            int nc2 = (head2.Length - 1) / 8 + 1;
            for (int ip = hoffset + nc1; ip < hoffset + nc1 + nc2; ip++)
            {
                for (int ic = 0; ic < 8; ic++)
                {
                    head2[index] = Convert.ToDouble(lines[ip].Substring(ic * 10, 10));
                    if (++index == head2.Length) { break; }
                }
            }

            ChannelCount = nchan;
            StepCount = stepsOfChannels.Min();
            if (isFile)
            {
                StartTime = DateTime.TryParse(lines[3].Substring(0, 22), out DateTime st) ? st : DateTime.MinValue;
                Station.Code = lines[5].Substring(12, 5).Trim();
                // Degrees, minutes and seconds are combined: 34, 03, 15 gives 34 + 3/60 + 15/3600
                // ≈ 34.0542. 'S' or 'W' flips the sign.
                Station.Latitude = double.Parse(lines[5].Substring(19, 3));
                Station.Latitude += double.Parse(lines[5].Substring(23, 2)) / 60;
                Station.Latitude += double.Parse(lines[5].Substring(26, 2)) / 3600;
                if (lines[5][28] == 'S') { Station.Latitude = -Station.Latitude; }
                Station.Longitude = double.Parse(lines[5].Substring(31, 3));
                Station.Longitude += double.Parse(lines[5].Substring(35, 2)) / 60;
                Station.Longitude += double.Parse(lines[5].Substring(38, 2)) / 3600;
                if (lines[5][40] == 'W') { Station.Longitude = -Station.Longitude; }
                Station.Name = lines[6].Substring(0, Math.Min(lines[6].Length, 72)).Trim();
                TimeInterval = double.Parse(lines[16].Substring(30, 8));
            }
            else
            {
                offset = lines[4].IndexOf("TRIGGER TIME:");
                if (offset > 0)
                {
                    StartTime = DateTime.TryParse(lines[4].Substring(offset + 13), out DateTime st) ? st : DateTime.MinValue;
                }
                else { StartTime = DateTime.MinValue; }
                Station.Code = lines[5].Substring(12, 5).Trim();
                Station.Latitude = double.Parse(lines[5].Substring(20, 6));
                if (lines[5][26] == 'S') { Station.Latitude = -Station.Latitude; }
                Station.Longitude = double.Parse(lines[5].Substring(29, 7));
                if (lines[5][36] == 'W') { Station.Longitude = -Station.Longitude; }
                Station.Name = lines[6].Substring(0, Math.Min(lines[6].Length, 40)).Trim();
                TimeInterval = double.Parse(lines[16].Substring(30, 8));
            }

            offset = 0;
            for (int ich = 0; ich < ChannelCount; ich++)
            {
                DataList["Acc"].Add(new double[StepCount]);
                // Data start one line after the fixed headers, with 8 values of width 10. The
                // samples are not scaled.
                int ip = offset + hoffset + nc1 + nc2 + 1;
                index = 0;
                int nnc = 8;
                int nn = 10;
                int j2;

                for (j2 = ip + (stepsOfChannels[ich] - 1) / nnc + 1; ip < j2; ip++)
                {
                    for (int k = 0; k < nnc; k++)
                    {
                        if (index < StepCount)
                        {
                            DataList["Acc"][ich][index] = Convert.ToDouble(lines[ip].Substring(k * nn, nn));
                        }
                        if (++index == stepsOfChannels[ich]) { break; }
                    }
                }
                ChannelInfo channel = new ChannelInfo()
                {
                   Label = lines[offset + 7].Substring(9, 4).Trim(),
                   Calib = 0,
                   Offset = 0
                };
                Channels.Add(channel);
                // The single-channel layout has no "/&" line to search for, so the loop stops
                // after its one channel.
                if (isFile) { break; }
                for (; lines[ip].Substring(0, 2) != "/&"; ip++) ;
                offset = (ip + 1);
            }
            FileType = Record.FileTypes.Cdmg;
            HasData = true;
        }

        // read cosmos file
        private void ReadCosmosFile(string filename)
        {
            // Each channel block ends with a line starting "End", so every line needs at least
            // three characters. Integers come from line indices 14–23 (10 per line, width 8) and
            // reals from 25–41 (6 per line, width 13, stopping at 100). Both are read only from
            // the first block.
            string[] lines = File.ReadAllLines(filename, Encoding.ASCII);
            int nchan = 0;

            // count channel number
            for (int ich = 0; ich < lines.Length; ich++)
            {
                if (lines[ich].Substring(0, 3) == "End") { nchan++; }
            }

            DataList["Acc"] = new List<double[]>();
            int[] head1 = new int[100];
            double[] head2 = new double[100];
            int index = 0;
            for (int ip = 14; ip < 24; ip++)
            {
                for (int ic = 0; ic < 10; ic++)
                {
                    head1[index] = Convert.ToInt32(lines[ip].Substring(ic * 8, 8));
                    if (++index == head1.Length) { break; }
                }
            }
            index = 0;
            for (int ip = 25; ip < 42; ip++)
            {
                for (int ic = 0; ic < 6; ic++)
                {
                    head2[index] = Convert.ToDouble(lines[ip].Substring(ic * 13, 13));
                    if (++index == head2.Length) { break; }
                }
            }

            Station.Code = lines[4].Substring(28, 6).Trim();
            // If the first code field is blank, the code is taken from columns 13–18 instead.
            if (Station.Code.Length == 0) { Station.Code = lines[4].Substring(13, 6).Trim(); }
            Station.Name = lines[4].Substring(40).Trim();
            StartTime = new DateTime(head1[39], head1[41], head1[42], head1[43], head1[44], head1[45]);
            TimeInterval = head2[61] * 0.001; // seconds
            SampleFreq = 1d / TimeInterval;
            // The step count is a real header value times the rate: 60 at 100 Hz gives 6000 steps.
            StepCount = (int)(head2[62] * SampleFreq);

            ChannelCount = nchan;
            int offset = 0;
            for (int ich = 0; ich < ChannelCount; ich++)
            {
                ChannelInfo channel = new ChannelInfo();
                DataList["Acc"].Add(new double[StepCount]);
                int ip = offset + 43;
                index = 0;
                // Lines starting '|' are skipped. The format line then gives the unit factor and,
                // through "(nFw.d)", the values per line and the field width, defaulting to 8 and
                // 10.
                while (lines[ip][0] == '|')
                {
                    ip++;
                }
                double factor = lines[ip].IndexOf("cm/sec2") >= 0 ? 1 : Calc.GRAVITY;
                int nnc;
                int i1 = lines[ip].LastIndexOf('(') + 1;
                int nn;
                if (i1 > 0)
                {
                    int i2 = lines[ip].LastIndexOf('f');
                    int i3 = lines[ip].LastIndexOf('.');
                    nnc = int.Parse(lines[ip].Substring(i1, i2 - i1));
                    nn = int.Parse(lines[ip].Substring(i2 + 1, i3 - i2 - 1));
                }
                else
                {
                    nnc = 8;
                    nn = 10;
                }

                ip++;
                int j2 = ip + (StepCount - 1) / nnc + 1;
                for (; ip < j2; ip++)
                {
                    for (int k = 0; k < nnc; k++)
                    {
                        DataList["Acc"][ich][index] = Convert.ToDouble(lines[ip].Substring(k * nn, nn)) * factor;
                        if (++index == StepCount) { break; }
                    }
                }
                channel.Label = lines[offset + 8].Substring(12, 8).Trim();
                channel.Calib = 0.0;
                channel.Offset = 0.0;
                Channels.Add(channel);
                for (; lines[ip].Substring(0, 3) != "End"; ip++) ;
                offset = (ip + 1);
            }
            FileType = Record.FileTypes.Cosmos;
            HasData = true;
        }

        // read dbl file
        private void ReadDblFile(string filename)
        {
            // Reads the fixed file header, then one channel header per channel, then all samples
            // in one buffer. Samples are interleaved by step, every channel per step. "B-" files
            // use 4-byte integers and any other code 2-byte ones, decoded with BitConverter in
            // machine order, unlike the big-endian helpers. Each sample is scaled by its channel's
            // calib.
            DataList["Acc"] = new List<double[]>();
            byte[] bytes;
            int bytesPerSample = 4;   // bytes of each steps
            using (FileStream fs = File.Open(filename, FileMode.Open, FileAccess.Read))
            using (BinaryReader br = new BinaryReader(fs))
            {
                bytes = br.ReadBytes(Marshal.SizeOf(typeof(DBL_FHEADER)));
                // The byte buffer is pinned so PtrToStructure can copy it into the struct, then
                // released at once.
                GCHandle handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
                DBL_FHEADER header = (DBL_FHEADER)Marshal.PtrToStructure(
                   handle.AddrOfPinnedObject(), typeof(DBL_FHEADER));
                handle.Free();
                string format = ByteToString(bytes, 0, 2);
                string[] machine_station = ByteToString(bytes, 2, 12).Split(' ');
                Instrument = machine_station[0];
                string dt = ByteToString(bytes, 48, 19);
                StartTime = DateTime.TryParse(dt, out DateTime st) ? st : DateTime.MinValue;
                // The adjusted time is at byte 96. If byte 98 is '/', a month/day/time text
                // follows and the year is taken from the start time. Otherwise two-digit year,
                // month and day come first, with the year taken as 20yy.
                if (ByteToString(bytes, 98, 1) == "/")
                {
                    dt = StartTime.ToString("yyyy") + "/" + ByteToString(bytes, 96, 14);
                }
                else
                {
                    dt = "20" + ByteToString(bytes, 96, 2) + "/" + ByteToString(bytes, 98, 2) + "/" + ByteToString(bytes, 100, 2);
                    dt += " " + ByteToString(bytes, 103, 8);
                }
                AdjustTime = DateTime.TryParse(dt, out DateTime at) ? at : DateTime.MinValue;
                ChannelCount = header.chans;
                StepCount = header.steps;
                SampleFreq = header.freqs;
                // A missing rate is derived from the interval, and 0.001 is added before
                // truncating so an interval of 0.01 still gives 100.
                if (SampleFreq <= 0) { SampleFreq = (int)(1d / header.dt + 0.001); }
                double deltime = header.delay / SampleFreq;
                // The start moves back by the delay in steps: 500 at 100 Hz is 5 seconds.
                StartTime = StartTime.AddSeconds(-deltime);
                bytesPerSample = (format == "B-") ? 4 : 2;
                for (int ch = 0; ch < ChannelCount; ch++)
                {
                    ChannelInfo channel = new ChannelInfo();
                    bytes = br.ReadBytes(Marshal.SizeOf(typeof(DBL_CHEADER)));
                    handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
                    DBL_CHEADER chead = (DBL_CHEADER)Marshal.PtrToStructure(
                       handle.AddrOfPinnedObject(), typeof(DBL_CHEADER));
                    handle.Free();
                    //  untreated : Digit, Zero, Max, Min, Gain
                    channel.Label = ByteToString(bytes, 0, 32);
                    channel.Unit = ByteToString(bytes, 32, 8);
                    channel.Calib = chead.calib;
                    channel.Offset = 0.0;
                    DataList["Acc"].Add(new double[StepCount]);
                    Channels.Add(channel);
                }
                bytes = br.ReadBytes(ChannelCount * StepCount * bytesPerSample);
            }

            int pos = 0;
            if (bytesPerSample == 4) // 4 bytes data
            {
                for (int i = 0; i < StepCount; i++)
                {
                    for (int j = 0; j < ChannelCount; j++)
                    {
                        DataList["Acc"][j][i] = BitConverter.ToInt32(bytes, pos);
                        pos += bytesPerSample;
                    }
                }
            }
            else    // 2 bytes data
            {
                for (int i = 0; i < StepCount; i++)
                {
                    for (int j = 0; j < ChannelCount; j++)
                    {
                        DataList["Acc"][j][i] = BitConverter.ToInt16(bytes, pos);
                        pos += bytesPerSample;
                    }
                }
            }
            for (int ch = 0; ch < ChannelCount; ch++)
            {
                double factor = Channels[ch].Calib;
                for (int i = 0; i < StepCount; i++)
                {
                    DataList["Acc"][ch][i] *= factor;
                }
            }
            string fn = Path.GetFileNameWithoutExtension(filename);
            int ifn = fn.LastIndexOf('.');
            if (ifn > 0)
            {
                // The station code is whatever follows the last '.' in the base name:
                // "xxx.ST01.dbl" gives "ST01".
                Station.Code = fn.Substring(ifn + 1);
            }
            FileType = Record.FileTypes.Dbl;
            HasData = true;
        }

        // read evt file
        private void ReadEvtFile(string filename)
        {
            // Loads the whole file. Byte 24 holds the bits per sample and byte 25 the bytes per
            // sample; 0 bytes means 3, and 0 bits means 8 × bytes. Header numbers are big-endian
            // at fixed offsets, with floats through ByteToSingle.
            long fl = new System.IO.FileInfo(filename).Length;
            if (fl > int.MaxValue) { throw new Exception(string.Format("ReadEvtFile: File size ({0}) is too large.", fl)); }
            byte[] bytes = File.ReadAllBytes(filename);
            DataList["Acc"] = new List<double[]>();

            int bit = bytes[24];
            int bytesPerSample = bytes[25];    // bytes per data
            if (bytesPerSample == 0) { bytesPerSample = 3; }
            if (bit == 0) { bit = 8 * bytesPerSample; }

            Station.Code = ByteToString(bytes, 608, 5);
            Station.Name = ByteToString(bytes, 613, 33);
            Station.Latitude = ByteToSingle(bytes, 648);
            Station.Longitude = ByteToSingle(bytes, 652);

            StepCount = (int)ByteToUint(bytes, 592, 4);
            ChannelCount = bytes[606] * 256 + bytes[607];
            SampleFreq = bytes[1650] * 256 + bytes[1651];
            // The start is a 4-byte count of seconds from 1980, converted by ByteSerialToDateTime.
            StartTime = ByteSerialToDateTime(bytes, 572);

            for (int ich = 0; ich < ChannelCount; ich++)
            {
                int offset = ByteToInt(bytes, 156 + 36 * ich, 4);
                double fullScale = ByteToSingle(bytes, 760 + 76 * ich);    // V
                double sensitivity = ByteToSingle(bytes, 764 + 76 * ich);    // V/G
                // Each channel is scaled by full scale over sensitivity times Calc.GRAVITY,
                // divided by 2^(bit−1): with 24 bits, that is 1 << 23.
                double factor = fullScale / sensitivity * Calc.GRAVITY;    // (cm/sec/sec) / Bit
                ChannelInfo channel = new ChannelInfo()
                {
                   Label = ByteToString(bytes, 728 + 76 * ich, 5),
                   Calib = factor / (1 << (bit - 1))
                };
                if (channel.Label.Length == 0) { channel.Label = "ch#" + (ich + 1).ToString("00"); }
                // The raw offset count is stored in physical units using the channel's calib.
                channel.Offset = offset * channel.Calib;
                Channels.Add(channel);
                DataList["Acc"].Add(new double[StepCount]);
            }

            // Data frames start at byte 2056. Each has a 48-byte header whose 2-byte field at +10
            // gives the data bytes. Samples per frame are those bytes divided by bytes per sample
            // and by channels: 900 bytes at 3 bytes and 3 channels gives 100 steps.
            int ip = 2056;
            int istep = 0;
            while (istep < StepCount)
            {
                int samples_block = ByteToInt(bytes, ip + 10, 2) / bytesPerSample / ChannelCount;
                ip += 48;
                for (int jstep = 0; jstep < samples_block; jstep++)
                {
                    for (int ich = 0; ich < ChannelCount; ich++)
                    {
                        DataList["Acc"][ich][istep] = ByteToInt(bytes, ip, bytesPerSample) * Channels[ich].Calib;
                        ip += bytesPerSample;
                    }
                    // Reading stops at StepCount even in the middle of a frame, so any data after
                    // it are ignored.
                    if (++istep == StepCount) { break; }
                }
            }
            FileType = Record.FileTypes.Evt;
            HasData = true;
        }

        // read csv record file of FE Corp
        private void ReadFeCsvFile(string filename)
        {
            // Each line starts with a time such as "yyyy.MM.dd hh:mm:ss.fff". Splitting its first
            // 23 characters on '.', ':' and ' ' leaves the milliseconds in part 6. The interval is
            // the millisecond difference between the first two lines, wrapped at 1000: 990
            // followed by 000 gives 10 ms, which is 100 Hz.
            string[] lines = File.ReadAllLines(filename, Encoding.ASCII);
            int nch = 3;
            int nst = lines.Length;
            int ms = int.Parse(lines[0].Substring(0, 23).Split(new char[] { '.', ':', ' ' })[6]);
            int interval = int.Parse(lines[1].Substring(0, 23).Split(new char[] { '.', ':', ' ' })[6]) - ms;
            if (interval < 0) { interval += 1000; }
            SampleFreq = (int)(1000d / interval);
            // Skips enough lines to reach the next whole second. A first value of 250 ms at 100 Hz
            // skips 25 lines, and the start time is read from that line.
            int skip = (int)(ms * SampleFreq / 1000d);
            nst -= skip;
            StartTime = DateTime.TryParse(lines[skip].Substring(0, 19), out DateTime st) ? st : DateTime.MinValue;
            try
            {
                DataList["Acc"] = new List<double[]>();
                for (int ich = 0; ich < nch; ich++)
                {
                    DataList["Acc"].Add(new double[nst]);
                    Channels.Add(new ChannelInfo());
                    // Three channels are fixed and labelled X, Y, Z. The first field of each line
                    // is the time and is skipped.
                    Channels[ich].Label = ((char)('X' + ich)).ToString();
                }
                int iskip = 1;
                int nitem = nch + iskip;
                char[] splitter = new char[] { ',' };
                for (int ist = 0; ist < nst; ist++)
                {
                    var ss = lines[ist + skip].Split(splitter);
                    if (ss.Length >= nitem)
                    {
                        for (int ich = iskip; ich < nitem; ich++)
                        {
                            DataList["Acc"][ich - iskip][ist] = double.Parse(ss[ich]);
                        }
                    }
                    else
                    {
                        throw new Exception(string.Format("ReadFeCsvFile: Error in reading data line ({0})", lines[ist + skip]));
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("ReadFeCsvFile: " + ex.Message);
            }
            ChannelCount = nch;
            StepCount = nst;
            int kursr = filename.LastIndexOf('_');
            int klsr = filename.LastIndexOf('.');
            // The digits between the last '_' and the last '.' of the path become a three-digit
            // station code: "…_7.csv" gives "007".
            if (klsr > kursr && int.TryParse(filename.Substring(kursr + 1, klsr - kursr - 1), out kursr))
            {
                Station.Code = kursr.ToString("000");
            }
            FileType = Record.FileTypes.FeCsv;
            HasData = true;
        }

        // read imv csv record file
        private void ReadImvCsvFile(string filename)
        {
            int nch = 0;
            int nst = 0;
            int ms = 0;
            char[] splitter = new char[] { ',' };
            string[] lines = System.IO.File.ReadAllLines(filename, Encoding.ASCII);
            // Only the first 18 lines are searched for "key,value" pairs. The channel count and
            // point count are required; a missing StartTime key leaves the start unchanged.
            for (int ip = 0; ip < 18; ip++)
            {
                string[] parts = lines[ip].Split(splitter);
                if (parts[0] == "Num_of_Ch") { nch = int.Parse(parts[1]); }
                if (parts[0] == "DataPointCount") { nst = int.Parse(parts[1]); }
                if (parts[0] == "SamplingFreq") { SampleFreq = int.Parse(parts[1].Replace("Hz", "")); }
                if (parts[0] == "StartTime")
                {
                    // Digits after the last '.' of the time are parsed as a whole number and
                    // removed before parsing the time.
                    int k = parts[2].LastIndexOf(".");
                    if (k >= 0)
                    {
                        ms = int.Parse(parts[2].Substring(k + 1));
                        parts[2] = parts[2].Substring(0, k);
                    }
                    string str = parts[1] + " " + parts[2];
                    StartTime = DateTime.TryParse(str, out DateTime st) ? st : DateTime.MinValue;
                }
            }
            if (nch < 1 || nst < 1)
            {
                throw new Exception("ReadImvCsvFile: Numbers of steps and/or channels cannot be obtained.");
            }
            // The code skips (rate − that number) rows and adds one second to the start. ".40" at
            // 100 Hz skips 60 rows, which reaches the next whole second when the fraction is
            // written in hundredths.
            ms = (ms > 0) ? (int)SampleFreq - ms : 0;
            nst -= ms;
            StartTime = StartTime.AddSeconds(ms > 0 ? 1 : 0);
            try
            {
                DataList["Acc"] = new List<double[]>();
                for (int ich = 0; ich < nch; ich++)
                {
                    DataList["Acc"].Add(new double[nst]);
                    Channels.Add(new ChannelInfo());
                    Channels[ich].Label = ((char)('X' + ich)).ToString();
                }
                int iskip = 1;
                int nitem = nch + iskip;
                for (int ist = 0; ist < nst; ist++)
                {
                    // Data rows start at line index 18. The first field is skipped, and each row
                    // needs one field per channel after it.
                    var ss = lines[ist + ms + 18].Split(splitter);
                    if (ss.Length >= nitem)
                    {
                        for (int ich = iskip; ich < nitem; ich++)
                        {
                            DataList["Acc"][ich - iskip][ist] = double.Parse(ss[ich]);
                        }
                    }
                    else
                    {
                        throw new Exception(string.Format("ReadImvCsvFile: Error in reading data line ({0})", lines[ist + ms + 18]));
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("ReadImvCsvFile: " + ex.Message);
            }
            ChannelCount = nch;
            StepCount = nst;
            FileType = Record.FileTypes.ImvCsv;
            HasData = true;
        }

        // read sonas cvs record file
        private void ReadSonasCsvFile(string filename)
        {
            char[] splitter = new char[] { ',' };
            string[] lines = System.IO.File.ReadAllLines(filename, Encoding.ASCII);
            // Row 0 holds the column names and row 1 is skipped. Every later row is one step at a
            // fixed 100 Hz, so trailing blank rows fail to parse.
            int nst = lines.Length - 2;
            string[] parts = lines[2].Split(splitter);
            string str = parts[0] + " " + parts[1].Substring(0, 8);
            StartTime = DateTime.TryParse(str, out DateTime st) ? st : DateTime.MinValue;
            // A zero in the third field of the first data row means 3 channels, read from columns
            // 5–7. Any other value means 6 channels, from columns 2–7. Every value is multiplied
            // by Calc.GRAVITY.
            int nch = (double.Parse(parts[2]) == 0) ? 3 : 6;
            int offset = 8 - nch;
            parts = lines[0].Split(splitter);
            DataList["Acc"] = new List<double[]>();
            for (int ich = 0; ich < nch; ich++)
            {
                DataList["Acc"].Add(new double[nst]);
                Channels.Add(new ChannelInfo());
                Channels[ich].Label = parts[offset + ich];
            }
            for (int ist = 0; ist < nst; ist++)
            {
                parts = lines[ist + 2].Split(splitter);
                for (int ich = 0; ich < nch; ich++)
                {
                    DataList["Acc"][ich][ist] = double.Parse(parts[offset + ich]) * Calc.GRAVITY;
                }
            }
            SampleFreq = 100;
            ChannelCount = nch;
            StepCount = nst;
            Station.Code = "SONAS";
            Station.Name = "SONAS sensor";
            FileType = Record.FileTypes.SonasCsv;
            HasData = true;
        }

        // read MSeed converted ascii file
        private void ReadMSeedAsciiFile(string filename)
        {
            string extension = Path.GetExtension(filename);
            string directory = Path.GetDirectoryName(filename);
            if (!directory.EndsWith(Path.DirectorySeparatorChar.ToString())) { directory += Path.DirectorySeparatorChar; }
            string fn = Path.GetFileNameWithoutExtension(filename);
            string[] parts = fn.Split('.');
            if (parts.Length != 7)
            {
                throw new Exception(string.Format("ReadMSeedAsciiFile: Unexpected filename ({0})", fn));
            }
            // Ex. XX.NCH.00.HNX.2021.187.232700.txt
            fn = parts[0] + "." + parts[1] + "." + parts[2];
            // Swaps the fourth name part for "*" to collect every component file with the same
            // network, station and time in this folder. They are taken in the order the file
            // system returns them, which is not sorted.
            fn += ".*." + parts[4] + "." + parts[5] + "." + parts[6] + extension;
            var chfiles = Directory.EnumerateFiles(directory, fn, SearchOption.TopDirectoryOnly);
            int nch = chfiles.Count();
            int ich = 0;
            foreach (string file in chfiles)
            {
                if (File.Exists(file))
                {
                    fn = Path.GetFileNameWithoutExtension(file);
                    parts = fn.Split('.');
                    string[] lines = File.ReadAllLines(file, Encoding.ASCII);
                    string[] keys = lines[0].Split(',');
                    if (ich == 0)
                    {
                        // The first header line is split on commas. The rate and step count are
                        // parsed after dropping the trailing 3 and 7 characters of their fields;
                        // the first file alone sets rate, steps and start.
                        SampleFreq = double.Parse(keys[2].Substring(0, keys[2].Length - 3));
                        StepCount = int.Parse(keys[1].Substring(0, keys[1].Length - 7));
                        StartTime = DateTime.Parse(keys[3]);
                        DataList["Acc"] = new List<double[]>();
                    }
                    DataList["Acc"].Add(new double[StepCount]);
                    // In "TSPAIR" files each data line begins with a 27-character time column,
                    // which is cut off so only the value is parsed.
                    if (keys[4].Trim() == "TSPAIR" )
                    {
                        for (int ist = 1; ist <= StepCount; ist++)
                        {
                            lines[ist] = lines[ist].Substring(27);
                        }
                    }
                    for (int ist = 0; ist < StepCount; ist++)
                    {
                        // Every later file must have at least StepCount data lines, because the
                        // first file's count is used for all channels.
                        DataList["Acc"][ich][ist] = double.Parse(lines[ist + 1]);
                    }
                    ChannelInfo channel = new ChannelInfo()
                    {
                        Label = parts[3],
                        Calib = 0.0,
                        Offset = 0.0
                    };
                    Channels.Add(channel);
                    ich++;
                }
            }
            // The station code is the second name part of the last file read.
            Station.Code = parts[1];
            ChannelCount = nch;
            if (ChannelCount > 0)
            {
                FileType = Record.FileTypes.MSeedAscii;
                HasData = true;
            }
        }

        // read nilim observed csv file
        private void ReadNilimCsvFile(string filename)
        {
            string[] lines = File.ReadAllLines(filename, Encoding.ASCII);
            int index;
            // The first 8 lines must each contain ':', so a file with a shorter header is rejected
            // before any data are read.
            for (int il = 0; il < 8; il++)
            {
                index = lines[il].IndexOf(':');
                if (index < 0)
                {
                    throw new Exception(string.Format("ReadNilimCsvFile: Error to read header line[{0}]", il));
                }
            }
            int nst = lines.Length - 9;
            char[] splitter = new char[] { ' ', ',' };

            try
            {
                DataList["Acc"] = new List<double[]>();
                index = lines[1].IndexOf(':');
                string[] parts1 = lines[1].Substring(index + 1).Split(splitter, StringSplitOptions.RemoveEmptyEntries);
                int nch = parts1.Length;
                for (int ich = 0; ich < nch; ich++)
                {
                    DataList["Acc"].Add(new double[nst]);
                    Channels.Add(new ChannelInfo());
                }
                index = lines[3].IndexOf(':');
                double factor = double.Parse(lines[3].Substring(index + 1));
                index = lines[4].IndexOf(':');
                string stime = lines[4].Substring(index + 1).Trim();
                index = lines[5].IndexOf(':');
                SampleFreq = double.Parse(lines[5].Substring(index + 1));
                parts1 = lines[8].Split(new char[] { ',' });
                // The station code is the text before the first '_' in the first column name. Each
                // label is cut at that same position in every column name, which assumes codes of
                // equal length.
                index = parts1[0].IndexOf('_');
                Station.Code = parts1[0].Substring(0, index);
                index++;
                for (int ich = 0; ich < nch; ich++)
                {
                    Channels[ich].Label = parts1[ich].Substring(index);
                    Channels[ich].Calib = factor;
                    Channels[ich].Unit = "cm/s/s";
                }
                // Data start at line index 9, one row per step. Split on space and comma without
                // removing empty entries, the first nch fields must be the values.
                for (int ist = 0; ist < nst; ist++)
                {
                    parts1 = lines[ist + 9].Split(splitter);
                    for (int ich = 0; ich < nch; ich++)
                    {
                        DataList["Acc"][ich][ist] = double.Parse(parts1[ich]);
                    }
                }
                // '_' between date and time becomes a space before parsing; an unparsable time
                // leaves MinValue.
                string stime2 = stime.Replace('_', ' ');
                StartTime = DateTime.TryParse(stime2, out DateTime st) ? st : DateTime.MinValue;
                ChannelCount = nch;
                StepCount = nst;
                Station.Name = "NILIM station";
                FileType = Record.FileTypes.NilimCsv;
                HasData = true;
            }
            catch (Exception ex)
            {
                throw new Exception("ReadNilimCsvFile: " + ex.Message);
            }
        }

        // read gbd file
        private void ReadGbdFile(string filename)
        {
            // Reads in two passes. First the text header is read line by line up to "$EndHeader".
            // Then a binary reader skips HeaderSiz bytes and loads the rest as samples.
            long fl = new System.IO.FileInfo(filename).Length;
            if (fl > int.MaxValue) { throw new Exception(string.Format("ReadGbdFile: File size ({0}) is too large.", fl)); }
            int hsize = 0;
            int gap = 0;
            int mch = 8;
            List<int> channels = new List<int>();
            bool readingAmp = false;
            double[] calib = new double[8];
            byte[] bytes;
            string line;
            using (StreamReader sr = new StreamReader(filename))
            {
                while ((line = sr.ReadLine()) != null)
                {
                    if (line == "$EndHeader") { break; }
                    // Lines after "$Amp" give each channel's range, up to the next '$' line.
                    // "500mV" gives 500 and "5V" gives 5000; "mV" is tested first because "V"
                    // would also match it.
                    if (line == "$Amp") { readingAmp = true; continue; }
                    if (line[0] == '$') { readingAmp = false; }

                    string[] parts = line.Split(new char[] { ' ', ',', '=' }, StringSplitOptions.RemoveEmptyEntries);
                    if (readingAmp)
                    {
                        int ich = Int32.Parse(parts[0].Substring(2)) - 1;
                        if (ich < mch)
                        {
                            int i = parts[3].IndexOf("mV");
                            if (i > 0)
                            {
                                int mV = Int32.Parse(parts[3].Substring(0, i));
                                calib[ich] = mV;
                            }
                            else
                            {
                                i = parts[3].IndexOf("V");
                                if (i > 0)
                                {
                                    int V = Int32.Parse(parts[3].Substring(0, i));
                                    calib[ich] = V * 1000; // convert to mV
                                }
                            }
                        }
                    }
                    else
                    {
                        switch (parts[0])
                        {
                            case "CH":
                                int j = parts[1].IndexOf("CH");
                                if (j > 0) { mch = Int32.Parse(parts[1].Substring(0, j)); }
                                break;
                            case "HeaderSiz": hsize = Int32.Parse(parts[1]); break;
                            case "ID": Station.Code = parts[1]; break;
                            // Each "CHn" item in the order list becomes a zero-based channel.
                            // Every other item adds 2 bytes to the gap after each step, and a
                            // "Pu…" item adds 4. So CH1, CH2, Pu1 and one other item give a 6-byte
                            // gap.
                            case "Order":
                                int mm = parts.Length - 1;
                                for (int ic = 0; ic < mm; ic++)
                                {
                                    if (parts[ic + 1].Substring(0, 2) == "CH") { channels.Add(Int32.Parse(parts[ic + 1].Substring(2)) - 1); }
                                    else if (parts[ic + 1].Substring(0, 2) == "Pu") { gap += 2; }
                                    else { gap++; }
                                }
                                gap *= 2;
                                break;
                            case "Start": StartTime = DateTime.Parse(parts[1] + " " + parts[2]); break;
                            case "Counts": StepCount = int.Parse(parts[1]); break;
                            case "Sample":
                                // Removing the digits leaves the unit: "10ms" gives "ms" and 10,
                                // which is 100 Hz. An unknown unit leaves SampleFreq unchanged.
                                string unit = Regex.Replace(parts[1], @"[\d]", string.Empty);
                                int times = int.Parse(parts[1].Substring(0, parts[1].IndexOf(unit)));
                                switch (unit)
                                {
                                    case "s": SampleFreq = 1d / times; break;
                                    case "ms": SampleFreq = 1000d / times; break;
                                    case "us": SampleFreq = 1000000d / times; break;
                                }
                                break;
                            case "Model": Station.Name = parts[1].Replace("\"", ""); break;
                        }
                    }
                }
            }
            using (BinaryReader br = new BinaryReader(File.OpenRead(filename)))
            {
                bytes = br.ReadBytes(hsize);
                int ddsize = (int)(fl - hsize);
                bytes = br.ReadBytes(ddsize);
            }
            // Channels is cleared before filling, so this reader does not keep earlier entries.
            Channels.Clear();
            DataList["Acc"] = new List<double[]>();
            ChannelCount = channels.Count;
            for (int ich = 0; ich < ChannelCount; ich++)
            {
                Channels.Add(new ChannelInfo());
                DataList["Acc"].Add(new double[StepCount]);
                Channels[ich].Label = "ch#" + (channels[ich] + 1);
                // Each count is worth the channel's range in mV divided by 20000.
                Channels[ich].Calib = calib[channels[ich]] / 20000;
            }

            int pos = 0;
            for (int j1 = 0; j1 < StepCount; j1++)
            {
                for (int j2 = 0; j2 < ChannelCount; j2++)
                {
                    // Samples are 2-byte signed big-endian integers in the recorded channel order.
                    // The gap bytes after each step are skipped.
                    DataList["Acc"][j2][j1] = ByteToInt(bytes, pos, 2) * Channels[j2].Calib;
                    pos += 2;
                }
                pos += gap;
            }
            FileType = Record.FileTypes.Gbd;
            HasData = true;
        }

        // read gns file
        private void ReadGnsFile(string filename)
        {
            // Three channel blocks in sequence. The integer and real headers are read once, from
            // line indices 16–25 of the first block. Latitudes are stored negated, and the second
            // fields are divided with integer division, so fractions are lost.
            string[] lines = File.ReadAllLines(filename, Encoding.ASCII);
            int nch = 3;
            DataList["Acc"] = new List<double[]>();

            int[] header = new int[40];
            double[] header2 = new double[60];
            int index = 0;
            for (int ip = 16; ip < 20; ip++)
            {
                for (int ic = 0; ic < 10; ic++)
                {
                    header[index] = Convert.ToInt32(lines[ip].Substring(ic * 8, 8));
                    if (++index == header.Length) { break; }
                }
            }
            index = 0;
            for (int ip = 20; ip < 26; ip++)
            {
                for (int ic = 0; ic < 10; ic++)
                {
                    header2[index] = Convert.ToDouble(lines[ip].Substring(ic * 8, 8));
                    if (++index == header2.Length) { break; }
                }
            }

            string[] stringParts = lines[1].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            Station.Code = stringParts[1];
            Station.Name = lines[2].Trim();
            Station.Latitude = -(header[20] + (header[21] + ((double)header[22]) / 60) / 60);
            Station.Longitude = header[23] + (header[24] + ((double)header[25]) / 60) / 60;

            Event.OriginTime = new DateTime(header[0], header[1], header[2], header[3], header[4], header[5] / 10);
            Event.Latitude = -(header[10] + (header[11] + ((double)header[12]) / 60) / 60);
            Event.Longitude = header[13] + (header[14] + ((double)header[15]) / 60) / 60;
            Event.Depth = header[16];
            Event.Magnitude = header2[14];
            Event.Epicenter = lines[6].Trim();

            StartTime = new DateTime(header[8], header[9], header[18], header[19], header[38], header[39] / 1000);
            TimeInterval = header2[25]; // seconds
            SampleFreq = 1 / TimeInterval;
            StepCount = header[33];

            ChannelCount = nch;
            // Lines per block at 10 values per line: 4001 steps take 401 lines. Velocity and
            // displacement blocks have their own counts from the header, or 0 when absent, and are
            // skipped after each acceleration block.
            int nl = (StepCount - 1) / 10 + 1;              // number of line per 1 channel
            int nlv = header[34] == 0 ? 0 : (header[34] - 1) / 10 + 1;   // number of lines for velocity
            int nld = header[35] == 0 ? 0 : (header[35] - 1) / 10 + 1;   // for displacement
            double gaccel = 0.1;     // gal/10 to gal factor
            int offset = 0;
            for (int ich = 0; ich < ChannelCount; ich++)
            {
                ChannelInfo channel = new ChannelInfo();
                DataList["Acc"].Add(new double[StepCount]);
                stringParts = lines[offset + 12].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                channel.Label = stringParts[1];
                offset += 12 + 14;
                int nnl = offset + nl;
                index = 0;
                for (; offset < nnl; offset++)
                {
                    for (int ic = 0; ic < 10; ic++)
                    {
                        DataList["Acc"][ich][index] = Convert.ToDouble(lines[offset].Substring(ic * 8, 8)) * gaccel;
                        if (++index == StepCount) { break; }
                    }
                }
                channel.Calib = 0.0;
                channel.Offset = 0.0;
                Channels.Add(channel);
                offset += (nlv + nld);
            }
            FileType = Record.FileTypes.Gns;
            HasData = true;
        }

        // read JMA-CSV text file
        private void ReadJmaCsvFile(string filename)
        {
            string[] lines = File.ReadAllLines(filename, Encoding.GetEncoding("Shift_JIS"));
            int index = lines[0].IndexOf("=") + 1;
            if (index < 1)
            {
                throw new Exception(string.Format("ReadJmaCsvFile: {0}) is not a JMA CSV file.", filename));
            }
            DataList["Acc"] = new List<double[]>();
            ChannelCount = 3;
            StepCount = lines.Length - 7;
            string[] parts = lines[0].Substring(index).Trim().Split(new char[] { ',' });
            if (parts[0].Length == 2)
            {
                Station.Code = parts[0];
                Station.Name = parts[1];
            }
            else
            {
                // 観測点名にアルファベットが直接つながっているケース
                for (index = 0; index < parts[0].Length; index++)
                {
                    if (parts[0][index] > 0xFF) { break; }
                    if (parts[0][index] == ' ') { break; }
                }
                if (index < parts[0].Length)
                {
                    Station.Code = parts[0].Substring(0, index);
                    Station.Name = parts[0].Substring(index);
                }
                else
                {
                    Station.Code = "";
                    Station.Name = parts[0];
                }
                if (parts.Length == 8)
                {
                    Event.Latitude = double.Parse(parts[1]);
                    Event.Longitude = double.Parse(parts[2]);
                    Event.Depth = double.Parse(parts[3]);
                    Event.Magnitude = double.Parse(parts[4]);
                }
            }
            index = lines[1].IndexOf("=") + 1;
            if (index > 0)
            {
                Station.Latitude = double.Parse(lines[1].Substring(index));
            }
            index = lines[2].IndexOf("=") + 1;
            if (index > 0)
            {
                Station.Longitude = double.Parse(lines[2].Substring(index));
            }
            index = lines[3].IndexOf("=") + 1;
            if (index > 0)
            {
                // Exactly four characters after '=' are parsed as the rate, so the text after the
                // '=' must be at least four characters.
                SampleFreq = double.Parse(lines[3].Substring(index, 4));
            }
            index = lines[5].IndexOf("=") + 1;
            if (index > 0)
            {
                parts = lines[5].Substring(index).Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length >= 6)
                {
                    // Six space-separated integers give the start time, which is also copied to
                    // Event.OriginTime.
                    int year = int.Parse(parts[0]);
                    int month = int.Parse(parts[1]);
                    int day = int.Parse(parts[2]);
                    int hour = int.Parse(parts[3]);
                    int minute = int.Parse(parts[4]);
                    int second = int.Parse(parts[5]);
                    StartTime = new DateTime(year, month, day, hour, minute, second);
                    Event.OriginTime = StartTime;
                }
            }
            parts = lines[6].Split(new char[] { ',' });
            for (int ich = 0; ich < ChannelCount; ich++)
            {
                DataList["Acc"].Add(new double[StepCount]);
                Channels.Add(new ChannelInfo());
                Channels[ich].Label = parts[ich].Trim();
                Channels[ich].Calib = 1.0;
                Channels[ich].Offset = 0.0;
            }
            index = 0;
            for (int ir = 7; ir < lines.Length; ir++)
            {
                parts = lines[ir].Split(new char[] { ',' });
                for (int ich = 0; ich < ChannelCount; ich++)
                {
                    DataList["Acc"][ich][index] = Double.Parse(parts[ich]);
                }
                if (++index == StepCount) { break; }
            }

            FileType = Record.FileTypes.JmaCsv;
            HasData = true;
        }

        // read JMA-ACC text file
        private void ReadJmaAccFile(string filename)
        {
            string[] lines = File.ReadAllLines(filename, Encoding.GetEncoding("Shift_JIS"));
            int index = lines[0].IndexOf("=") + 1;
            if (index < 1)
            {
                throw new Exception(string.Format("ReadJmaAccFile: {0}) is not a JMA CSV file.", filename));
            }
            DataList["Acc"] = new List<double[]>();
            ChannelCount = 3;
            StepCount = lines.Length - 7;
            string linestr = lines[0].Substring(index).Trim();

            index = 0;
            foreach (char ch in linestr)
            {
                // The station code is the leading run of characters 0–9 and A–F: "3A1xyz" gives
                // code "3A1" and name "xyz".
                if ("0123456789ABCDEF".IndexOf(ch) < 0) { break; }
                index++;
            }

            Station.Code = linestr.Substring(0, index);
            Station.Name = linestr.Substring(index);
            string[] parts = lines[1].Split(new char[] { ',' });
            index = parts[0].IndexOf("=") + 1;
            if (index > 0)
            {
                Station.Latitude = double.Parse(parts[0].Substring(index));
            }
            parts = lines[2].Split(new char[] { ',' });
            index = parts[0].IndexOf("=") + 1;
            if (index > 0)
            {
                Station.Longitude = double.Parse(parts[0].Substring(index));
            }
            parts = lines[3].Split(new char[] { ',' });
            index = parts[0].IndexOf("=") + 1;
            if (index > 0)
            {
                SampleFreq = double.Parse(parts[0].Substring(index, 4));
            }
            index = lines[5].IndexOf("=") + 1;
            if (index > 0)
            {
                parts = lines[5].Substring(index).Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length >= 6)
                {
                    int year = int.Parse(parts[0]);
                    int month = int.Parse(parts[1]);
                    int day = int.Parse(parts[2]);
                    int hour = int.Parse(parts[3]);
                    int minute = int.Parse(parts[4]);
                    int second = int.Parse(parts[5]);
                    StartTime = new DateTime(year, month, day, hour, minute, second);
                    Event.OriginTime = StartTime;
                }
            }
            parts = lines[6].Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            for (int ich = 0; ich < ChannelCount; ich++)
            {
                DataList["Acc"].Add(new double[StepCount]);
                Channels.Add(new ChannelInfo());
                Channels[ich].Label = parts[ich].Trim();
                Channels[ich].Calib = 1.0;
                Channels[ich].Offset = 0.0;
            }
            index = 0;
            for (int ir = 7; ir < lines.Length; ir++)
            {
                // Unlike the CSV form, fields are split on both commas and spaces, with empty
                // entries removed.
                parts = lines[ir].Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                for (int ich = 0; ich < ChannelCount; ich++)
                {
                    DataList["Acc"][ich][index] = Double.Parse(parts[ich]);
                }
                if (++index == StepCount) { break; }
            }

            FileType = Record.FileTypes.JmaAcc;
            HasData = true;
        }

        // read hexa-decimal data file published by Japan Meteorological Agency until May 2011
        private void ReadJmaHexFile(string filename)
        {
            List<string> fns = new List<string>();
            string fn = filename;

            // Collects consecutive minute files until one is missing; InferJmaContFilename gives
            // each next name. The opened file itself is always first.
            while (File.Exists(fn))
            {
                fns.Add(fn);
                fn = InferJmaContFilename(fn);
            }
            int nfile = fns.Count;
            if (nfile == 0) { return; }
            if (MaxContFiles > 0 && MaxContFiles < nfile) { nfile = MaxContFiles; }

            DataList["Acc"] = new List<double[]>();
            ChannelCount = 3;
            SampleFreq = 100;
            // Each file holds 60 one-second lines of 100 samples on 3 channels, so 2 files make
            // 12000 steps.
            StepCount = 60 * (int)SampleFreq * nfile;
            double factor = 0.00039062507450582015;
            for (int ch = 0; ch < ChannelCount; ch++)
            {
                DataList["Acc"].Add(new double[StepCount]);
            }

            for (int ifile = 0; ifile < nfile; ifile++)
            {
                string[] lines = File.ReadAllLines(fns[ifile], Encoding.ASCII);
                // Second records start at line index 32 and take every other line.
                int ip = 32;

                for (int istep = 0; istep < 60; istep++)
                {
                    if (ifile == 0 && istep == 0)
                    {
                        int year = int.Parse(lines[ip].Substring(8, 2));
                        // Two-digit years up to 90 map to the 2000s, and later ones to the 1900s.
                        year += (year <= 90) ? 2000 : 1900;
                        int month = int.Parse(lines[ip].Substring(10, 2));
                        int day = int.Parse(lines[ip].Substring(12, 2));
                        int hour = int.Parse(lines[ip].Substring(14, 2));
                        int minute = int.Parse(lines[ip].Substring(16, 2));
                        int second = int.Parse(lines[ip].Substring(18, 2));
                        StartTime = new DateTime(year, month, day, hour, minute, second);
                    }
                    int k1 = 20;
                    for (int ich = 0; ich < ChannelCount; ich++)
                    {
                        k1 += 4; // k1 : 非ゼロバイト数
                        // A code digit of 0 means 1 hex digit per difference; any other code n
                        // means 2n digits. An 8-hex-digit start value follows, then 99
                        // differences, giving 100 samples per second.
                        int diffDigits = int.Parse(lines[ip].Substring(k1, 1));
                        diffDigits = diffDigits == 0 ? 1 : diffDigits + diffDigits;
                        int sinit = Convert.ToInt32(lines[ip].Substring(k1 + 4, 8), 16);
                        k1 += 12;
                        int maxval, halfRange;
                        if (diffDigits == 8)
                        {
                            maxval = 0;
                            halfRange = 0;
                        }
                        else
                        {
                            // d-digit differences are two's complement: a value above half of 16^d
                            // has 16^d subtracted, so "FF" becomes −1. With 8 digits,
                            // Convert.ToInt32 already returns a signed value, so no adjustment is
                            // needed.
                            maxval = 1 << (diffDigits * 4);
                            halfRange = maxval / 2;
                        }
                        int diff;
                        // The sample position is file × 6000 + second × 100, so each file fills
                        // its own one-minute slice.
                        int soffset = ifile * 6000 + istep * 100;
                        DataList["Acc"][ich][soffset] = sinit * factor;
                        for (int it = 1; it < 100; it++)
                        {
                            diff = Convert.ToInt32(lines[ip].Substring(k1, diffDigits), 16);
                            if (diff > halfRange) { diff -= maxval; }
                            sinit += diff;
                            DataList["Acc"][ich][++soffset] = sinit * factor;
                            k1 += diffDigits;
                        }
                        // With 1-digit differences, 99 digits are followed by one padding digit,
                        // which is skipped.
                        if (diffDigits == 1) { k1++; }   // ignore dummy
                    }
                    ip += 2;
                }
            }
            // FindPeak runs before Channels are created, which is possible because it reads only
            // DataList and ChannelCount.
            FindPeak();
            for (int ich = 0; ich < ChannelCount; ich++)
            {
                Channels.Add(new ChannelInfo()); Channels[ich].Calib = factor; Channels[ich].Offset = 0;
            }
            Channels[0].Label = "NS"; Channels[1].Label = "EW"; Channels[2].Label = "UD";

            // The station code is the file extension without its dot.
            Station.Code = System.IO.Path.GetExtension(filename).Substring(1);
            FileType = Record.FileTypes.JmaHex;
            HasData = true;
        }

        // read mdf file
        private void ReadMdFile(string filename)
        {
            long fl = new System.IO.FileInfo(filename).Length;
            if (fl > int.MaxValue) { throw new Exception(string.Format("ReadMdFile: File size ({0}) is too large.", fl)); }
            byte[] bytes = File.ReadAllBytes(filename);
            DataList["Acc"] = new List<double[]>();

            int preTriggerSeconds = 0;
            int bias = 0;
            int datalength = 0;
            double[] calib = new double[3];
            int[] dtd = new int[6];
            int[] atd = new int[6];
            // Requires the "****" marker. The type in byte 5 picks the layout: 1 uses 2-byte
            // samples with a fixed bias and calibration, and 4 uses 3-byte samples with
            // calibration and pre-trigger taken from the header. The header is 512 bytes.
            if (ByteToString(bytes, 0, 4) != "****")
            {
                throw new Exception("ReadMdFile: " + filename + " is not an MD file.");
            }
            int filetype = bytes[5];
            ChannelCount = bytes[6];
            bool hasDate = false;
            bool enhanced = false;

            switch (filetype)
            {
                case 1: // for MD 
                    datalength = 2;
                    bias = 32768;
                    preTriggerSeconds = 10;
                    calib = new double[ChannelCount];
                    for (int i = 0; i < ChannelCount; i++) { calib[i] = 0.030; }   // default
                    // For type 1, bit 7 of byte 22 means each sample carries 2 attenuation bits,
                    // so the bias is divided by 4 and the calibration multiplied by 4. Bit 6 adds
                    // one unused sample slot per step.
                    hasDate = (bytes[22] & 128) == 128; // 2010/8/1
                    enhanced = (bytes[22] & 64) == 64;
                    if (hasDate)
                    {
                        bias /= 4;
                        for (int i = 0; i < ChannelCount; i++) { calib[i] *= 4; }
                    }
                    Station.Code = BcdToInt(bytes, 7, 1).ToString("00");
                    for (int ib = 0; ib < 6; ib++) { dtd[ib] = BcdToInt(bytes, ib + 14, 1); }
                    for (int ib = 0; ib < 6; ib++) { atd[ib] = BcdToInt(bytes, ib + 40, 1); }
                    SampleFreq = BcdToInt(bytes, 20, 2);  // Hz
                    Instrument = "SMAC-MD";
                    break;
                case 4: // for MD+ 
                    datalength = 3;
                    bias = 8388608;
                    preTriggerSeconds = Int32.Parse(ByteToString(bytes, 77, 2));
                    calib = new double[ChannelCount];
                    for (int i = 0; i < ChannelCount; i++)
                    {
                        int calv = ByteToInt(bytes, 270 + i * 2, 2);
                        // A zero calibration word falls back to 2097, and the value is divided by
                        // 8388608.
                        calib[i] = (calv > 0) ? calv : 2097;    // default : 2097
                        calib[i] /= 8388608.0;
                    }
                    Station.Code = ByteToString(bytes, 8, 6);
                    for (int ib = 0; ib < 6; ib++)
                    {
                        dtd[ib] = BcdToInt(bytes, ib + 22, 1);
                    }
                    for (int ib = 0; ib < 6; ib++)
                    {
                        atd[ib] = Int32.Parse(ByteToString(bytes, 131 + ib * 2, 2));
                    }
                    SampleFreq = BcdToInt(bytes, 28, 2);  // Hz
                    StepCount = ByteToInt(bytes, 480, 4);
                    Instrument = "SMAC-MDU";
                    break;
            }
            // Two-digit years above 88 map to the 1900s, and others to the 2000s. The adjusted
            // time is converted only when its month is non-zero.
            dtd[0] += (dtd[0] > 88) ? 1900 : 2000;
            if (atd[1] > 0)
            {
                atd[0] += (atd[0] > 88) ? 1900 : 2000;
            }
            int nbyte;
            // Scans backwards in 2-byte words from 512 bytes before the end. Padding words 0x0000,
            // 0x0003, 0x8000 and 0x1A1A are skipped, and the first other word marks the end of the
            // data.
            for (nbyte = bytes.Length - 512; ; )
            {
                nbyte -= 2;
                int bval = bytes[nbyte] * 256 + bytes[nbyte + 1];
                if (bval != 0 && bval != 0x3 && bval != 0x8000 && bval != 0x1A1A) { break; }
            }

            // Steps fit between the header and that end, divided by the sample size and the slots
            // per step.
            int mstep = (nbyte - 512) / datalength / (ChannelCount + (enhanced ? 1 : 0));
            if (filetype == 1)
            {
                StepCount = mstep;
            }
            else if (StepCount > 0)
            {
                StepCount = Math.Min(mstep, StepCount);
            }
            else
            {
                StepCount = mstep;
            }
            // Cuts to whole seconds: 6050 steps at 100 Hz become 6000.
            StepCount -= StepCount % (int)SampleFreq;

            for (int ich = 0; ich < ChannelCount; ich++)
            {
                ChannelInfo channel = new ChannelInfo();
                channel.Label = "ch#" + (ich + 1).ToString("00");
                channel.Calib = calib[ich];
                Channels.Add(channel);
                DataList["Acc"].Add(new double[StepCount]);
            }

            nbyte = 512;  // header byte
            if (hasDate)
            {
                for (int istep = 0; istep < StepCount; istep++)
                {
                    for (int ich = 0; ich < ChannelCount; ich++)
                    {
                        // Each sample is the unsigned value divided by 4, minus the bias, then
                        // divided by 16 or 4 depending on the two attenuation bits of its second
                        // byte (other codes divide by 1), then calibrated.
                        int dt = (int)ByteToUint(bytes, nbyte, datalength) / 4 - bias;
                        double ratio = 1.0;
                        int attenu = bytes[nbyte + 1] & 3;
                        switch (attenu)
                        {
                            case 0: ratio = 16; break;
                            case 1: ratio = 4; break;
                        }
                        DataList["Acc"][ich][istep] = (dt / ratio) * calib[ich];
                        nbyte += datalength;
                    }
                    if (enhanced) { nbyte += datalength; }
                }
            }
            else
            {
                for (int istep = 0; istep < StepCount; istep++)
                {
                    for (int ich = 0; ich < ChannelCount; ich++)
                    {
                        DataList["Acc"][ich][istep] = ((int)ByteToUint(bytes, nbyte, datalength) - bias) * calib[ich];
                        nbyte += datalength;
                    }
                    if (enhanced) { nbyte += datalength; }
                }
            }
            StartTime = new DateTime(dtd[0], dtd[1], dtd[2], dtd[3], dtd[4], dtd[5]);
            // The trigger time is moved back by the pre-trigger seconds, giving the record's
            // start.
            StartTime = StartTime.AddSeconds(-preTriggerSeconds);

            AdjustTime = (atd[1] > 0) ? new DateTime(atd[0], atd[1], atd[2], atd[3], atd[4], atd[5]) : DateTime.MinValue;
            FileType = Record.FileTypes.Md;
            HasData = true;
        }

        // read mdu2 file
        private void ReadMdu2File(string filename)
        {
            long fl = new System.IO.FileInfo(filename).Length;
            if (fl > int.MaxValue) { throw new Exception(string.Format("ReadMdu2File: File size ({0}) is too large.", fl)); }
            byte[] bytes = File.ReadAllBytes(filename);
            string headerMark = ByteToString(bytes, 0, 4);
            // A "****" marker means a 512-byte event header comes first; otherwise the file is
            // continuous data. The first BCD time starts 4 bytes after that header, with years
            // taken as 2000 + yy.
            int skip = (headerMark == "****") ? 512 : 0;

            int[] date = new int[6];
            for (int i = 0; i < 6; i++)
            {
                date[i] = BcdToInt(bytes, skip + 4 + i, 1);
            }
            date[0] += 2000; // Year //
            int iptr = skip + 10;
            int mch = 0;
            int rate = 0;
            int blockCount = 0;
            // The first pass walks the blocks. A new second starts wherever byte +1 is zero and a
            // valid BCD date sits at +4. Each channel part has a 2-byte id and a word with the
            // sample size in the first byte's high nibble and the rate in the low 12 bits. Size 0
            // takes rate/2 + 8 bytes, and size n takes n × (rate − 1) + 8.
            while (iptr < bytes.Length)
            {
                if (bytes[iptr + 1] == 0 && IsDateTime(bytes, iptr + 4))
                {
                    iptr += 10;
                    blockCount++;
                }
                int ich = ByteToInt(bytes, iptr, 2);
                rate = ByteToInt(bytes, iptr + 2, 2) % 4096;
                int bytesize = bytes[iptr + 2] >> 4;
                int sblock = (bytesize == 0) ? (rate / 2 + 8) : (bytesize * (rate - 1) + 8);
                iptr += sblock;
                if (iptr > 100000 && ich == 0) { System.Console.WriteLine(""); }
                if (mch < ich) { mch = ich; }
            }
            // The highest channel id plus one gives the channel count. The first second, which has
            // no marker inside the scanned range, is added to the block count.
            mch++;
            blockCount++;
            int irate = blockCount * rate;
            int[,] idt = new int[mch, irate];

            iptr = skip;
            for (int id = 0; id < blockCount; id++)
            {
                iptr += 10; // skip
                // The second pass reads each block's parts in order as channels 0, 1, …,
                // regardless of their stored ids. Each part has a 4-byte start value followed by
                // differences. 4-bit differences are signed by subtracting 16 above 7, so 0xF
                // becomes −1.
                for (int ich = 0; ich < mch; ich++)
                {
                    int iy = id * rate;
                    int bytesize = bytes[iptr + 2] >> 4;
                    idt[ich, iy] = ByteToInt(bytes, iptr + 4, 4);
                    iptr += 8;
                    if (bytesize == 0)
                    {
                        for (int ir = 1; ir < rate; ir += 2)
                        {
                            int kdiff = bytes[iptr] >> 4;
                            if (kdiff > 7) { kdiff -= 16; }
                            idt[ich, iy + 1] = idt[ich, iy] + kdiff;
                            iy++;
                            if (ir == rate - 1 && rate % 2 == 1)
                            {
                                kdiff = bytes[iptr] % 16;
                                if (kdiff > 7) { kdiff -= 16; }
                                idt[ich, iy + 1] = idt[ich, iy] + kdiff;
                            }
                            iy++;
                            iptr++;
                        }
                    }
                    else
                    {
                        for (int ir = 1; ir < rate; ir++)
                        {
                            idt[ich, iy + 1] = idt[ich, iy] + ByteToInt(bytes, iptr, bytesize);
                            iy++;
                            iptr += bytesize;
                        }
                    }
                }
            }

            ChannelCount = mch;
            SampleFreq = rate;
            StepCount = irate;
            StartTime = new DateTime(date[0], date[1], date[2], date[3], date[4], date[5]);
            Instrument = "SMAC-MDU2";
            double[] calib = new double[ChannelCount];

            // Event files take calibration, station code and adjusted time from the header, with
            // the same 2097 default and divisor as ReadMdFile. Continuous files use a fixed
            // calibration, no station code and no adjusted time.
            if (headerMark == "****")
            {
                for (int ib = 0; ib < mch; ib++)
                {
                    int calv = ByteToInt(bytes, 270 + ib * 2, 2);
                    calib[ib] = (calv > 0) ? calv : 2097;    // default : 2097
                    calib[ib] /= 8388608.0;
                }
                Station.Code = ByteToString(bytes, 8, 6);
                int[] atd = new int[6];
                for (int ib = 0; ib < 6; ib++)
                {
                    atd[ib] = int.Parse(ByteToString(bytes, 131 + ib * 2, 2));
                }
                atd[0] += 2000;
                AdjustTime = new DateTime(atd[0], atd[1], atd[2], atd[3], atd[4], atd[5]);
            }
            else
            {
                for (int ib = 0; ib < mch; ib++) { calib[ib] = 2.5e-4; } // (gal) default value
                Station.Code = "";
                AdjustTime = DateTime.MinValue;
                // Only continuous files change the type here; event files keep Mdu2e from
                // CheckFileType.
                FileType = Record.FileTypes.Mdu2c;  // for continuous file
            }
            DataList["Acc"] = new List<double[]>();
            for (int ch = 0; ch < ChannelCount; ch++)
            {
                DataList["Acc"].Add(new double[StepCount]);
                ChannelInfo channel = new ChannelInfo()
               { Calib = calib[ch], Label = "ch#" + (ch + 1).ToString("00") };
                Channels.Add(channel);
            }

            for (int ch = 0; ch < ChannelCount; ch++)
            {
                for (int it = 0; it < StepCount; it++)
                {
                    DataList["Acc"][ch][it] = idt[ch, it] * Channels[ch].Calib;
                }
            }
            HasData = true;
        }

        // read jma87 file
        private void ReadJma87File(string filename)
        {
            byte[] bytes = File.ReadAllBytes(filename);
            DataList["Acc"] = new List<double[]>();

            // Header fields are ASCII at fixed byte offsets, with years taken as 1900 + yy. The
            // longitude field has 100 added as stored.
            int year = int.Parse(ByteToString(bytes, 9, 2)) + 1900;
            int month = int.Parse(ByteToString(bytes, 11, 2));
            int day = int.Parse(ByteToString(bytes, 13, 2));
            int hour = int.Parse(ByteToString(bytes, 25, 2));
            int minute = int.Parse(ByteToString(bytes, 27, 2));
            int second = int.Parse(ByteToString(bytes, 29, 2));
            StartTime = new DateTime(year, month, day, hour, minute, second);
            Station.Code = System.IO.Path.GetExtension(filename).Substring(1);
            Station.Name = ByteToString(bytes, 121, 6).Trim();
            Station.Latitude = double.Parse(ByteToString(bytes, 137, 6));
            Station.Longitude = double.Parse(ByteToString(bytes, 153, 6)) + 100;
            double factor = double.Parse(ByteToString(bytes, 185, 6));
            string[] directions = ByteToString(bytes, 218, 5).Split(new char[] { ',' });
            // Every channel shares one calibration: the header factor divided by 32768.
            double calib = factor / 32768;

            ChannelCount = 3;
            SampleFreq = 50.0;
            int counter = 0;
            // Samples are 6-byte records from byte 259, three 2-byte big-endian values each.
            // Records starting 7F FF 7F FF are markers and are skipped. Both passes skip them the
            // same way, so the count from this pass matches the decode pass.
            for (int istep = 259; istep < bytes.Length; istep += 6)
            {
                if (bytes[istep] == 0x7F && bytes[istep + 1] == 0xFF &&
                    bytes[istep + 2] == 0x7F && bytes[istep + 3] == 0xFF) { istep += 6; continue; }
                counter++;
            }
            StepCount = counter;

            for (int ich = 0; ich < ChannelCount; ich++)
            {
                ChannelInfo channel = new ChannelInfo();
                switch (directions[ich])
                {
                    case "E": channel.Label = "EW"; break;
                    case "N": channel.Label = "NS"; break;
                    case "U": channel.Label = "UD"; break;
                    default: channel.Label = directions[ich]; break;
                }
                channel.Calib = calib;
                Channels.Add(channel);
                DataList["Acc"].Add(new double[StepCount]);
            }

            // If the first stored direction is EW, the first two file columns swap places so
            // channel 0 is always NS. reordered maps each file column to its channel index.
            int[] reordered = { 0, 1, 2 };
            if (Channels[0].Label == "EW")
            {
                reordered = new int[] { 1, 0, 2 };
                Channels[0].Label = "NS";
                Channels[1].Label = "EW";
            }

            counter = 0;
            for (int istep = 259; istep < bytes.Length; istep += 6)
            {
                if (bytes[istep] == 0x7F && bytes[istep + 1] == 0xFF &&
                    bytes[istep + 2] == 0x7F && bytes[istep + 3] == 0xFF) { istep += 6; continue; }
                int tstep = istep;
                for (int ich = 0; ich < ChannelCount; ich++)
                {
                    DataList["Acc"][reordered[ich]][counter] = ByteToInt(bytes, tstep, 2) * calib;
                    tstep += 2;
                }
                counter++;
            }
            FileType = Record.FileTypes.Jma87;
            HasData = true;
        }

        // read peer file
        private void ReadPeerFile(string filename)
        {
            string[] lines = File.ReadAllLines(filename, Encoding.ASCII);
            // The file must start with "PEER". A second line with four comma fields gives date,
            // station name and component label; otherwise the defaults remain.
            if (lines[0].Substring(0, 4) != "PEER")
            {
                throw new Exception("ReadPeerFile: " + filename + " is not an PEER AT2 file.");
            }
            DataList["Acc"] = new List<double[]>();
            Channels.Add(new ChannelInfo());
            ChannelCount = 1;

            string[] parts = lines[1].Split(new char[] { ',' });
            if (parts.Length == 4)
            {
                if (DateTime.TryParse(parts[1], out DateTime dt)) { StartTime = dt; }
                Station.Name = parts[2].Trim();
                Channels[0].Label = parts[3].Trim();
            }
            parts = lines[3].Split(new char[] { ',' });
            int offset = parts[0].IndexOf("=") + 1;
            StepCount = Int32.Parse(parts[0].Substring(offset));
            DataList["Acc"].Add(new double[StepCount]);
            offset = parts[1].IndexOf("=") + 1;
            TimeInterval = double.Parse(parts[1].Substring(offset, 8));
            SampleFreq = 1d / TimeInterval;
            int nline = (StepCount - 1) / 5 + 1;
            int index = 0;
            for (int l = 0; l < nline; l++)
            {
                offset = 0;
                for (int k = 0; k < 5; k++)
                {
                    DataList["Acc"][0][index] = double.Parse(lines[l + 4].Substring(offset, 15)) * Calc.GRAVITY;
                    offset += 15;
                    if (++index == StepCount) { break; }
                }
            }
            FileType = Record.FileTypes.Peer;
            HasData = true;
        }

        // read smc file
        private void ReadSmcFile(string filename)
        {
            string[] lines = File.ReadAllLines(filename, Encoding.ASCII);
            DataList["Acc"] = new List<double[]>();
            int[] header = new int[48];
            double[] header2 = new double[50];
            int index = 0;

            // 48 integers come from line indices 11–16 (8 per line, width 10) and 50 reals from
            // 17–26 (5 per line, width 15).
            for (int jp = 11; jp < 17; jp++)
            {
                for (int ic = 0; ic < 8; ic++)
                {
                    header[index] = Convert.ToInt32(lines[jp].Substring(ic * 10, 10));
                    index++;
                }
            }
            index = 0;
            for (int jp = 17; jp < 27; jp++)
            {
                for (int ic = 0; ic < 5; ic++)
                {
                    header2[index] = Convert.ToDouble(lines[jp].Substring(ic * 15, 15));
                    index++;
                }
            }

            Station.Code = lines[2].Trim();
            Station.Name = lines[5].Substring(10, 30).Trim();
            // The header stores year and day of the year. DaysToMonthDay turns day 60 of a leap
            // year into month 2, day 29.
            int[] md = DaysToMonthDay(header[1], header[2]);
            StartTime = new DateTime(header[1], md[0], md[1], header[3], header[4], header[5]);

            ChannelCount = 1;
            StepCount = header[16];
            SampleFreq = header2[1];
            int year = Convert.ToInt32(lines[3].Substring(5, 4));
            int month = Convert.ToInt32(lines[3].Substring(11, 2));
            int day = Convert.ToInt32(lines[3].Substring(15, 2));
            int hour = Convert.ToInt32(lines[3].Substring(21, 2));
            int minute = Convert.ToInt32(lines[3].Substring(23, 2));

            Event.OriginTime = new DateTime(year, month, day, hour, minute, 0);
            Event.Latitude = header2[2];
            Event.Longitude = header2[3];
            Event.Depth = header2[4];
            Event.Magnitude = header2[5];
            if (Event.Magnitude == 0 || Event.Magnitude > 10)
            {
                Event.Magnitude = double.Parse(lines[4].Substring(11, 4));
            }
            Event.Epicenter = lines[3].Substring(26).Trim();

            Station.Latitude = header2[10];
            Station.Longitude = header2[11];
            DataList["Acc"].Add(new double[StepCount]);
            index = 0;
            // Comment lines are skipped using the count in header slot 15. Data then follow, 8 per
            // line of width 10, unscaled. Reading stops at the end of the file even if fewer than
            // StepCount samples were found.
            int ip = 27 + header[15];
            int ip2 = ip + (StepCount - 1) / 8 + 1;
            if (lines.Length < ip2) { ip2 = lines.Length; }
            for (; ip < ip2; ip++)
            {
                for (int ic = 0; ic < 8; ic++)
                {
                    DataList["Acc"][0][index] = Convert.ToDouble(lines[ip].Substring(ic * 10, 10));
                    if (++index == StepCount) { break; }
                }
            }

            ChannelInfo channel = new ChannelInfo()
            {
                Label = lines[5].Substring(52, 6).Trim(),
                Calib = 0.0,
                Offset = 0.0
            };
            Channels.Add(channel);
            FileType = Record.FileTypes.Smc;
            HasData = true;
        }

        // read t3w file
        private void ReadT3wFile(string filename)
        {
            List<string> fns = new List<string>();
            string fn = filename;
            int nc = 0;
            // Follows 10-minute continuation files until one is missing or MaxContFiles is
            // reached. InferT3wContFilename throws for a name outside its pattern.
            while (File.Exists(fn))
            {
                fns.Add(fn);
                if (++nc == MaxContFiles) { break; }
                fn = InferT3wContFilename(fn);
            }
            if (nc == 0) { return; }

            // Every file is decoded on its own. The first sets the channel count, time and
            // calibration, and StepCount = per-file samples × files, which assumes every file has
            // the same length.
            for (int ifile = 0; ifile < nc; ifile++)
            {
                byte[] bytes = File.ReadAllBytes(fns[ifile]);
                int refsens = ByteToInt(bytes, 24, 2);
                int subheadoffset = ByteToInt(bytes, 28, 2);
                int nchan = ByteToInt(bytes, 30, 2);
                int totaldatanumb = ByteToInt(bytes, 32, 4);
                int fullscale = ByteToInt(bytes, 38, 2);
                int i_smpf = ByteToInt(bytes, 40, 2);
                int timecorrang1 = ByteToInt(bytes, 42, 2);
                // The header stores the sample interval in milliseconds, so 10 becomes 100 Hz.
                i_smpf = 1000 / i_smpf;

                int[] top_time = new int[6];
                int[] tim_corr = new int[6];
                int pos = 66;
                for (int i = 0; i < 6; i++)
                {
                    top_time[i] = ByteToInt(bytes, pos, 2);
                    pos += 2;
                }
                pos = 80;
                for (int i = 0; i < 6; i++)
                {
                    tim_corr[i] = ByteToInt(bytes, pos, 2);
                    pos += 2;
                }
                // fullscale 16 gives 2048 / 32768 = 0.0625 per count.
                double factor = 2048.0 / (1 << (fullscale - 1));

                // If the header gives no total, one-second blocks are counted by jumping over
                // their stored byte sizes, each adding one second of samples.
                if (totaldatanumb <= 0)
                {
                    int byteOfData = subheadoffset + 4;
                    totaldatanumb = 0;
                    while (byteOfData < bytes.Length)
                    {
                        int subBytes = ByteToInt(bytes, byteOfData + 12, 4);
                        byteOfData += subBytes + 16;
                        totaldatanumb += i_smpf;
                    }
                }

                int ipos = subheadoffset + 4;
                int datanum2 = totaldatanumb / i_smpf;
                int[,] idt = new int[nchan, totaldatanumb];
                // Each second block has a 16-byte header with its data size at +12. Each channel
                // then has a 10-byte part with the sample size in the high nibble of byte +4 and a
                // 4-byte start value at +6, followed by differences.
                for (int jn = 0; jn < datanum2; jn++)
                {
                    int ibbyte = ByteToInt(bytes, ipos + 12, 4);    /* Byte Data */
                    int ipos3 = ipos + 16;
                    for (int jch = 0; jch < nchan; jch++)
                    {
                        int jj = jn * i_smpf;
                        int kk = bytes[ipos3 + 4] >> 4;
                        idt[jch, jj] = ByteToInt(bytes, ipos3 + 6, 4);
                        ipos3 += 10;
                        if (kk == 0)
                        {
                            for (int jt = 1; jt < i_smpf; jt += 2)
                            {
                                int diff = bytes[ipos3] >> 4;
                                if (diff > 7) { diff -= 16; }
                                idt[jch, jj + 1] = idt[jch, jj] + diff;
                                jj++;
                                if (jt == i_smpf - 1 && i_smpf % 2 == 1)
                                {
                                    diff = bytes[ipos3] % 16;
                                    if (diff > 7) { diff -= 16; }
                                    idt[jch, jj + 1] = idt[jch, jj] + diff;
                                }
                                jj++;
                                ipos3++;
                            }
                        }
                        else
                        {
                            for (int jt = 1; jt < i_smpf; jt++)
                            {
                                idt[jch, jj + 1] = idt[jch, jj] + ByteToInt(bytes, ipos3, kk);
                                jj++;
                                ipos3 += kk;
                            }
                        }
                    }
                    ipos = ipos + ibbyte + 16;
                }

                if (ifile == 0)
                {
                    ChannelCount = nchan;
                    StepCount = totaldatanumb * nc;
                    SampleFreq = i_smpf;
                    Station.Code = refsens.ToString("000");
                    Station.Name = "station#" + Station.Code;
                    StartTime = new DateTime(top_time[0], top_time[1], top_time[2], top_time[3], top_time[4], top_time[5]);
                    // The start moves back by the header's correction in seconds. A zero year in
                    // the correction time means there is no AdjustTime.
                    StartTime = StartTime.AddSeconds(-timecorrang1);
                    if (tim_corr[0] == 0) { AdjustTime = DateTime.MinValue; }
                    else { AdjustTime = new DateTime(tim_corr[0], tim_corr[1], tim_corr[2], tim_corr[3], tim_corr[4], tim_corr[5]); }
                    DataList["Acc"] = new List<double[]>();
                    for (int ch = 0; ch < ChannelCount; ch++)
                    {
                        ChannelInfo channel = new ChannelInfo();
                        DataList["Acc"].Add(new double[StepCount]);
                        channel.Calib = factor;
                        channel.Label = "ch#" + (ch + 1).ToString("00");
                        Channels.Add(channel);
                    }
                }

                for (int ch = 0; ch < ChannelCount; ch++)
                {
                    // Each file's samples land after those of the previous files, at offset file ×
                    // per-file samples.
                    ipos = totaldatanumb * ifile;
                    int j = 0;
                    while (j < totaldatanumb)
                    {
                        DataList["Acc"][ch][ipos] = idt[ch, j] * factor;
                        j++;
                        ipos++;
                    }
                }
            }
            FileType = Record.FileTypes.T3w;
            HasData = true;
        }

        // read win file
        private void ReadWinFile(string filename)
        {
            // The fixed factor depends on the variant. For WinLs, ReadLs8800Param may replace it
            // per channel from COEF.LOG.
            double factor = FileType == Record.FileTypes.WinLs ? 0.00062585 : 0.0046091255;
            List<string> fns = new List<string>();
            string fn = filename;
            int nc = 0;
            if (FileType == Record.FileTypes.WinLs)
            {
                // Hakusan win format
                while (File.Exists(fn))
                {
                    fns.Add(fn);
                    if (++nc == MaxContFiles) { break; }
                    fn = InferWinLsContFilename(fn);
                }
            }
            else
            {
                // Keisokugiken win format
                while (File.Exists(fn))
                {
                    fns.Add(fn);
                    if (++nc == MaxContFiles) { break; }
                    fn = InferWinKgcContFilename(fn);
                }
            }
            // Start time and layout come from the first file only. The date is BCD at bytes 4–9
            // with the century rule noted on this line.
            byte[] bytes = File.ReadAllBytes(fns[0]);
            int[] sh = new int[6];
            for (int i = 0; i < 6; i++) { sh[i] = (bytes[i + 4] / 16) * 10 + bytes[i + 4] % 16; }
            sh[0] += (sh[0] >= 80) ? 1900 : 2000;    // y2k countermeasure. it may be a bad logic.

            int blockCount = 0;
            int nsensor = 0;
            int ivsens = 0;
            // Walks the first file's blocks, each starting with a 4-byte length. Sub-blocks from
            // +10 hold the channel id, then the sample size in the high nibble and the per-block
            // rate in the low 12 bits. Size 0 means 4-bit differences, and 5 is read as 4.
            // Channels are counted only in the first block.
            for (int j = 0; j < bytes.Length;)
            {
                int fblock = ByteToInt(bytes, j, 4);
                int nsub = j + 10;
                while (nsub < j + fblock)
                {
                    ivsens = ByteToInt(bytes, nsub + 2, 2) % 4096;
                    if (blockCount == 0) { nsensor++; }
                    nsub += 2;
                    int bytesize = bytes[nsub] >> 4;
                    if (bytesize == 5) { bytesize = 4; }
                    nsub += 2;
                    if (bytesize == 0)
                    {
                        nsub += ivsens / 2 + 4; // 4byte
                    }
                    else
                    {
                        nsub += bytesize * (ivsens - 1) + 4;
                    }
                }
                blockCount++;
                j += fblock;
            }

            int nt = 0;
            // Every continuation file is assumed to have the same block count and layout as the
            // first. Each file's samples follow the previous file's at offset nt.
            int[,] idt = new int[nsensor, blockCount * ivsens * nc];
            for (int ifile = 0; ifile < nc; ifile++)
            {
                bytes = File.ReadAllBytes(fns[ifile]);
                int jj = 0;
                int tcount = 0;
                for (int i = 0; i < blockCount; i++)
                {
                    int fblock = ByteToInt(bytes, jj, 4);
                    int nsub = jj + 10;
                    for (int j = 0; j < nsensor; j++)
                    {
                        int bytesize = bytes[nsub + 2] >> 4;
                        int subbyte = nsub + 4;
                        int ii = nt + i * ivsens;
                        idt[j, ii] = ByteToInt(bytes, subbyte, 4);
                        ii++;
                        subbyte += 4;
                        // Sizes 1–4 store differences from the previous sample, and size 5 stores
                        // absolute 4-byte values.
                        switch (bytesize)
                        {
                            case 0:
                                for (int k = 1; k < ivsens; k += 2)
                                {
                                    int kdiff = bytes[subbyte] >> 4;
                                    if (kdiff > 7) { kdiff -= 16; }
                                    idt[j, ii] = idt[j, ii - 1] + kdiff;
                                    ii++;
                                    if (k == ivsens - 1 && ivsens % 2 == 1)
                                    {
                                        kdiff = bytes[subbyte] % 16;
                                        if (kdiff > 7) { kdiff -= 16; }
                                        idt[j, ii] = idt[j, ii - 1] + kdiff;
                                    }
                                    ii++;
                                    subbyte++;
                                }
                                break;
                            case 1: case 2: case 3: case 4:
                                for (int k = 1; k < ivsens; k++)
                                {
                                    idt[j, ii] = idt[j, ii - 1] + ByteToInt(bytes, subbyte, bytesize);
                                    ii++;
                                    subbyte += bytesize;
                                }
                                break;
                            case 5:
                                bytesize = 4;
                                for (int k = 1; k < ivsens; k++)
                                {
                                    idt[j, ii] = ByteToInt(bytes, subbyte, bytesize);
                                    ii++;
                                    subbyte += bytesize;
                                }
                                break;
                        }
                        nsub += (bytesize == 0) ? ivsens / 2 : bytesize * (ivsens - 1);
                        nsub += 8;
                    }
                    tcount += ivsens;
                    jj += fblock;
                    // Stops at the end of a shorter file, so StepCount counts only the samples
                    // actually decoded.
                    if (jj >= bytes.Length) { break; }
                }
                nt += tcount;
            }
            ChannelCount = nsensor;
            StepCount = nt;
            // The rate is the samples per block, so each block is treated as one second.
            SampleFreq = ivsens;
            DataList["Acc"] = new List<double[]>();
            for (int ich = 0; ich < ChannelCount; ich++)
            {
                DataList["Acc"].Add(new double[StepCount]);
                ChannelInfo channel = new ChannelInfo()
                {
                    Calib = factor,
                    Label = "ch#" + (ich + 1).ToString("00")
                };
                Channels.Add(channel);
            }
            if (ChannelCount == 3 && FileType == Record.FileTypes.WinKgc)
            {
                Channels[0].Label = "X";
                Channels[1].Label = "Y";
                Channels[2].Label = "Z";
            }
            // The WinLs calibration is loaded before the scaling loop below, because that loop
            // multiplies by each channel's Calib.
            if (FileType == Record.FileTypes.WinLs) { ReadLs8800Param(filename); }
            for (int ich = 0; ich < ChannelCount; ich++)
            {
                for (int it = 0; it < StepCount; it++)
                {
                    DataList["Acc"][ich][it] = idt[ich, it] * Channels[ich].Calib;
                }
            }
            StartTime = new DateTime(sh[0], sh[1], sh[2], sh[3], sh[4], sh[5]);
            if (FileType == Record.FileTypes.WinLs)
            {
                Station.Code = "LS8800";
                Station.Name = "Hakusan LS8800";
            }
            else
            {
                Station.Code = "LB2010";
                Station.Name = "Keisokugiken LB2010";
            }
            HasData = true;
        }

        // read win32 file
        private void ReadWin32File(string filename)
        {
            int disp_h = 4;
            byte[] bytes = File.ReadAllBytes(filename);

            int[] sh = new int[6];
            // The first 4 bytes are skipped. The year is 2-byte BCD (0x20 0x21 gives 2021); month
            // through second are single BCD bytes at offsets 6–10.
            sh[0] = BcdToInt(bytes, disp_h, 2);
            for (int i = 1; i < 6; i++)
            {
                sh[i] = BcdToInt(bytes, disp_h + i + 1, 1);
            }
            // The rate is the low 12 bits of the first channel's word, and every channel is
            // assumed to share it.
            int ivsens = ByteToInt(bytes, disp_h + 20, 2) % 4096;

            int blockCount = 0;
            int nsensor = 0;
            int firstChannelId = 0;
            int subb = disp_h;
            int subf = ByteToInt(bytes, subb + 12, 4);
            int subn = subb + 16;

            // Counts channels in the first second block, stopping at its end or when the first
            // channel's id comes round again. Sub-block sizes follow the same rules as
            // ReadWinFile.
            while (subn < subf)
            {
                if (blockCount == 0)
                {
                    firstChannelId = ByteToInt(bytes, subn + 2, 2);
                }
                else
                {
                    if (ByteToInt(bytes, subn + 2, 2) == firstChannelId) { break; }
                }
                int kk = bytes[subn + 4] >> 4;
                if (kk == 5) { kk = 4; }
                if (kk == 0)
                {
                    subn += ivsens / 2;
                }
                else
                {
                    subn += kk * (ivsens - 1);
                }
                subn += 10;
                nsensor++;
            }

            int subcount = 0;
            subb = disp_h;
            // Counts second blocks by jumping over each block's stored size plus its 16-byte
            // header.
            while (subb < bytes.Length)
            {
                subb += ByteToInt(bytes, subb + 12, 4) + 16;
                subcount++;
            }

            int ndisp = ivsens * subcount;
            subb = disp_h;
            int nst = 0;
            int[,] idt = new int[nsensor, ndisp];
            for (int i = 0; i < subcount; i++)
            {
                subb += 16;
                for (int j = 0; j < nsensor; j++)
                {
                    int kk = bytes[subb + 4] >> 4;
                    int subbyte = subb + 6;
                    int ii = nst + i * ivsens;
                    idt[j, ii] = ByteToInt(bytes, subbyte, 4);
                    ii++;
                    subbyte += 4;
                    switch (kk)
                    {
                        case 0:
                            // Packed 4-bit differences are read high nibble first, then low, each
                            // signed by subtracting 16 above 7; 0x1F gives +1 then −1. The loop
                            // stops at the block's sample count so an odd count leaves the last
                            // low nibble unused.
                            for (int k = 1; k < ivsens; k += 2)
                            {
                                int kdiff = bytes[subbyte] >> 4;
                                if (kdiff > 7) { kdiff -= 16; }
                                idt[j, ii] = idt[j, ii - 1] + kdiff;
                                ii++;
                                if (ii % ivsens == 0) { break; }
                                kdiff = bytes[subbyte] % 16;
                                if (kdiff > 7) { kdiff -= 16; }
                                idt[j, ii] = idt[j, ii - 1] + kdiff;
                                ii++;
                                subbyte++;
                            }
                            break;
                        case 1: case 2: case 3: case 4:
                            for (int k = 1; k < ivsens; k++)
                            {
                                idt[j, ii] = idt[j, ii - 1] + ByteToInt(bytes, subbyte, kk);
                                ii++;
                                subbyte += kk;
                            }
                            break;
                        case 5:
                            kk = 4;
                            for (int k = 1; k < ivsens; k++)
                            {
                                idt[j, ii] = ByteToInt(bytes, subbyte, kk);
                                ii++;
                                subbyte += kk;
                            }
                            break;
                    }
                    subb += (kk == 0) ? ivsens / 2 : kk * (ivsens - 1);
                    subb += 10;
                }
            }

            ChannelCount = nsensor;
            StepCount = ndisp;
            SampleFreq = ivsens;
            DataList["Acc"] = new List<double[]>();
            for (int ich = 0; ich < ChannelCount; ich++)
            {
                DataList["Acc"].Add(new double[StepCount]);
                ChannelInfo channel = new ChannelInfo()
                {
                    Calib = 0.09155,
                    Label = "ch#" + (ich + 1).ToString("00")
                };
                Channels.Add(channel);
            }
            if (ChannelCount == 3)
            {
                Channels[0].Label = "X";
                Channels[1].Label = "Y";
                Channels[2].Label = "Z";
            }
            for (int ich = 0; ich < ChannelCount; ich++)
            {
                for (int it = 0; it < StepCount; it++)
                {
                    DataList["Acc"][ich][it] = idt[ich, it] * Channels[ich].Calib;
                }
            }
            StartTime = new DateTime(sh[0], sh[1], sh[2], sh[3], sh[4], sh[5]);
            Station.Code = "EPDP";
            Station.Name = "Oyo SI EPDP";
            HasData = true;
        }

        // read coef parameters of LS8800
        private void ReadLs8800Param(string filename)
        {
            // search for "COEF.LOG" file
            string dir = filename;
            // Climbs from the data file's folder towards the root. The first folder that has
            // COEF.LOG supplies the settings; if none has it, nothing changes.
            int index = dir.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
            string path;
            while (index >= 0)
            {
                dir = dir.Substring(0, index + 1);
                path = System.IO.Path.Combine(dir, "COEF.LOG");
                if (File.Exists(path))
                {
                    break;
                }
                index = dir.LastIndexOf(System.IO.Path.DirectorySeparatorChar, index - 1);
            }
            // read coef.log
            if (index >= 0)
            {
                path = System.IO.Path.Combine(dir, "COEF.LOG");
                string[] lines = File.ReadAllLines(path, Encoding.ASCII);
                foreach (string line in lines)
                {
                    string[] strs = line.Split(new char[] { ',' });
                    string label = strs[0].Trim();
                    // A line "CHn_COEF_V_PER_LSB,value" sets channel n's Calib to value ×
                    // Calc.GRAVITY / 2. n is one digit, 1-based, and must be within ChannelCount.
                    if (Regex.IsMatch(label, @"CH\d_COEF_V_PER_LSB"))
                    {
                        int ich = Int32.Parse(label.Substring(2, 1)) - 1;
                        if (ich >= 0 && ich < ChannelCount)
                        {
                            Channels[ich].Calib = double.Parse(strs[1]) * Calc.GRAVITY / 2;
                        }
                    }
                }
                // CONFIG.LOG in the same folder gives the station name, which also becomes the
                // code, and "N…"/"E…" positions. "N35 30.0" gives 35 + 30/60 = 35.5; other
                // hemisphere letters leave the value unchanged.
                path = System.IO.Path.Combine(dir, "CONFIG.LOG");
                if (File.Exists(path))
                {
                    lines = File.ReadAllLines(path, Encoding.ASCII);
                    foreach (string line in lines)
                    {
                        string[] strs = line.Split(new char[] { ',' });
                        switch (strs[0].Trim())
                        {
                            case "STATION_NAME":
                                Station.Name = strs[1].Trim();
                                Station.Code = Station.Name; break;
                            case "GPS_LATITUDE":
                                string[] strs1 = strs[1].Trim().Split(new char[] { ' ' });
                                if (strs1[0][0] != 'N') { break; }
                                double deg = double.Parse(strs1[0].Substring(1));
                                double min = double.Parse(strs1[1]);
                                Station.Latitude = deg + min / 60;
                                break;
                            case "GPS_LONGITUDE":
                                strs1 = strs[1].Trim().Split(new char[] { ' ' });
                                if (strs1[0][0] != 'E') { break; }
                                deg = double.Parse(strs1[0].Substring(1));
                                min = double.Parse(strs1[1]);
                                Station.Longitude = deg + min / 60;
                                break;
                        }
                    }
                }
                else // get values from logging
                {
                    // Without CONFIG.LOG, the last line of POSITION.LOG gives latitude and
                    // longitude in fields 2 and 3, with the same "N"/"E" rule.
                    path = System.IO.Path.Combine(dir, "POSITION.LOG");
                    if (File.Exists(path))
                    {
                        lines = File.ReadAllLines(path, Encoding.ASCII);
                        string[] strs = lines[lines.Length - 1].Split(new char[] { ',' });
                        string[] strs1 = strs[2].Trim().Split(new char[] { ' ' });
                        if (strs1[0][0] == 'N')
                        {
                            double deg = double.Parse(strs1[0].Substring(1));
                            double min = double.Parse(strs1[1]);
                            Station.Latitude = deg + min / 60;
                        }
                        strs1 = strs[3].Trim().Split(new char[] { ' ' });
                        if (strs1[0][0] == 'E')
                        {
                            double deg = double.Parse(strs1[0].Substring(1));
                            double min = double.Parse(strs1[1]);
                            Station.Longitude = deg + min / 60;
                        }
                    }
                }
            }
        }

        // read Turkish text file
        private void ReadTurkishFile(string filename)
        {
            ChannelCount = 3;
            string[] lines = File.ReadAllLines(filename, Encoding.ASCII);
            if (DateTime.TryParse(lines[2].Substring(26, 19), out DateTime dt))
            {
                Event.OriginTime = dt;
            }
            else
            {
                Event.OriginTime = DateTime.MinValue;
            }
            Event.Latitude = double.Parse(lines[3].Substring(26, 8));
            Event.Longitude = double.Parse(lines[3].Substring(36, 8));
            Event.Depth = double.Parse(lines[4].Substring(26));
            Event.Magnitude = double.Parse(lines[5].Substring(26, 3));
            Event.HasInfo = true;
            Station.Code = lines[6].Substring(26).Trim();
            Station.Latitude = double.Parse(lines[7].Substring(26, 8));
            Station.Longitude = double.Parse(lines[7].Substring(36, 8));
            Station.HasInfo = true;
            string sts = lines[11].Substring(26, 19);
            // A '/' as the third character means day/month/year order. It is rearranged to
            // year/month/day plus the time text, so parsing does not depend on the culture's
            // day-month order.
            if (sts.Substring(2, 1) == "/")
            {
                string[] parts = sts.Split(new char[] { '/', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                sts = parts[2] + "/" + parts[1] + "/" + parts[0] + sts.Substring(10);
            }
            StartTime = DateTime.TryParse(sts, out dt) ? dt : DateTime.MinValue;
            StepCount = int.Parse(lines[12].Substring(26));
            Instrument = lines[9].Substring(26).Trim();
            TimeInterval = double.Parse(lines[13].Substring(26));
            var chs = lines[17].Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            DataList["Acc"] = new List<double[]>();

            for (int ich = 0; ich < ChannelCount; ich++)
            {
                ChannelInfo channel = new ChannelInfo()
                {
                    Label = chs[ich],
                    Calib = 1,
                    Offset = 0
                };
                Channels.Add(channel);
                DataList["Acc"].Add(new double[StepCount]);
            }

            int dataLine = 18;
            // Exactly StepCount data lines are read, and every line needs three values.
            for (int ist = 0; ist < StepCount; ist++)
            {
                var xyz = lines[dataLine].Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                for (int ich = 0; ich < ChannelCount; ich++)
                {
                    DataList["Acc"][ich][ist] = double.Parse(xyz[ich]);
                }
                dataLine++;
            }
            FileType = Record.FileTypes.Turkey;
            HasData = true;
        }
    }
}
