/*
 * Step book behavior codes from 0xEA74 to 0xEAE7, which is 60020 to 60135 in decimal. All are
 * above CSystemDefault.Behavior_BOUNDARY, which is 60000.
 */
namespace Pms.Common.SystemEnum
{
    public enum EStepBookBehavior
    {
        Default = 0,

        CheckRelateStation1 = 0xEA74,
        CheckRelateStation2 = 0xEA75,
        CheckRelateStation3 = 0xEA76,

        MoveToRelatedVertex1 = 0xEA7A,
        MoveToRelatedVertex2 = 0xEA7B,
        MoveToRelatedVertex3 = 0xEA7C,

        MoveToWarehouseVertex = 0xEA7D,

        ReleaseCarrier = 0xEA82, // 物件释放
        ReleaseCarrierOrAppend = 0xEA83, // 物件释放 或者 追加
        HangCarrier = 0xEAE6,  //挂车
        PauseCarrier = 0xEAE7,  //暂停车

        MoveToStationByCoordinate = 0xEA88,   // 按站点坐标方式
        MoveToVertexByCoordinate = 0xEA89    // 按点位坐标方式
    }
}
