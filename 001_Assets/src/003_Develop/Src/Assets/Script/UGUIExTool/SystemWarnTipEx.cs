using UnityEngine;
using VELNOZO;

/// <summary>
/// 语句提示扩展
/// </summary>
public class SystemWarnTipEx : SystemWarnTip
{
    /// <summary>
    /// 消息的位置
    /// </summary>
    public Vector3 MsgPosition = Vector3.zero;
    protected override void ReadAddTip(string msg, bool merge)
    {
        base.ReadAddTip(msg, merge);
        _tipTexts[_tipTexts.Count - 1].transform.localPosition = MsgPosition;
    }

    /// <summary>
    /// 设置位置
    /// </summary>
    /// <param name="position"></param>
    public void SetPosition(Vector3 position)
    {
        MsgPosition = position;
    }
}
