using System.Collections.Generic;

namespace PluginInterface
{
    /// <summary>
    /// Unlike the route and auxiliary methods, these return only a bool with no failcode, so a
    /// false result carries no reason.
    /// </summary>
    public interface ICarrierSystemOrderGroup
    {
        /// <summary>
        /// Count is given separately so callers need not enumerate Carriers just to count it.
        /// </summary>
        int Count { get; }
        /// <summary>
        /// Get all carriers in the manager.
        /// </summary>
        IEnumerable<ICarrier> Carriers { get; }

        /// <summary>
        /// Load external command group
        /// </summary>
        bool LoadCarrierSystemOrderGroup(string path);

        /// <summary>
        /// The carrier continues to execute the external command group broadcast
        /// </summary>
        bool ResumeCarrierSystemOrderGroup();
    }
}
