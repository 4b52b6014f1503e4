namespace PluginInterface
{
    /// <summary>
    /// When BHasFreight is false the freight has no data, so the other members carry no data
    /// either.
    /// </summary>
    public interface IFreight
    {
        /// <summary>
        ///     货物数据携带标示，车辆权限时可获取该信息 TRUE 货物有数据; FALSE 货物无数据
        ///     负载变量第X比特...
        /// </summary>
        bool BHasFreight { get; }
        /// <summary>
        ///     货叉姿态,单位：度 0度；90°;180°;270°;
        /// </summary>
        int Attitude { get; }
        /// <summary>
        ///  货物类型 NONE = 0; ...
        /// </summary>
        int Type { get; }
        /// <summary>
        ///货物重量，单位Kg（Uinsigned Short）
        /// </summary>
        short Weight { get; }
    }
}
