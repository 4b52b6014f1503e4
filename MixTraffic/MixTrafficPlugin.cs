/*
 * Connects an area-lock traffic service to the plugin host. Initial points a DataHelper at
 * fleet_map.db under the application base directory, then hands it, together with the
 * host-assigned Routes, Carriers and Auxiliaries, to a new TrafficManager and starts its handler.
 * Dispose tears these down in reverse order. The host must set the three properties before calling
 * Initial, because they are passed on as they stand at that moment.
 */
using System;
using System.IO;
using PluginInterface;

namespace MixTraffic
{
    /// <summary>
    /// 混合交通管制插件：向区域锁服务器申请/释放区域锁
    /// </summary>
    public class MixTrafficPlugin : ISystemPlugin
    {
        private DataHelper _DataHelper;

        private TrafficManager _TrafficManager;

        public IRouteGraph Routes { get; set; }
        public ICarrierGroup Carriers { get; set; }
        public IAuxiliaryObject Auxiliaries { get; set; }

        public string Name { get { return "MixTraffic"; } }
        public string Description { get { return "混合交通区域锁管制"; } }
        public string ToolStripName { get { return "MixTraffic"; } }
        public string[] ToolStripItems { get { return new string[0]; } }

        public void Initial()
        {
            _DataHelper = new DataHelper();
            _DataHelper.initialize(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins/MixTraffic/fleet_map.db"));
            _TrafficManager = new TrafficManager();
            _TrafficManager.Init(Carriers, Routes, Auxiliaries, _DataHelper);
            _TrafficManager.StartHandller();
        }

        public void Dispose()
        {
            if (_TrafficManager != null)
            {
                _TrafficManager.Dispose();
                // AreaLockClient is a static member of TrafficManager, so it is closed here only
                // when a manager was actually created.
                TrafficManager.AreaLockClient?.Close();
            }
            _DataHelper?.close();
        }

        public void ToolStripClick(string item)
        {
        }
    }
}
