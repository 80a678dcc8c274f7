/*
 * Ways to show overhead info; eDontCare is 0, so it is the default.
 */
namespace Framework {
    // 头顶信息显示方式
    public enum eHUD_DisplayFlag
    {
        eDontCare,
        eNever,
        eAlways,
        eOnHarm,
        eOnChangeHP,
        eOnSelect,
        eOnSelect_OnHarm,
        eOnSelect_OnChangeHP,
        eInherit,
        eDisplayByConfig,
    }
}
