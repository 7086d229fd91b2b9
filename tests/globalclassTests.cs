/*
 * Tests for globalclass's static helpers, run against the real machine: the .NET 3.5 registry
 * check, the list data reset, the name character check and the search for a mounted unit. They
 * write under HKEY_LOCAL_MACHINE and call mount and umount, so they need the rights for both. The
 * first test expects no 3.5 key beforehand, and the last expects no unit to be connected.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace Enviropad
{
    public class globalclassTests
    {
        private const string ndpKey = "SOFTWARE\\Microsoft\\NET Framework Setup\\NDP\\v3.5";

        [Fact]
        public void Net35NeedsTheKeyWithAVersionValue()
        {
            Assert.Null(Registry.LocalMachine.OpenSubKey(ndpKey));
            Assert.False(globalclass.net35());
            try
            {
                RegistryKey rk = Registry.LocalMachine.CreateSubKey(ndpKey);
                // the key alone is not enough; net35 is expected to stay false until a Version
                // value exists.
                Assert.False(globalclass.net35());
                rk.SetValue("Version", "3.5.30729.4926");
                rk.Close();
                Assert.True(globalclass.net35());
            }
            finally
            {
                // removes the key tree whatever the outcome, so the next run again finds no key.
                Registry.LocalMachine.DeleteSubKeyTree(ndpKey);
            }
        }

        [Fact]
        public void ResetListDataLeavesOneEmptyTableOfFiveTypedColumns()
        {
            globalclass.resetListData();
            // a row and an extra table give the second reset something to clear.
            globalclass.listData.Tables[0].Rows.Add(1, "Room 1", 2.0, 8.0, 0);
            globalclass.listData.Tables.Add("other");
            globalclass.resetListData();

            Assert.Single(globalclass.listData.Tables);
            DataTable table = globalclass.listData.Tables[0];
            Assert.Equal(0, table.Rows.Count);
            string[] names = { "entryID", "entryName", "minVal", "maxVal", "so" };
            Type[] types = { typeof(int), typeof(string), typeof(double), typeof(double), typeof(int) };
            Assert.Equal(names.Length, table.Columns.Count);
            for (int i = 0; i < names.Length; i++)
            {
                Assert.Equal(names[i], table.Columns[i].ColumnName);
                Assert.Equal(types[i], table.Columns[i].DataType);
            }
        }

        [Fact]
        public void CheckValidCharactersAllowsLettersDigitsSpacesAndSomeSigns()
        {
            Assert.True(globalclass.checkValidCharacters("Room 1(a)"));
            Assert.True(globalclass.checkValidCharacters("Küche 2 -+#_()@&"));
            // an empty name counts as valid.
            Assert.True(globalclass.checkValidCharacters(""));
            // a period is outside the allowed set, so the whole string fails.
            Assert.False(globalclass.checkValidCharacters("a.b"));
        }

        /// <summary>
        /// runs an external command, waits for it and fails the test on any nonzero exit code.
        /// </summary>
        private static void run(string command, string arguments)
        {
            Process p = Process.Start(command, arguments);
            p.WaitForExit();
            Assert.Equal(0, p.ExitCode);
        }

        [Fact]
        public void GetDeviceFindsTheMountedUnit()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string mountPoint = Path.Combine(Path.GetTempPath(), "enviropad-" + Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            Directory.CreateDirectory(mountPoint);
            // the bind mount makes the temporary folder appear as a mounted drive at mountPoint.
            run("mount", "--bind " + folder + " " + mountPoint);
            try
            {
                DriveInfo unit = globalclass.getDevice();
                Assert.NotNull(unit);
                // TrimEnd makes the comparison work when the drive's root path ends with a slash
                // and mountPoint does not.
                Assert.Equal(mountPoint, unit.RootDirectory.FullName.TrimEnd('/'));
            }
            finally
            {
                // unmounts first, because the folders are deleted only after that.
                run("umount", mountPoint);
                Directory.Delete(mountPoint);
                Directory.Delete(folder);
            }
        }

        [Fact]
        public void GetDeviceTellsTheUserWhenNoUnitIsConnected()
        {
            Boolean boxShown = false;
            // this is the Windows Forms timer, so Tick runs on the UI thread while the message box
            // pumps messages. That lets the handler close a box that would otherwise block
            // getDevice.
            Timer timer = new Timer();
            timer.Interval = 200;
            timer.Tick += delegate
            {
                // close the "No unit" message box once it is open
                foreach (Form f in Application.OpenForms)
                {
                    // the message box is recognised only by its caption.
                    if (f.Text == "No unit")
                    {
                        boxShown = true;
                        timer.Stop();
                        f.Close();
                        break;
                    }
                }
            };
            timer.Start();
            DriveInfo unit = globalclass.getDevice();
            timer.Stop();
            timer.Dispose();
            Assert.Null(unit);
            Assert.True(boxShown);
        }
    }
}
