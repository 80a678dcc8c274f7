using LuaInterface;
using Network.Defines;
using GameState;
using UnityEngine;
using Framework;

namespace Lua
{
    public enum DataPropKey
    {
        eCommonStart = 0,
        eID,		//int		物品tableId
        eName,      //string    名字
        eIndex,		//int		数组下标
        eText,		//string	文本显示
        eCount,		//int		数量
        eGUID,		//long		实例ID
        eActive,	//bool		Gameobject上的显示隐藏
        eFlag,		//int		物品显示角标标志
        ePrefabIndex,//int		预制体索引
        eTextMeshProUGUI,//int		个人文本索引
        eIcon,		//string	图标
        eImage,		//string	图片
        eCommonEnd,
        eContainerStart,
        eChildIndex,//string	容器子元素的ui路径索引
        eChildPrefabIndex,//int		容器子元素的预制体索引
        eChildType,//string/int	容器子元素的填充类型 C#/Lua
        eChilds,//array	容器子元素的数据
        eContanierEnd,

        eItemStart = 1000,

        eItemID,
        eItemIcon,
        eItemText,
        eItemCount,
        eItemIndex,
        eItemName,
        eItemQuality,
        eItemGray,
        eItemSeries,
        eItemActive,
        eItemBindFlag,//int		绑定标志
        eItemUpFlag,//int		提升显示标志
        eItemUnableFlag,//int		类型表现显示标志
        eItemSelectFlag,//int		选中显示标志
        eItemCountEX,
        eItemBackIcon,
        eItemTime,
        eItemDataPro,


        eItemEnd,

        //UIActorScene窗口数据
        eUIActorSceneStart = 2000,
        eUIActorScene_weaponID = 2001,
        eUIActorScene_wingID = 2002,
        eUIActorScene_skillID = 2003,
        eUIActorSceneEnd = 2004,

        eMAX = 2005
    }

    #region ==各族功能自定义接口==

    public interface IDataPropSetter
    {
        void SetDataProp(DataProp prop, int extra);
    }

    public interface IListDataPropSetter
    {
        void SetListDataPropItem(DataProp[] prop, int extra);
        void RefreshListDataPropItem(int index, DataProp prop, int extra);
    }

    #endregion

    #region ==基础功能==

    public interface ILuaReference
    {
        void AttachLuaReference(LuaState state);
        void DestroyLuaReference();
    }

    #endregion
}
