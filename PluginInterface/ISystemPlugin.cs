namespace PluginInterface
{
    /// <summary>
    /// Routes and the other two host objects are settable so they can be supplied from outside the
    /// plugin. Dispose here is a plain method, not IDisposable, so a using block will not call it.
    /// </summary>
    public interface ISystemPlugin
    {
        // initial properties

        IRouteGraph Routes { get; set; }
        ICarrierGroup Carriers { get; set; }
        IAuxiliaryObject Auxiliaries { get; set; }

        // plugin properties

        /// <summary>
        /// The name of the plugin.
        /// </summary>
        string Name { get; }
        /// <summary>
        /// The description about the plugin.
        /// </summary>
        string Description { get; }
        /// <summary>
        /// Name of toolbar-stripmenu.
        /// </summary>
        string ToolStripName { get; }
        /// <summary>
        /// ToolStrip-MenuItems or clients-Menu&amp;MenuItems.
        /// </summary>
        string[] ToolStripItems { get; }

        // plugin method

        /// <summary>
        /// Initialize the plugin.
        /// </summary>
        void Initial();
        /// <summary>
        /// Exit the plugin.
        /// </summary>
        void Dispose();
        /// <summary>
        /// Respond the click event of the menu item.
        /// </summary>
        void ToolStripClick(string item);
    }
}
