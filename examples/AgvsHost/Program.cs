// Example host: does the AGV fleet server's part for its plug-ins (load Plugins/<Name>/, hand in the stand-ins, Initial, menu, Dispose).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using FleetServer;
using PluginInterface;

namespace AgvsHost
{
    public static class Program
    {
        [STAThread]
        static void Main()
        {
            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            // Map.txt is read from the executable's folder. One route graph, one carrier group and
            // one auxiliary object are shared by every plug-in.
            RouteGraph routes = RouteGraph.Load(Path.Combine(baseDir, "Map.txt"));
            CarrierGroup carriers = new CarrierGroup(routes);
            AuxiliaryObject auxiliaries = new AuxiliaryObject();

            List<ISystemPlugin> plugins = LoadPlugins(Path.Combine(baseDir, "Plugins"));
            foreach (ISystemPlugin plugin in plugins)
            {
                plugin.Routes = routes;
                plugin.Carriers = carriers;
                plugin.Auxiliaries = auxiliaries;
                // The three properties are set first, so everything a plug-in reads from them is
                // in place when its Initial runs.
                plugin.Initial();
            }

            Application.EnableVisualStyles();
            Application.Run(new HostForm(plugins));
            // This runs after the window has closed, by which time its FormClosed handler has
            // disposed the plug-ins.
            carriers.Stop();
        }

        /// <summary>
        /// 加载 Plugins/<Name>/ 下所有dll中的 ISystemPlugin
        /// </summary>
        public static List<ISystemPlugin> LoadPlugins(string pluginDir)
        {
            List<ISystemPlugin> plugins = new List<ISystemPlugin>();
            if (!Directory.Exists(pluginDir))
            {
                return plugins;
            }
            // Only DLLs in immediate subfolders are scanned: Plugins/PMS/Pms.dll is found, but
            // Plugins/Pms.dll and deeper files are not.
            foreach (string dir in Directory.GetDirectories(pluginDir))
            {
                foreach (string file in Directory.GetFiles(dir, "*.dll"))
                {
                    Type[] types;
                    try
                    {
                        types = Assembly.LoadFrom(file).GetExportedTypes();
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Skip " + file + ": " + ex.Message);
                        continue;
                    }
                    foreach (Type type in types)
                    {
                        if (type.IsClass && !type.IsAbstract && typeof(ISystemPlugin).IsAssignableFrom(type))
                        {
                            // One DLL may yield several plug-ins. CreateInstance needs a public
                            // parameterless constructor and throws otherwise, and that exception
                            // is not caught here.
                            plugins.Add((ISystemPlugin)Activator.CreateInstance(type));
                        }
                    }
                }
            }
            return plugins;
        }
    }
}
