namespace Framework {
    // 聊天频道（提示：请不要随意调整枚举值的顺序，这会使已完成的聊天参数配置失效。）
    public enum eChatChannel
    {
        eSystem,		// 系统
        eWorld,			// 世界
        eTeam,			// 组队
        eGuild,			// 帮派
        ePrivate,		// 私聊
        eUniverse,		// 天下
        eMap,			// 同地图
        eFans,
        eCountry,
        eAll = 100,		// 所有聊天消息
    }
}
