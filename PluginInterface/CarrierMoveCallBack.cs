/*
 * Callback that ICarrierGroup move requests invoke with the move's result.
 */
namespace PluginInterface
{
    public delegate void CarrierMoveCallBack(ICarrierMoveArgs args);

}
