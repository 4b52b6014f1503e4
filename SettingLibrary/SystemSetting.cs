/*
 * Holds the program's settings in memory and mirrors them to a SQLite file: general key/value
 * items, carrier number ranges, simulator start vertices and home station bindings. The
 * constructor fills every collection with fixed keys and defaults; SetSystemPath opens the
 * database, then LoadTable reads or creates each table, and SaveTable writes back only the entries
 * whose Changed flag is set. Each setting class sets Changed when a setter really alters a value,
 * and ResumeChange clears it once the value matches the database. Feature switches are kept apart
 * in an XML file read by LoadFeatureSwitch.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using Helper;
using SqliteServer;
using LocalizationTool;

namespace SettingLibrary
{
    // General list
    public enum GeneralSettingItem
    {
        /// <summary>
        /// Each value doubles as the row ID in the General table, so renumbering a member would
        /// make stored rows load into a different setting.
        /// </summary>
        SystemName = 0,
        MapName = 1,
        MqttServerName = 2,
        MqttServerPort = 3,
        ViewMetaPort = 4,
        ViewDataPort = 5,
        ViewClientCount = 6,
        Key = 7,
        KeyType = 8,
        LogLevel = 9,
        SqlServerName = 10,
        /// <summary>
        /// These four members take their values implicitly, 11 to 14, following SqlServerName = 10;
        /// LogModule restates the next value, 15, explicitly.
        /// </summary>
        SqlServerInstance,
        SqlServerCatalog,
        SqlServerUser,
        SqlServerPwd,
        LogModule = 15,
        OrderID = 16,
    }


    /// <summary>
    /// Call order matters: construct, SetSystemPath, then LoadTable, and only then SaveTable; the
    /// Update methods used by SaveTable use Sqlite without a null check.
    /// </summary>
    public class SystemSetting : IDisposable
    {
        #region Settings
        // Key, General settings.
        private Dictionary<GeneralSettingItem, GeneralSetting> _GeneralSettings = null;
        /// <summary>
        /// Holds one entry for every GeneralSettingItem value, added in the constructor, so
        /// indexing by any defined item never misses.
        /// </summary>
        public Dictionary<GeneralSettingItem, GeneralSetting> GeneralSettings
        {
            get { return _GeneralSettings; }
        }

        // Key, ID. Carrier settings.
        private Dictionary<int, CarrierSetting> _CarrierSettings = null;
        public Dictionary<int, CarrierSetting> CarrierSettings
        {
            get { return _CarrierSettings; }
        }

        // Key, ID. Simulator settings.
        private Dictionary<int, SimulatorSetting> _SimulatorSettings = null;
        public Dictionary<int, SimulatorSetting> SimulatorSettings
        {
            get { return _SimulatorSettings; }
        }

        // Key, ID. Home settings.
        private Dictionary<int, HomeSetting> _HomeSettings = null;
        public Dictionary<int, HomeSetting> HomeSettings
        {
            get { return _HomeSettings; }
        }
        // Key, HomeStation ID. Home Carrier Bindings 
        private Dictionary<int, HomeSetting> _HomeCarrierBindings = null;
        /// <summary>
        /// Filled only by LoadHomeTable, from enabled rows, keyed by home station; its HomeSetting
        /// objects are separate instances from those in HomeSettings, so later edits to one are not
        /// seen in the other.
        /// </summary>
        public Dictionary<int, HomeSetting> HomeCarrierBindings 
        {
            get { return _HomeCarrierBindings; }
        }

        /// <summary>
        /// Stays null until SetSystemPath succeeds; LoadTable returns early in that case.
        /// </summary>
        public SQLiteBase Sqlite
        {
            get { return _Sqlite; }
        }
        private SQLiteBase _Sqlite = null;


        /// <summary>
        /// Derived together by SetSystemPath; they stay empty strings if it was never called or the
        /// given file did not exist.
        /// </summary>
        private string _BaseDirectory = "";
        private string _SystemPath = "";
        private string _FilePath = "";
        private string _FileName = "System.db";

        public string BaseDirectory
        {
            get { return _BaseDirectory; }
        }
        public string SystemPath
        {
            get { return _SystemPath; }
        }
        public string FilePath
        {
            get { return _FilePath; }
        }
        public string FileName
        {
            get { return _FileName; }
        }

        public FeatureSwitch FeatureSwitchSettings
        {
            get
            {
                return _featureSwitchSettings;
            }

            set
            {
                _featureSwitchSettings = value;
            }
        }

        /// <summary>
        /// Starts with all features on, from the FeatureSwitch constructor, until LoadFeatureSwitch
        /// replaces it with the XML content.
        /// </summary>
        private FeatureSwitch _featureSwitchSettings = new FeatureSwitch();

        #endregion

        /// <summary>
        /// Table names checked by LoadTable; the CREATE and SELECT statements below spell the same
        /// names literally, so a rename must change both places.
        /// </summary>
        private string GeneralTable = "General";
        private string CarrierTable = "Carrier";
        private string SimulatorTable = "Simulator";
        private string HomeTable = "Home";


        /// <summary>
        /// All four collections exist after construction, so Dispose and the Default methods can
        /// use them without null checks.
        /// </summary>
        public SystemSetting()
        {
            InitialGeneralSettings();
            InitialCarrierSettings();
            InitialSimulatorSettings();
            InitialHomeSettings();
        }


        /// <summary>
        /// Clears the collections rather than nulling them, so the property getters still return
        /// empty dictionaries after disposal.
        /// </summary>
        public void Dispose()
        {
            if (Sqlite != null)
                Sqlite.Dispose();

            GeneralSettings.Clear();
            CarrierSettings.Clear();
            SimulatorSettings.Clear();
            HomeSettings.Clear();
            HomeCarrierBindings.Clear();
        }


        /// <summary>
        /// Does nothing if the given file does not exist. The database is not the given file itself
        /// but System.db in the same directory: a path of dir/app.cfg gives FilePath dir/System.db.
        /// </summary>
        public void SetSystemPath(string path)
        {
            if (File.Exists(path) == false)
                return;

            _SystemPath = path;
            _BaseDirectory = Path.GetDirectoryName(path);
            _FilePath = Path.Combine(BaseDirectory, FileName);
            _Sqlite = new SQLiteBase(FilePath);
        }


        /// <summary>
        /// For each table the rule is: load it if it exists, otherwise create it only when create
        /// is true. A created table is filled from the current in-memory values, which are the
        /// defaults unless they were edited first.
        /// </summary>
        public void LoadTable(bool create)
        {
            if (Sqlite == null)
                return;

            // General
            if (Sqlite.TableExist(GeneralTable))
                LoadGeneralTable();
            else if (create)
                CreateGeneralTable();
            
            // Carrier
            if (Sqlite.TableExist(CarrierTable))
                LoadCarrierTable();
            else if (create)
                CreateCarrierTable();

            // Simulator
            if (Sqlite.TableExist(SimulatorTable))
                LoadSimulatorTable();
            else if (create)
                CreateSimulatorTable();

            // Home
            if (Sqlite.TableExist(HomeTable))
                LoadHomeTable();
            else if (create)
                CreateHomeTable();
        }


        /// <summary>
        /// Writes only entries flagged as Changed. Only the General update inserts missing rows;
        /// the other three issue plain UPDATEs, so their rows must already exist from
        /// CreateXxxTable.
        /// </summary>
        public void SaveTable()
        {
            UpdateGeneralTable();
            UpdateCarrierTable();
            UpdateSimulatorTable();
            UpdatehomeTable();
        }

        /// <summary>
        /// Reads Config/FeatureSwitch.xml under the application base directory. If the file is
        /// missing, the directory is created as needed and the current settings are written out, so
        /// a first run produces a file with every feature on.
        /// </summary>
        public void LoadFeatureSwitch()
        {
            string fileDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config");
            string fileName = fileDir + "/" + "FeatureSwitch.xml";
            // XmlSerializer needs the public parameterless FeatureSwitch constructor; on
            // deserialize it runs that constructor first, so an element missing from the XML keeps
            // its value of true.
            XmlSerializer serializer = new XmlSerializer(FeatureSwitchSettings.GetType());


            try
            {
                if (!File.Exists(fileName))
                {
                    DirectoryInfo pathInfo = new DirectoryInfo(fileDir);
                    if (!pathInfo.Exists)
                    {
                        pathInfo.Create();
                    }
                    using (TextWriter tw = new StreamWriter(fileName))
                    {
                        serializer.Serialize(tw, FeatureSwitchSettings);
                    }
                }
                else
                {
                    using (TextReader tr = new StreamReader(fileName))
                    {
                        // Replaces the whole object, so any reference to the old
                        // FeatureSwitchSettings taken earlier no longer reflects the file.
                        FeatureSwitchSettings = (FeatureSwitch)serializer.Deserialize(tr);
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed; the settings then keep whatever value they had
                // before the call.
                LogHelper.error(e.Message + e.StackTrace);
            }
        }
        #region General

        /// <summary>
        /// Also used by the constructor. Each SetContent that changes the value marks that item
        /// Changed.
        /// </summary>
        public void DefaultGeneralSettings()
        {
            GeneralSettings[GeneralSettingItem.SystemName].SetContent("TestSystem");
            GeneralSettings[GeneralSettingItem.MapName].SetContent("belvirio_map.db");
            GeneralSettings[GeneralSettingItem.MqttServerName].SetContent("127.0.0.1");
            GeneralSettings[GeneralSettingItem.MqttServerPort].SetContent("61613");
            GeneralSettings[GeneralSettingItem.ViewMetaPort].SetContent("58962");
            GeneralSettings[GeneralSettingItem.ViewDataPort].SetContent("58946");
            GeneralSettings[GeneralSettingItem.ViewClientCount].SetContent("8");
            // SetContent ignores empty strings, so these calls leave the content at the empty
            // string set in the GeneralSetting constructor and do not mark the item Changed.
            GeneralSettings[GeneralSettingItem.Key].SetContent("");
            GeneralSettings[GeneralSettingItem.KeyType].SetContent("2");
            GeneralSettings[GeneralSettingItem.LogLevel].SetContent("5");
            GeneralSettings[GeneralSettingItem.SqlServerName].SetContent("");
            GeneralSettings[GeneralSettingItem.SqlServerInstance].SetContent("");
            GeneralSettings[GeneralSettingItem.SqlServerCatalog].SetContent("");
            GeneralSettings[GeneralSettingItem.SqlServerUser].SetContent("");
            GeneralSettings[GeneralSettingItem.SqlServerPwd].SetContent("");
            // 4294967295 is the largest unsigned 32-bit value, with all 32 bits set.
            GeneralSettings[GeneralSettingItem.LogModule].SetContent("4294967295");
            GeneralSettings[GeneralSettingItem.OrderID].SetContent("xs000000000000");
        }


        /// <summary>
        /// Enum.GetValues yields every defined member, so the dictionary gets exactly one entry per
        /// item; DefaultGeneralSettings then relies on every key being present.
        /// </summary>
        private void InitialGeneralSettings()
        {
            _GeneralSettings = new Dictionary<GeneralSettingItem, GeneralSetting>();
            Array AllItems = Enum.GetValues(typeof(GeneralSettingItem));
            foreach (GeneralSettingItem item in AllItems)
                GeneralSettings.Add(item, new GeneralSetting(item));

            DefaultGeneralSettings();
        }



        /// <summary>
        /// Inserts every item, changed or not, and clears each Changed flag because the row now
        /// matches memory.
        /// </summary>
        private void CreateGeneralTable()
        {
            // Create table
            string create = string.Format("CREATE TABLE General (ID INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL DEFAULT(0), Name VARCHAR NOT NULL DEFAULT \"\", Content VARCHAR NOT NULL DEFAULT \"\");");
            Sqlite.ExecuteNonQuery(create);

            List<string> insertList = new List<string>();
            foreach (GeneralSetting general in GeneralSettings.Values)
            {
                general.ResumeChange();

                // Single quotes in Content are doubled so the value stays one SQL string literal;
                // Name stores the enum member name, not the localized Name property.
                string insert = string.Format("INSERT INTO General(ID, Name, Content) VALUES('{0}', '{1}', '{2}');", general.ID, general.Item.ToString(), general.Content.Replace("'", "''"));
                insertList.Add(insert);
            }
            Sqlite.ExecuteTransaction(insertList);
        }


        /// <summary>
        /// An empty list is still passed to ExecuteTransaction when nothing changed.
        /// </summary>
        private void UpdateGeneralTable()
        {
            List<string> updateList = new List<string>();
            foreach (GeneralSetting general in GeneralSettings.Values)
            {
                if (general.Changed == false)
                    continue;

                general.ResumeChange();

                // The INSERT OR IGNORE adds the row if a new enum member has no row yet, and the
                // UPDATE then sets the content either way. The flag is cleared before the
                // statement runs, so a failed transaction leaves the item looking unchanged.
                string update = string.Format("INSERT OR IGNORE INTO General (ID, Name, Content) VALUES ('{0}', '{1}', '{2}'); UPDATE General SET Content = '{2}' WHERE ID = '{0}';", general.ID, general.Item.ToString(), general.Content.Replace("'", "''"));
                updateList.Add(update);
            }
            Sqlite.ExecuteTransaction(updateList);
        }


        /// <summary>
        /// Rows override the defaults set in the constructor; items with no row keep their default
        /// content.
        /// </summary>
        private void LoadGeneralTable()
        {
            string query = string.Format("SELECT ID, Content FROM General;");
            DataTable table = Sqlite.ExecuteQueryTable(query);

            if (table != null)
            {
                foreach (DataRow row in table.Rows)
                {
                    // The unboxing cast needs the column value to be a boxed Int64; any other
                    // boxed type throws InvalidCastException.
                    GeneralSettingItem item = (GeneralSettingItem)((Int64)row["ID"]);
                    string Content = (string)row["Content"];

                    // Rows whose ID is not a defined member, for example 20, are skipped instead
                    // of throwing on the dictionary lookup.
                    if (Enum.IsDefined(typeof(GeneralSettingItem), item) == true)
                    {
                        GeneralSettings[item].SetContent(Content);
                        // Clears the flag so values just read from the database are not written
                        // back by the next SaveTable.
                        GeneralSettings[item].ResumeChange();
                    }
                }
            }
        }

        #endregion


        #region Carrier

        /// <summary>
        /// Sixteen carriers with keys 0 to 15; every entry starts disabled with both numbers at -1.
        /// </summary>
        private void InitialCarrierSettings()
        {
            _CarrierSettings = new Dictionary<int, CarrierSetting>();
            for (int type = 0; type < 16; type++)
                CarrierSettings.Add(type, new CarrierSetting(type));
        }

        /// <summary>
        /// Only enabled carriers actually change, because SetDisable does nothing for a carrier
        /// that is already disabled.
        /// </summary>
        public void DefaultCarrierSettings()
        {
            foreach (CarrierSetting carrier in CarrierSettings.Values)
            {
                carrier.SetDisable();
            }           
        }


        /// <summary>
        /// The table has no Enable column; a disabled carrier is stored with both numbers at -1.
        /// </summary>
        private void CreateCarrierTable()
        {
            // Create table
            string create = string.Format("CREATE TABLE Carrier(Type INTEGER PRIMARY KEY NOT NULL DEFAULT(0), StartNumber INTEGER NOT NULL DEFAULT(0), StopNumber INTEGER NOT NULL DEFAULT(0));");
            Sqlite.ExecuteNonQuery(create);

            List<string> insertList = new List<string>();
            foreach (CarrierSetting carrier in CarrierSettings.Values)
            {
                carrier.ResumeChange();

                string insert = string.Format("INSERT INTO Carrier(Type, StartNumber, StopNumber) VALUES('{0}', '{1}', '{2}');", carrier.ID, carrier.StartNumber, carrier.StopNumber);
                insertList.Add(insert);
            }
            Sqlite.ExecuteTransaction(insertList);
        }


        /// <summary>
        /// Keys are fixed at 0 to 15, so every changed carrier has a row if CreateCarrierTable made
        /// the table.
        /// </summary>
        private void UpdateCarrierTable()
        {
            List<string> updateList = new List<string>();
            foreach (CarrierSetting carrier in CarrierSettings.Values)
            {
                if (carrier.Changed == false)
                    continue;

                carrier.ResumeChange();

                string update = string.Format("UPDATE Carrier SET StartNumber = '{1}', StopNumber = '{2}' WHERE Type = '{0}';", carrier.ID, carrier.StartNumber, carrier.StopNumber);
                updateList.Add(update);
            }
            Sqlite.ExecuteTransaction(updateList);
        }


        /// <summary>
        /// A row stored as -1, -1 is rejected by SetNumber's range check, so that carrier stays
        /// disabled; a row such as 100, 200 enables it with that range.
        /// </summary>
        private void LoadCarrierTable()
        {
            string query = string.Format("SELECT Type, StartNumber, StopNumber FROM Carrier;");
            DataTable table = Sqlite.ExecuteQueryTable(query);

            if (table != null)
            {
                foreach (DataRow row in table.Rows)
                {
                    // Cast to Int64 first because SQLite integers come back boxed as Int64;
                    // unboxing straight to int would throw.
                    int type = (int)((Int64)row["Type"]);
                    int start = (int)((Int64)row["StartNumber"]);
                    int stop = (int)((Int64)row["StopNumber"]);

                    if (CarrierSettings.ContainsKey(type) == true)
                    {
                        CarrierSettings[type].SetNumber(start, stop);
                        CarrierSettings[type].ResumeChange();
                    }
                }
            }
        }

        #endregion


        #region Simulator

        /// <summary>
        /// Two hundred simulators with IDs 1 to 200, each starting at vertex 0 and disabled.
        /// </summary>
        private void InitialSimulatorSettings()
        {
            _SimulatorSettings = new Dictionary<int, SimulatorSetting>();
            for (int id = 1; id <= 200; id++)
                SimulatorSettings.Add(id, new SimulatorSetting(id));
        }


        /// <summary>
        /// Only entries whose vertex or enable state actually differs become Changed.
        /// </summary>
        public void DefaultSimulatorSettings()
        {
            foreach (SimulatorSetting simulator in SimulatorSettings.Values)
            {
                simulator.SetVertex(0);
                simulator.SetEnable(false);
            }
        }


        private void CreateSimulatorTable()
        {
            // Create table
            string create = string.Format("CREATE TABLE Simulator(ID INTEGER PRIMARY KEY NOT NULL DEFAULT(0), StartVertex INTEGER NOT NULL DEFAULT(0), Enable INTEGER NOT NULL DEFAULT(0));");
            Sqlite.ExecuteNonQuery(create);

            List<string> insertList = new List<string>();
            foreach (SimulatorSetting simulator in SimulatorSettings.Values)
            {
                simulator.ResumeChange();

                // Enable is stored as 1 or 0, matching the equals 1 test in LoadSimulatorTable.
                string insert = string.Format("INSERT INTO Simulator(ID, StartVertex, Enable) VALUES('{0}', '{1}', '{2}');", simulator.ID, simulator.Vertex, simulator.Enable ? 1 : 0);
                insertList.Add(insert);
            }
            Sqlite.ExecuteTransaction(insertList);
        }


        private void UpdateSimulatorTable()
        {
            List<string> updateList = new List<string>();
            foreach (SimulatorSetting simulator in SimulatorSettings.Values)
            {
                if (simulator.Changed == false)
                    continue;

                simulator.ResumeChange();

                string update = string.Format("UPDATE Simulator SET StartVertex = '{1}', Enable = '{2}' WHERE ID = '{0}';", simulator.ID, simulator.Vertex, simulator.Enable ? 1 : 0);
                updateList.Add(update);
            }
            Sqlite.ExecuteTransaction(updateList);
        }


        /// <summary>
        /// Any stored Enable value other than 1 loads as disabled; a negative StartVertex is
        /// ignored by SetVertex and the current vertex stays.
        /// </summary>
        private void LoadSimulatorTable()
        {
            string query = string.Format("SELECT ID, StartVertex, Enable FROM Simulator;");
            DataTable table = Sqlite.ExecuteQueryTable(query);

            if (table != null)
            {
                foreach (DataRow row in table.Rows)
                {
                    int id = (int)((Int64)row["ID"]);
                    int vertex = (int)((Int64)row["StartVertex"]);
                    int enable = (int)((Int64)row["Enable"]);

                    if (SimulatorSettings.ContainsKey(id) == true)
                    {
                        SimulatorSettings[id].SetVertex(vertex);
                        SimulatorSettings[id].SetEnable(enable == 1);
                        SimulatorSettings[id].ResumeChange();
                    }
                }
            }
        }

        #endregion


        #region home

        /// <summary>
        /// Three hundred homes with IDs 1 to 300; each starts with home station and carrier at -1,
        /// disabled. The bindings map starts empty and is filled only by LoadHomeTable.
        /// </summary>
        private void InitialHomeSettings()
        {
            _HomeSettings = new Dictionary<int, HomeSetting>();
			_HomeCarrierBindings=new Dictionary<int, HomeSetting>();
            for (int id = 1; id <= 300; id++)
                HomeSettings.Add(id, new HomeSetting(id));
        }

        /// <summary>
        /// After this every home has station 0 and carrier 0, which SetHomeStation and SetCarrier
        /// accept because only negatives are refused.
        /// </summary>
        public void DefaultHomeSettings()
        {
            foreach (HomeSetting home in HomeSettings.Values)
            {
                home.SetHomeStation(0);
                home.SetCarrier(0);
                home.SetEnable(false);
            }
        }

        /// <summary>
        /// Enable is declared BOOLEAN, while the inserts and updates below write the value as 1 or
        /// 0.
        /// </summary>
        private void CreateHomeTable()
        {
            // Create table
            string create = string.Format(@"CREATE TABLE Home ( "
                                                              +"ID BIGINT NOT NULL,"
                                                              +"HomeStation INTEGER NOT NULL,"
                                                              +"Carrier INTEGER NOT NULL DEFAULT(-1),"
                                                              +"Enable BOOLEAN NOT NULL DEFAULT false,"
                                                              +"PRIMARY KEY(ID)); ");
            Sqlite.ExecuteNonQuery(create);
           
            List<string> insertList = new List<string>();
            foreach (HomeSetting home in HomeSettings.Values)
            {
                home.ResumeChange();

                string insert = string.Format("INSERT INTO Home(ID, HomeStation,Carrier, Enable) VALUES('{0}', '{1}', '{2}','{3}');", home.ID, home.HomeStation,home.Carrier, home.Enable ? 1 : 0);
                insertList.Add(insert);
            }
            Sqlite.ExecuteTransaction(insertList);
        }


        /// <summary>
        /// Like the Carrier and Simulator updates, this only updates existing rows and never
        /// inserts.
        /// </summary>
        private void UpdatehomeTable()
        {
            List<string> updateList = new List<string>();
            foreach (HomeSetting home in HomeSettings.Values)
            {
                if (home.Changed == false)
                    continue;

                home.ResumeChange();

                string update = string.Format("UPDATE Home SET HomeStation = '{1}',Carrier = '{2}', Enable = '{3}' WHERE ID = '{0}';", home.ID, home.HomeStation,home.Carrier, home.Enable ? 1 : 0);
                updateList.Add(update);
            }
            Sqlite.ExecuteTransaction(updateList);
        }

        /// <summary>
        /// Fills HomeSettings from every row with a known ID and, alongside, builds
        /// HomeCarrierBindings from the enabled rows.
        /// </summary>
        private void LoadHomeTable()
        {
            string query = string.Format("SELECT ID, HomeStation,Carrier, Enable FROM Home;");
            DataTable table = Sqlite.ExecuteQueryTable(query);

            if (table != null)
            {
                foreach (DataRow row in table.Rows)
                {
                    int id = (int)((Int64)row["ID"]);
                    int homestation = (int)((Int64)row["HomeStation"]);
                    int carrier = (int)((Int64)row["Carrier"]);
                    // Unboxes Enable directly as bool, so the column value has to come back as a
                    // boxed bool; a boxed integer here throws InvalidCastException.
                    bool enable = (bool)row["Enable"];

                    if (HomeSettings.ContainsKey(id) == true)
                    {
                        HomeSettings[id].SetHomeStation(homestation);
                        HomeSettings[id].SetCarrier(carrier);
                        HomeSettings[id].SetEnable(enable);
                        HomeSettings[id].ResumeChange();
                    }

                    #region For optimal performance

                    // Runs for every enabled row, even one whose ID is outside 1 to 300 and so was
                    // skipped above.
                    if (enable)
                    {
                        // The first enabled row per home station wins; later rows with the same
                        // station are ignored. The map is not cleared first, so a second load
                        // keeps entries from the earlier one.
                        if (!HomeCarrierBindings.ContainsKey(homestation))
                        {
                            HomeSetting home = new HomeSetting(id);
                            home.SetHomeStation(homestation);
                            home.SetCarrier(carrier);
                            home.SetEnable(enable);
                            HomeCarrierBindings.Add(home.HomeStation, home);
                        }
                    }


                    #endregion
                }
            }
        }

        #endregion
    }



    /// <summary>
    /// One general item: ID is the enum's integer value, Name a localized label, Content the stored
    /// text.
    /// </summary>
    public class GeneralSetting
    {
        private GeneralSettingItem _Item;
        public GeneralSettingItem Item
        {
            get { return _Item; }
        }

        private int _ID;
        public int ID
        {
            get { return _ID; }
        }

        private string _Name;
        public string Name
        {
            get { return _Name; }
        }

        private string _Content;
        public string Content
        {
            get { return _Content; }
        }

        /// <summary>
        /// Set by SetContent on a real change; read by UpdateGeneralTable to decide whether to
        /// write this item.
        /// </summary>
        private bool _Changed = false;
        public bool Changed
        {
            get { return _Changed; }
            private set { _Changed = value; }
        }


        public GeneralSetting(GeneralSettingItem item)
        {
            _Item = item;
            _ID = (int)item;
            _Content = "";
            InitialName();
        }


        /// <summary>
        /// Null or empty input is ignored, so content can never be cleared to empty through this
        /// method; an equal value is also ignored and leaves Changed as it was.
        /// </summary>
        public void SetContent(string content)
        {
            if (string.IsNullOrEmpty(content))
                return;

            if (Content == content)
                return;

            _Content = content;
            _Changed = true;
        }


        /// <summary>
        /// Marks the item as matching the database; called after every create, update and load.
        /// </summary>
        public void ResumeChange()
        {
            _Changed = false;
        }


        /// <summary>
        /// Looks up the display label for each item by its enum member name.
        /// </summary>
        private void InitialName()
        {
            switch (Item)
            {
                case GeneralSettingItem.SystemName:
                    _Name = LocalizationTool.LocalizationTool.getMessage("SystemName");
                    break;
                case GeneralSettingItem.MapName:
                    _Name = LocalizationTool.LocalizationTool.getMessage("MapName");
                    break;
                case GeneralSettingItem.MqttServerName:
                    _Name = LocalizationTool.LocalizationTool.getMessage("MqttServerName");
                    break;
                case GeneralSettingItem.MqttServerPort:
                    _Name = LocalizationTool.LocalizationTool.getMessage("MqttServerPort");
                    break;
                case GeneralSettingItem.ViewMetaPort:
                    _Name = LocalizationTool.LocalizationTool.getMessage("ViewMetaPort");
                    break;
                case GeneralSettingItem.ViewDataPort:
                    _Name = LocalizationTool.LocalizationTool.getMessage("ViewDataPort");
                    break;
                case GeneralSettingItem.ViewClientCount:
                    _Name = LocalizationTool.LocalizationTool.getMessage("ViewClientCount");
                    break;
                case GeneralSettingItem.Key:
                    _Name = LocalizationTool.LocalizationTool.getMessage("Key");
                    break;
                case GeneralSettingItem.KeyType:
                    _Name = LocalizationTool.LocalizationTool.getMessage("KeyType");
                    break;
                case GeneralSettingItem.LogLevel:
                    _Name = LocalizationTool.LocalizationTool.getMessage("LogLevel");
                    break;
                case GeneralSettingItem.SqlServerName:
                    _Name = LocalizationTool.LocalizationTool.getMessage("SqlServerName");
                    break;
                case GeneralSettingItem.SqlServerInstance:
                    _Name = LocalizationTool.LocalizationTool.getMessage("SqlServerInstance");
                    break;
                case GeneralSettingItem.SqlServerCatalog:
                    _Name = LocalizationTool.LocalizationTool.getMessage("SqlServerCatalog");
                    break;
                case GeneralSettingItem.SqlServerUser:
                    _Name = LocalizationTool.LocalizationTool.getMessage("SqlServerUser");
                    break;
                case GeneralSettingItem.SqlServerPwd:
                    _Name = LocalizationTool.LocalizationTool.getMessage("SqlServerPwd");
                    break;
                case GeneralSettingItem.LogModule:
                    _Name = LocalizationTool.LocalizationTool.getMessage("LogModule");
                    break;

                case GeneralSettingItem.OrderID:
                    _Name = LocalizationTool.LocalizationTool.getMessage("OrderID");
                    break;
                // Falls back to the raw member name for an item that has no case above.
                default:
                    _Name = Item.ToString();
                    break;
            }
        }
    }


    /// <summary>
    /// One carrier number range; enabled and a valid range go together, and disabled means both
    /// numbers are -1.
    /// </summary>
    public class CarrierSetting
    {
        private int _ID;
        public int ID
        {
            get { return _ID; }
        }

        private bool _Enable = false;
        public bool Enable
        {
            get { return _Enable; }
        }

        /// <summary>
        /// -1 marks a disabled carrier; SetNumber never accepts it.
        /// </summary>
        private int _StartNumber = -1;
        public int StartNumber
        {
            get { return _StartNumber; }
        }

        private int _StopNumber = -1;
        public int StopNumber
        {
            get { return _StopNumber; }
        }

        private bool _Changed = false;
        public bool Changed
        {
            get { return _Changed; }
            private set { _Changed = value; }
        }


        public CarrierSetting(int id)
        {
            _ID = id;
        }


        /// <summary>
        /// Accepts only 1 &lt;= start &lt;= stop &lt;= 9999; for example 5, 3 or 0, 10 are ignored
        /// without error. A valid new pair always also enables the carrier.
        /// </summary>
        public void SetNumber(int start, int stop)
        {
            if (start <= 0)
                return;
            if (stop <= 0)
                return;
            if (start > 9999)
                return;
            if (stop > 9999)
                return;
            if (start > stop)
                return;

            // An identical pair leaves Changed untouched, so no database write follows.
            if (StartNumber != start || StopNumber != stop)
            {
                _Enable = true;
                _StartNumber = start;
                _StopNumber = stop;
                _Changed = true;
            }
        }


        /// <summary>
        /// Resets the numbers to -1 directly, bypassing SetNumber's range check.
        /// </summary>
        public void SetDisable()
        {
            if (Enable == true)
            {
                _Enable = false;
                _StartNumber = -1;
                _StopNumber = -1;
                _Changed = true;
            }
        }


        public void ResumeChange()
        {
            _Changed = false;
        }
    }

    /// <summary>
    /// One simulator entry: a non-negative start vertex and an enable flag, with change tracking
    /// for UpdateSimulatorTable.
    /// </summary>
    public class SimulatorSetting
    {
        private int _ID;
        public int ID
        {
            get { return _ID; }
        }

        private int _Vertex = 0;
        public int Vertex
        {
            get { return _Vertex; }
        }

        private bool _Enable = false;
        public bool Enable
        {
            get { return _Enable; }
        }

        private bool _Changed = false;
        public bool Changed
        {
            get { return _Changed; }
            private set { _Changed = value; }
        }


        public SimulatorSetting(int id)
        {
            _ID = id;
        }


        /// <summary>
        /// Negative vertices are ignored, so an earlier valid vertex stays.
        /// </summary>
        public void SetVertex(int vertex)
        {
            if (vertex < 0)
                return;

            if (Vertex != vertex)
            {
                _Vertex = vertex;
                _Changed = true;
            }
        }


        public void SetEnable(bool enable)
        {
            if (Enable != enable)
            {
                _Enable = enable;
                _Changed = true;
            }
        }


        public void ResumeChange()
        {
            _Changed = false;
        }
    }


    /// <summary>
    /// One home entry binding a home station to a carrier, with an enable flag and change tracking.
    /// </summary>
    public class HomeSetting
    {
        private int _ID;
        public int ID
        {
            get { return _ID; }
        }

        /// <summary>
        /// -1 marks an unset station; SetHomeStation refuses negatives, so only SetDisable can
        /// restore -1.
        /// </summary>
        private int _HomeStation = -1;
        public int HomeStation
        {
            get { return _HomeStation; }
        }
        private int _carrier = -1;
        public int Carrier
        {
            get { return _carrier; }
        }

        private bool _Enable = false;
        public bool Enable
        {
            get { return _Enable; }
        }

        private bool _Changed = false;
        public bool Changed
        {
            get { return _Changed; }
            private set { _Changed = value; }
        }


        public HomeSetting(int id)
        {
            _ID = id;
        }

        /// <summary>
        /// Negative stations are ignored; an equal value leaves Changed untouched.
        /// </summary>
        public void SetHomeStation(int homeStation)
        {
            if (homeStation < 0)
                return;

            if (HomeStation != homeStation)
            {
                _HomeStation = homeStation;
                _Changed = true;
            }
        }
        /// <summary>
        /// Same rule as SetHomeStation: negatives ignored, only a real change sets Changed.
        /// </summary>
        public void SetCarrier(int carrier)
        {
            if (carrier < 0)
                return;

            if (Carrier != carrier)
            {
                _carrier = carrier;
                _Changed = true;
            }
        }

        public void SetEnable(bool enable)
        {
            if (Enable != enable)
            {
                _Enable = enable;
                _Changed = true;
            }
        }


        /// <summary>
        /// Resets station and carrier to -1 directly, bypassing the setters' non-negative checks,
        /// and only when the home is currently enabled.
        /// </summary>
        public void SetDisable()
        {
            if (Enable == true)
            {
                _Enable = false;
                _HomeStation = -1;
                _carrier = -1;
                _Changed = true;
            }
        }

        public void ResumeChange()
        {
            _Changed = false;
        }
    }

    /// <summary>
    /// Boolean feature flags read and written by SystemSetting.LoadFeatureSwitch through
    /// XmlSerializer, which uses the public properties.
    /// </summary>
    public class FeatureSwitch
    {
        #region Features
        private bool _autoTrafficControlOn;
        private bool _autoAvoidOn;
        private bool _logCompressOn;
        private bool m_rotationOn;

        /// <summary>
        /// To determine whether to auto traffic control
        /// </summary>
        public bool AutoTrafficControlOn
        {
            get
            {
                return _autoTrafficControlOn;
            }

            set
            {
                _autoTrafficControlOn = value;
            }
        }

        /// <summary>
        /// To determine whether to auto avoid
        /// </summary>
        public bool AutoAvoidOn
        {
            get
            {
                return _autoAvoidOn;
            }

            set
            {
                _autoAvoidOn = value;
            }
        }

        /// <summary>
        /// To determine whether to use log compress
        /// </summary>
        public bool LogCompressOn
        {
            get
            {
                return _logCompressOn;
            }

            set
            {
                _logCompressOn = value;
            }
        }

        /// <summary>
        /// To determine whether to use rotation
        /// </summary>
        public bool RotationOn
        {
            get
            {
                return m_rotationOn;
            }

            set
            {
                m_rotationOn = value;
            }
        }
        #endregion


        #region Create FeatureSwitch

        /// <summary>
        /// Creates a FeatureSwitch with all features on
        /// </summary>
        public FeatureSwitch()
        {
            // These values also serve as defaults for elements missing from the XML file, since
            // the serializer runs this constructor first.
            _autoTrafficControlOn = true;
            _autoAvoidOn = true;
            _logCompressOn = true;
            m_rotationOn = true;
        }
        #endregion
    }
}
