namespace Framework {
    // 聊天消息类型
    public enum eChatMessageType
    {
        eSystem,	// 系统消息
        ePublic,	// 公开消息
        ePrivate	// 私聊消息
    }
}
