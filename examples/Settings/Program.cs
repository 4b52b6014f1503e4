// Example: uses SettingLibrary as the fleet server does (System.db beside the exe, Config/FeatureSwitch.xml); "<GeneralSettingItem>=<value>" sets one General item and saves.
using System;
using System.Reflection;
using SettingLibrary;

namespace Settings
{
    public static class Program
    {
        static void Main(string[] args)
        {
            using (SystemSetting setting = new SystemSetting())
            {
                setting.SetSystemPath(Assembly.GetEntryAssembly().Location);
                setting.LoadTable(true);
                setting.LoadFeatureSwitch();

                if (args.Length == 1)
                {
                    // Splitting stops at the first '=', so "Name=a=b" sets Name to "a=b"; an
                    // argument without '=' gives one part and is rejected below.
                    string[] pair = args[0].Split(new[] { '=' }, 2);
                    // IsDefined with a string accepts only an exact, case-sensitive member name,
                    // so a number such as "3" is refused even though Enum.Parse would accept it.
                    if (pair.Length != 2 || !Enum.IsDefined(typeof(GeneralSettingItem), pair[0]))
                    {
                        Console.WriteLine("Unknown setting item: {0}", pair[0]);
                        return;
                    }
                    GeneralSettingItem item = (GeneralSettingItem)Enum.Parse(typeof(GeneralSettingItem), pair[0]);
                    setting.GeneralSettings[item].SetContent(pair[1]);
                    // The table is saved only after a successful set, so the listing below shows
                    // the new value.
                    setting.SaveTable();
                }

                foreach (GeneralSetting general in setting.GeneralSettings.Values)
                    Console.WriteLine("{0}\t{1}\t{2}", general.Item, general.Name, general.Content);
                Console.WriteLine("Carrier: {0}, Simulator: {1}, Home: {2}", setting.CarrierSettings.Count, setting.SimulatorSettings.Count, setting.HomeSettings.Count);
            }
        }
    }
}
