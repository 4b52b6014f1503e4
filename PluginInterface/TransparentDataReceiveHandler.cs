/*
 * Handler registered through ICarrierGroup.RegisterTransparentDataReceive to receive pass-through
 * bytes and their length.
 */
namespace PluginInterface
{
    public delegate bool TransparentDataReceiveHandler(byte[] data, int len);
}
