/*
 * Gives command names to EStepBookBehavior values, so a member of either enum compares equal after
 * an int cast. CMD_RELEASE_CARRIER_60036 is the only member that uses a literal value instead of
 * an EStepBookBehavior member.
 */
namespace Pms.Common.SystemEnum
{
    /// <summary>
    /// 标准步骤书行为指令（同 EStepBookBehavior 的值）
    /// </summary>
    public enum ECommand
    {
        CMD_FLOW_60020 = EStepBookBehavior.CheckRelateStation1,
        CMD_FLOW_60021 = EStepBookBehavior.CheckRelateStation2,
        CMD_LM_Position_60022 = EStepBookBehavior.CheckRelateStation3,
        CMD_LM_Position_60026 = EStepBookBehavior.MoveToRelatedVertex1,
        CMD_LM_Position_60027 = EStepBookBehavior.MoveToRelatedVertex2,
        CMD_LM_Position_60028 = EStepBookBehavior.MoveToRelatedVertex3,
        CMD_ROTATE_60029 = EStepBookBehavior.MoveToWarehouseVertex,
        CMD_RELEASE_CARRIER_60036 = 60036,
        CMD_CLOSED_INORIG_60041 = EStepBookBehavior.MoveToVertexByCoordinate
    }
}
