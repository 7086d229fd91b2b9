/*
 * Holds application-wide state in static members that every caller shares: a DataSet of list
 * entries, size and path settings, and a list of open form names, plus helpers to check for .NET
 * 3.5, validate names and find the unit's drive. The DataSet starts with no tables, so
 * resetListData must run before any code reads listData.Tables[0].
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Microsoft.Win32;
using System.Windows.Forms;

namespace Enviropad
{
    internal class globalclass
    {
        /// <summary>
        /// Rebuilt in place by resetListData, so references to its table taken before a reset point
        /// at a table that is no longer in the set.
        /// </summary>
        public static DataSet listData = new DataSet();

        public static int bwidth
        {
            get
            {
                return m_bwidth;
            }
            set
            {
                m_bwidth = value;
            }
        }

        public static int tbar
        {
            get
            {
                return m_tbar;
            }
            set
            {
                m_tbar = value;
            }
        }

        public static string checknum
        {
            get
            {
                return m_checknum;
            }
            set
            {
                m_checknum = value;
            }
        }

        /// <summary>
        /// Returns true only when the v3.5 key exists and has a Version value. A missing key gives
        /// a null rk, and a missing value gives a null from GetValue; calling ToString on either
        /// throws, and the catch turns that into false.
        /// </summary>
        public static Boolean net35()
        {
            try
            {
                using (RegistryKey rk = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\NET Framework Setup\\NDP\\v3.5"))
                {
                    rk.GetValue("Version").ToString();
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        public static string listName
        {
            get
            {
                return m_listName;
            }
            set
            {
                m_listName = value;
            }
        }

        public static string tempUnit
        {
            get
            {
                return m_tempunit;
            }
            set
            {
                m_tempunit = value;
            }
        }

        public static string downloadPath
        {
            get
            {
                return m_downloadPath;
            }
            set
            {
                m_downloadPath = value;
            }
        }

        public static string savePath
        {
            get
            {
                return m_savePath;
            }
            set
            {
                m_savePath = value;
            }
        }
        public static void resetListData()
        {
            // Clearing first keeps exactly one table, so Tables[0] always holds the five columns
            // added below.
            listData.Tables.Clear();
            listData.Tables.Add();
            DataColumn idColumn = new DataColumn("entryID", System.Type.GetType("System.Int32"));
            DataColumn nameColumn = new DataColumn("entryName", System.Type.GetType("System.String"));
            DataColumn minColumn = new DataColumn("minVal", System.Type.GetType("System.Double"));
            DataColumn maxColumn = new DataColumn("maxVal", System.Type.GetType("System.Double"));
            DataColumn soColumn = new DataColumn("so", System.Type.GetType("System.Int32"));
            listData.Tables[0].Columns.Add(idColumn);
            listData.Tables[0].Columns.Add(nameColumn);
            listData.Tables[0].Columns.Add(minColumn);
            listData.Tables[0].Columns.Add(maxColumn);
            listData.Tables[0].Columns.Add(soColumn);
        }

        /// <summary>
        /// Walks the name one character at a time and stops at the first bad one. Whitespace trims
        /// to an empty string and is skipped, so "Tank_1 (A)" is valid, while "a.b" fails at the
        /// '.'. An empty name returns true, and a null name throws.
        /// </summary>
        public static Boolean checkValidCharacters(string name)
        {
            string tempchar = "";
            Boolean returnValue = true;
            for (int i = 0; i < name.Length; i++)
            {
                tempchar = name.Substring(i, 1).Trim();
                if (tempchar != "")
                {
                    if (char.IsLetter(Convert.ToChar(tempchar)) || char.IsNumber(Convert.ToChar(tempchar)) || tempchar == "-" || tempchar == "+" || tempchar == "#" || tempchar == "_" || tempchar == "(" || tempchar == ")" || tempchar == "@" || tempchar == "&")
                    {
                        returnValue = true;
                    }
                    else
                    {
                        returnValue = false;
                        break;
                    }
                }
            }
            return returnValue;
        }
        /// <summary>
        /// Setting openforms swaps in a new list; code holding the old list will not see later
        /// changes.
        /// </summary>
        private static List<string> m_openforms = new List<string>();

        public static List<string> openforms
        {
            get
            {
                return m_openforms;
            }
            set
            {
                m_openforms = value;
            }
        }

        /// <summary>
        /// Returns the first drive whose volume label or root name contains "enviropad" in any
        /// letter case, or null after warning the user. Callers must check for null.
        /// </summary>
        public static DriveInfo getDevice()
        {
            Boolean padFound = false;
            DriveInfo[] drivesInfo = DriveInfo.GetDrives();
            DriveInfo device = null;
            foreach (DriveInfo d in drivesInfo)
            {
                // Reading VolumeLabel throws on drives that are not ready, such as an empty card
                // reader; the empty catch skips those drives so the search goes on.
                try
                {
                    if (d.VolumeLabel.ToLower().Contains("enviropad") || d.Name.ToLower().Contains("enviropad"))
                    {
                        device = d;
                        padFound = true;
                        break;
                    }
                }
                catch { }
            }
            if (padFound == false)
            {
                MessageBox.Show("Unable to locate Enviropad, please connect the unit and try again", "No unit", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return null;
            }
            else
                return device;
        }
        /// <summary>
        /// Backing fields for the static properties above. They hold their values for the life of
        /// the process and start as 0 or null until they are set.
        /// </summary>
        private static int m_bwidth;
        private static int m_tbar;
        private static string m_checknum;
        private static string m_listName;
        private static string m_tempunit;
        private static string m_downloadPath;
        private static string m_savePath;

    }
}
