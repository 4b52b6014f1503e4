/*
 * Idle_State and Default_State both equal 0, and Error_State is 11.
 */
namespace Pms.Common.SystemEnum
{
    public enum EAGVS_SystemOrderState
    {      
        Idle_State = 0,
        Sending_State = 1,
        Planning_State = 2,
        Finish_State = 3,
        Error_State = 0x0000000B,
        Default_State = 0

    }
}
