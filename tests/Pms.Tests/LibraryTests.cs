/*
 * Tests for the settings, SQLite, localization, logging and conversion helpers, run against real
 * files in temporary folders or beside the test binaries. Each test builds its own files, drives
 * the library through its public calls, and then checks either the file contents or a fresh object
 * that reloads them. Two helpers support this. TempDir gives every test a folder of its own.
 * ReadShared reads log files that the logger may still hold open. Tests that write beside the
 * program delete their files again so that later runs start clean.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using CaltaRel.SystemLog;
using Helper;
using SettingLibrary;
using SqliteServer;
using Xunit;

namespace Pms.Tests
{
    public class LibraryTests
    {
        static string TempDir()
        {
            // A GUID in the folder name keeps parallel or repeated runs from sharing files.
            string dir = Path.Combine(Path.GetTempPath(), "pms_lib_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        static string ReadShared(string path)
        {
            // A log that has not been written yet reads as empty, so the length taken before a
            // write starts at 0.
            if (!File.Exists(path)) return "";
            // FileShare.ReadWrite lets the file be read while the logger still has it open for
            // writing.
            using (var sr = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                return sr.ReadToEnd();
        }

        [Fact]
        public void SystemSettingCreatesSavesAndReloadsSystemDb()
        {
            // Only the folder of the host path matters here; System.db is created beside it, as
            // the later open of dir/System.db shows.
            string dir = TempDir(), exe = Path.Combine(dir, "host.exe");
            File.WriteAllText(exe, "");
            var s = new SystemSetting();
            s.SetSystemPath(exe);
            // Loading with true creates the four tables and fills them with defaults, such as the
            // map name and 300 Home rows.
            s.LoadTable(true);
            using (var db = new SQLiteBase(Path.Combine(dir, "System.db")))
            {
                foreach (string t in new[] { "General", "Carrier", "Simulator", "Home" })
                    Assert.True(db.TableExist(t), t);
                Assert.Equal("belvirio_map.db", db.ExecuteQueryObject("SELECT Content FROM General WHERE Name = 'MapName'"));
                Assert.Equal(300L, db.ExecuteQueryObject("SELECT count(*) FROM Home"));
            }
            // The single quote in the value checks that text containing an SQL quote survives the
            // save and the reload.
            s.GeneralSettings[GeneralSettingItem.MapName].SetContent("plant'2.db");
            s.CarrierSettings[3].SetNumber(10, 20);
            s.SimulatorSettings[5].SetVertex(42);
            s.SimulatorSettings[5].SetEnable(true);
            s.HomeSettings[7].SetHomeStation(11);
            s.HomeSettings[7].SetCarrier(3);
            s.HomeSettings[7].SetEnable(true);
            s.SaveTable();
            s.Dispose();

            var r = new SystemSetting();
            r.SetSystemPath(exe);
            // A second instance loading with false must see only what SaveTable wrote, not the
            // first instance's memory.
            r.LoadTable(false);
            Assert.Equal("plant'2.db", r.GeneralSettings[GeneralSettingItem.MapName].Content);
            // A setting that was never changed keeps its default content through the round trip.
            Assert.Equal("61613", r.GeneralSettings[GeneralSettingItem.MqttServerPort].Content);
            Assert.True(r.CarrierSettings[3].Enable);
            // SetNumber(10, 20) stored the stop number 20 and also left carrier 3 enabled,
            // although SetEnable was never called on it.
            Assert.Equal(20, r.CarrierSettings[3].StopNumber);
            // An untouched carrier keeps -1 as its start number.
            Assert.Equal(-1, r.CarrierSettings[4].StartNumber);
            Assert.True(r.SimulatorSettings[5].Enable);
            Assert.Equal(42, r.SimulatorSettings[5].Vertex);
            // HomeCarrierBindings is keyed by home station, so the station 11 set on home row 7
            // finds carrier 3.
            Assert.Equal(3, r.HomeCarrierBindings[11].Carrier);
            Assert.False(r.HomeSettings[8].Enable);
            r.Dispose();
            Directory.Delete(dir, true);
        }

        [Fact]
        public void FeatureSwitchWrittenReadAndBadFileLogged()
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config", "FeatureSwitch.xml");
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log", "AppLog.log");
            // Deleting the file first makes LoadFeatureSwitch write a fresh default file.
            if (File.Exists(file)) File.Delete(file);
            new SystemSetting().LoadFeatureSwitch();
            Assert.Contains("<AutoAvoidOn>true</AutoAvoidOn>", File.ReadAllText(file));

            // Only this one flag is edited in the file, so every other switch, RotationOn among
            // them, must keep its default.
            File.WriteAllText(file, File.ReadAllText(file).Replace("<AutoAvoidOn>true", "<AutoAvoidOn>false"));
            var s = new SystemSetting();
            s.LoadFeatureSwitch();
            Assert.False(s.FeatureSwitchSettings.AutoAvoidOn);
            Assert.True(s.FeatureSwitchSettings.RotationOn);

            // A broken file keeps the defaults and goes to LogHelper.error (log4net, log/log.config).
            int before = ReadShared(log).Length;
            // An unclosed root element cannot be parsed, so the load has to fall back.
            File.WriteAllText(file, "<FeatureSwitch>");
            s = new SystemSetting();
            s.LoadFeatureSwitch();
            Assert.True(s.FeatureSwitchSettings.AutoAvoidOn);
            // Only the log text written after this test began is searched, so older errors cannot
            // satisfy the check.
            Assert.Contains("ERROR AppLog", ReadShared(log).Substring(before));
            File.Delete(file);
        }

        [Fact]
        public void SQLiteBaseStatementsTransactionAndQueries()
        {
            string dir = TempDir();
            using (var db = new SQLiteBase(Path.Combine(dir, "t.db")))
            {
                Assert.False(db.TableExist("T"));
                db.ExecuteNonQuery("CREATE TABLE T(ID INTEGER, Name VARCHAR)");
                Assert.True(db.TableExist("T"));
                // The list overload returns the total of affected rows: two inserts of one row
                // each give 2.
                Assert.Equal(2, db.ExecuteNonQuery(new List<string> { "INSERT INTO T VALUES(1,'a')", "INSERT INTO T VALUES(2,'b')" }));
                // The transaction also counts one per statement here: one insert plus one update
                // of a single row gives 2, and the table then holds 3 rows.
                Assert.Equal(2, db.ExecuteTransaction(new List<string> { "INSERT INTO T VALUES(3,'c')", "UPDATE T SET Name='x' WHERE ID=1" }));
                Assert.Equal(3L, db.ExecuteQueryObject("SELECT count(*) FROM T"));
                var table = db.ExecuteQueryTable("SELECT Name FROM T ORDER BY ID");
                // Row 1 was renamed from a to x by the transaction, so ordering by ID yields
                // x,b,c.
                Assert.Equal("x,b,c", string.Join(",", new[] { table.Rows[0][0], table.Rows[1][0], table.Rows[2][0] }));
                db.TableDrop("T");
                Assert.False(db.TableExist("T"));
                // A query against the dropped table returns null rather than throwing.
                Assert.Null(db.ExecuteQueryTable("SELECT Name FROM T"));
            }
            // a dropped setting is gone, and comes back when saved again with its old content
            string content, file = Path.Combine(dir, "s.db");
            var settings = new SQLiteSettingFile(file);
            settings.SaveSetting("A", "1");
            settings.ApplySetting();
            settings.DropSetting("A");
            // The drop is visible to LoadSetting at once, before ApplySetting runs.
            Assert.False(settings.LoadSetting("A", out content));
            settings.ApplySetting();
            settings.SaveSetting("A", "1");
            settings.ApplySetting();
            // A new instance on the same file proves that the re-saved value reached disk.
            Assert.True(new SQLiteSettingFile(file).LoadSetting("A", out content));
            Assert.Equal("1", content);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void LocalizationReadsFileBesideProgram()
        {
            // The localization file is looked for in the program's startup folder, not the test's
            // base folder.
            string file = Path.Combine(System.Windows.Forms.Application.StartupPath, "Settings_Localization.xml");
            File.WriteAllText(file, "<localization language=\"zh\"><messages><message name=\"MapName\" text=\"地图\" /></messages><forms /></localization>");
            try
            {
                // The file is read once, by the static constructor: read it again as that does.
                typeof(LocalizationTool.LocalizationTool).GetMethod("load", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
                Assert.Equal("地图", LocalizationTool.LocalizationTool.getMessage("mapname"));
                // A key with no entry comes back unchanged.
                Assert.Equal("NoSuchKey", LocalizationTool.LocalizationTool.getMessage("NoSuchKey"));
                // GeneralSetting takes its display name from the same lookup, with a key that
                // differs in case from the file's name attribute.
                Assert.Equal("地图", new GeneralSetting(GeneralSettingItem.MapName).Name);
            }
            finally { File.Delete(file); }
        }

        [Fact]
        public void CLogWritesDailyFileAndRollsToHisLog()
        {
            // The log root is the PMS folder beside the assembly that defines CLog.
            string folder = Path.Combine(Path.GetDirectoryName(typeof(CLog).Assembly.Location), "PMS");
            // A random prefix gives this run its own daily file, so earlier runs do not affect the
            // sizes checked below.
            string name = "UT" + Guid.NewGuid().ToString("N").Substring(0, 6);
            string file = Path.Combine(folder, "Log", name + DateTime.Today.ToString("yyyy-MM-dd") + ".txt");
            CLog.Instance.WriteLog(name, "first");
            Assert.Contains(": first", File.ReadAllText(file));

            // Padding the file with 1 MB pushes it past the size at which the next write rolls it
            // over.
            File.AppendAllText(file, new string('x', 1024 * 1024));
            CLog.Instance.WriteLog(name, "second");
            // After the roll the daily file is empty and the new line went to the single HisLog
            // file whose name carries this prefix.
            Assert.Equal(0, new FileInfo(file).Length);
            string[] his = Directory.GetFiles(Path.Combine(folder, "HisLog"), "*_" + name + "*_.txt");
            Assert.Single(his);
            Assert.Contains(": second", File.ReadAllText(his[0]));

            // a new day's file that can't be made leaves the log usable from other threads
            File.Delete(file);
            // A folder at the file's path makes creating the day's file fail.
            Directory.CreateDirectory(file);
            CLog.Instance.WriteLog(name, "third");
            Directory.Delete(file);
            // If the failed write had left the log's lock held, this write from another thread
            // would block and the 5-second wait would fail.
            Assert.True(System.Threading.Tasks.Task.Run(() => CLog.Instance.WriteLog(name, "fourth")).Wait(5000));
            Assert.Contains(": fourth", File.ReadAllText(file));
        }

        [Fact]
        public void JsonFormatAndCommonConversions()
        {
            // The JSON is compact, with members in the order they are declared in YearWeek.
            Assert.Equal("{\"week\":3,\"year\":2024}", JsonHelper.ConvertToJson(typeof(YearWeek), new YearWeek { week = 3, year = 2024 }));
            var yw = (YearWeek)JsonHelper.ConvertToObject(typeof(YearWeek), "{\"week\":5,\"year\":2023}");
            Assert.Equal(5, yw.week);

            // Weeks run Monday..Sunday; week 1 is 1 Jan up to the first Sunday.
            Assert.Equal(1, FormatHelper.GetWeek(new DateTime(2024, 1, 7)));
            // 2024-01-08 is the first Monday after 2024-01-07, so it opens week 2.
            Assert.Equal(2, FormatHelper.GetWeek(new DateTime(2024, 1, 8)));
            Assert.Equal(new DateTime(2024, 1, 7), FormatHelper.fromYearWeekToDaterange(2024, 1).dateEnd);
            Assert.Equal(new DateTime(2024, 1, 8), FormatHelper.fromYearWeekToDaterange(2024, 2).dateStart);
            // 2024-01-03 falls in week 1 of 2024, so the previous week is the last week of 2023.
            // Since 2023-01-01 was a Sunday, week 1 of 2023 is that day alone. Week 2 starts
            // 2023-01-02, and 51 weeks later, on 2023-12-25, week 53 begins.
            YearWeek last = FormatHelper.GetLastWeek(new DateTime(2024, 1, 3));
            Assert.Equal(2023, last.year);
            Assert.Equal(53, last.week);
            Assert.Equal(new DateTime(2023, 12, 25), FormatHelper.fromYearWeekToDaterange(2023, 53).dateStart);
            // Converting 1000000000 to a DateTime and back must return the same count of seconds.
            Assert.Equal(1000000000L, FormatHelper.DateTimeToUnixTimestamp(FormatHelper.UnixTimestampToDateTime(1000000000)));
            // The timestamp is taken from local time: the UTC moment of 1000000000 seconds, turned
            // to local time, must give the same value.
            Assert.Equal(1000000000L, FormatHelper.DateTimeToUnixTimestamp(new DateTime(2001, 9, 9, 1, 46, 40, DateTimeKind.Utc).ToLocalTime()));
            // 31 Dec 2012 is week 54 of 2012, before week 1 of 2013
            Assert.False(FormatHelper.boolBetween(new YearWeek { year = 2012, week = 54 }, new YearWeek { year = 2013, week = 1 }, new YearWeek { year = 2013, week = 5 }));

            // Text that mixes ASCII and non-ASCII characters must survive the round trip to bytes
            // and back.
            Assert.Equal("AGV 小车", CaltaRel.CCommon.ByteArrToString(CaltaRel.CCommon.StringToByteArr("AGV 小车")));
        }
    }
}
