namespace PluginInterface
{
    /// <summary>
    /// Token is the identity the plugin gave the move, so one callback can tell several pending
    /// moves apart.
    /// </summary>
    public interface ICarrierMoveArgs
    {
        /// <summary>
        /// The identity code for the move in Plugin.
        /// </summary>
        int Token { get; }
        /// <summary>
        /// Whether the move operation fails.
        /// </summary>
        bool Fail { get; }
        /// <summary>
        /// The fail code if this operation fails.
        /// </summary>
        int FailCode { get; }
        /// <summary>
        /// The carrier that is requested to move.
        /// </summary>
        ICarrier Carrier { get; }
    }
}
