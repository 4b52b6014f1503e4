// Example host window: one menu per plug-in (ToolStripName) with its ToolStripItems; clicks go to ToolStripClick, closing calls Dispose.
using System.Collections.Generic;
using System.Windows.Forms;
using PluginInterface;

namespace AgvsHost
{
    public class HostForm : Form
    {
        private readonly List<ISystemPlugin> _Plugins;

        public HostForm(List<ISystemPlugin> plugins)
        {
            _Plugins = plugins;
            Text = "AgvsHost";
            Width = 800;
            Height = 500;
            MenuStrip menu = new MenuStrip();
            foreach (ISystemPlugin plugin in plugins)
            {
                ToolStripMenuItem pluginMenu = new ToolStripMenuItem(plugin.ToolStripName);
                // Items are read once at construction, so the menu shows the names in force when
                // the window is built.
                foreach (string item in plugin.ToolStripItems)
                {
                    // Per-iteration copies make each item's handler call its own plug-in with its
                    // own item name.
                    ISystemPlugin p = plugin;
                    string name = item;
                    pluginMenu.DropDownItems.Add(item, null, (s, e) => p.ToolStripClick(name));
                }
                menu.Items.Add(pluginMenu);
            }
            MainMenuStrip = menu;
            Controls.Add(menu);
            // Plug-ins are disposed in list order, which is their load order, when the window
            // closes.
            FormClosed += (s, e) => _Plugins.ForEach(p => p.Dispose());
        }
    }
}
