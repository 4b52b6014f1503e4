/*
 * Plugin interface versions 0 to 3, with V_Max fixed at 65535.
 */
namespace Pms.Common.SystemEnum
{
    public enum PluginInterfaceVerion
    {
        V_1_0_0_0 = 0,
        V_1_0_1_0 = 1,
        V_1_0_2_0 = 2,
        V_1_0_3_0 = 3,

        V_Max = 65535
    }
}
