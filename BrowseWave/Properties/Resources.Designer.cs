namespace BrowseWave.Properties
{
    /// <summary>
    /// A strongly-typed resource class for looking up localized strings and images.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BrowseWave.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        /// <summary>
        /// Filter
        /// </summary>
        internal static string ToolStripCheckBoxFilterText
        {
            get
            {
                return ResourceManager.GetString("ToolStripCheckBoxFilterText", resourceCulture);
            }
        }

        /// <summary>
        /// List only the files whose names match the regular expression
        /// </summary>
        internal static string ToolStripCheckBoxFilterToolTip
        {
            get
            {
                return ResourceManager.GetString("ToolStripCheckBoxFilterToolTip", resourceCulture);
            }
        }

        /// <summary>
        /// Regular expression for file names (press Enter to apply)
        /// </summary>
        internal static string ToolStripComboBoxFilterToolTip
        {
            get
            {
                return ResourceManager.GetString("ToolStripComboBoxFilterToolTip", resourceCulture);
            }
        }

        /// <summary>
        /// Folder: {0}
        /// </summary>
        internal static string StatusFolderSelected
        {
            get
            {
                return ResourceManager.GetString("StatusFolderSelected", resourceCulture);
            }
        }

        /// <summary>
        /// {0} ({1})
        /// </summary>
        internal static string StatusFileSelected
        {
            get
            {
                return ResourceManager.GetString("StatusFileSelected", resourceCulture);
            }
        }

        /// <summary>
        /// Reading {0} ...
        /// </summary>
        internal static string StatusReadingFromFile
        {
            get
            {
                return ResourceManager.GetString("StatusReadingFromFile", resourceCulture);
            }
        }

        /// <summary>
        /// Read {0}
        /// </summary>
        internal static string StatusReadingDone
        {
            get
            {
                return ResourceManager.GetString("StatusReadingDone", resourceCulture);
            }
        }

        /// <summary>
        /// Writing {0} ...
        /// </summary>
        internal static string StatusWritingToFile
        {
            get
            {
                return ResourceManager.GetString("StatusWritingToFile", resourceCulture);
            }
        }

        /// <summary>
        /// Wrote {0}
        /// </summary>
        internal static string StatusWritingDone
        {
            get
            {
                return ResourceManager.GetString("StatusWritingDone", resourceCulture);
            }
        }

        /// <summary>
        /// Error
        /// </summary>
        internal static string MsgBoxTitleError
        {
            get
            {
                return ResourceManager.GetString("MsgBoxTitleError", resourceCulture);
            }
        }

        /// <summary>
        /// {0} is not a known record file.
        /// </summary>
        internal static string MsgUnkownFile
        {
            get
            {
                return ResourceManager.GetString("MsgUnkownFile", resourceCulture);
            }
        }

        /// <summary>
        /// {0} events match the record. Select one.
        /// </summary>
        internal static string SelMsgEvents
        {
            get
            {
                return ResourceManager.GetString("SelMsgEvents", resourceCulture);
            }
        }

        /// <summary>
        /// {0} stations match the record. Select one.
        /// </summary>
        internal static string SelMsgStations
        {
            get
            {
                return ResourceManager.GetString("SelMsgStations", resourceCulture);
            }
        }

        /// <summary>
        /// Save as AC file
        /// </summary>
        internal static string TitleSaveAsAcFile
        {
            get
            {
                return ResourceManager.GetString("TitleSaveAsAcFile", resourceCulture);
            }
        }

        /// <summary>
        /// Record properties
        /// </summary>
        internal static string TitleProperties
        {
            get
            {
                return ResourceManager.GetString("TitleProperties", resourceCulture);
            }
        }

        /// <summary>
        /// Event database
        /// </summary>
        internal static string TitleEventDb
        {
            get
            {
                return ResourceManager.GetString("TitleEventDb", resourceCulture);
            }
        }

        /// <summary>
        /// Station database
        /// </summary>
        internal static string TitleStationDb
        {
            get
            {
                return ResourceManager.GetString("TitleStationDb", resourceCulture);
            }
        }

        /// <summary>
        /// Record database
        /// </summary>
        internal static string TitleRecordDb
        {
            get
            {
                return ResourceManager.GetString("TitleRecordDb", resourceCulture);
            }
        }

        /// <summary>
        /// Log file of digests
        /// </summary>
        internal static string TitleLogDigest
        {
            get
            {
                return ResourceManager.GetString("TitleLogDigest", resourceCulture);
            }
        }

        /// <summary>
        /// AC files (*.ac)|*.ac
        /// </summary>
        internal static string FilterAcFiles
        {
            get
            {
                return ResourceManager.GetString("FilterAcFiles", resourceCulture);
            }
        }

        /// <summary>
        /// CSV files (*.csv)|*.csv
        /// </summary>
        internal static string FilterCsvFiles
        {
            get
            {
                return ResourceManager.GetString("FilterCsvFiles", resourceCulture);
            }
        }

        /// <summary>
        /// All files (*.*)|*.*
        /// </summary>
        internal static string FilterAllFiles
        {
            get
            {
                return ResourceManager.GetString("FilterAllFiles", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap open
        {
            get
            {
                object obj = ResourceManager.GetObject("open", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap save
        {
            get
            {
                object obj = ResourceManager.GetObject("save", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap viewwave
        {
            get
            {
                object obj = ResourceManager.GetObject("viewwave", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap close
        {
            get
            {
                object obj = ResourceManager.GetObject("close", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap colse
        {
            get
            {
                object obj = ResourceManager.GetObject("colse", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap clip
        {
            get
            {
                object obj = ResourceManager.GetObject("clip", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap clip2
        {
            get
            {
                object obj = ResourceManager.GetObject("clip2", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap acc
        {
            get
            {
                object obj = ResourceManager.GetObject("acc", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap vel
        {
            get
            {
                object obj = ResourceManager.GetObject("vel", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap disp
        {
            get
            {
                object obj = ResourceManager.GetObject("disp", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap chan
        {
            get
            {
                object obj = ResourceManager.GetObject("chan", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap up
        {
            get
            {
                object obj = ResourceManager.GetObject("up", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap down
        {
            get
            {
                object obj = ResourceManager.GetObject("down", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap axisx
        {
            get
            {
                object obj = ResourceManager.GetObject("axisx", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap axisy
        {
            get
            {
                object obj = ResourceManager.GetObject("axisy", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap reducex
        {
            get
            {
                object obj = ResourceManager.GetObject("reducex", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap reducey
        {
            get
            {
                object obj = ResourceManager.GetObject("reducey", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap magnifyx
        {
            get
            {
                object obj = ResourceManager.GetObject("magnifyx", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap magnifyy
        {
            get
            {
                object obj = ResourceManager.GetObject("magnifyy", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap backward
        {
            get
            {
                object obj = ResourceManager.GetObject("backward", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap forward
        {
            get
            {
                object obj = ResourceManager.GetObject("forward", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap grid_none
        {
            get
            {
                object obj = ResourceManager.GetObject("grid_none", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap grid_major
        {
            get
            {
                object obj = ResourceManager.GetObject("grid_major", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap grid_full
        {
            get
            {
                object obj = ResourceManager.GetObject("grid_full", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap cycle
        {
            get
            {
                object obj = ResourceManager.GetObject("cycle", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap info
        {
            get
            {
                object obj = ResourceManager.GetObject("info", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap cog
        {
            get
            {
                object obj = ResourceManager.GetObject("cog", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap database
        {
            get
            {
                object obj = ResourceManager.GetObject("database", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap station
        {
            get
            {
                object obj = ResourceManager.GetObject("station", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap beachball
        {
            get
            {
                object obj = ResourceManager.GetObject("beachball", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap record2
        {
            get
            {
                object obj = ResourceManager.GetObject("record2", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap bw
        {
            get
            {
                object obj = ResourceManager.GetObject("bw", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
    }
}
