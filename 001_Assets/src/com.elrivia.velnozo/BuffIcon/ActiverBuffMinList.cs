/*
 * Shows one icon per visible buff on a single entity. SetTarget destroys the current icons and, if
 * the entity is found, builds icons from its NetBufferInfo. OnAddBuff and OnRemoveBuff then keep
 * the icons in step, keyed by buff_handle. Buffs with no config, or with icon id 0, get no icon.
 */
using System.Collections.Generic;
using VELNOZO;
using GameLogic;
using GameState;
using LuaInterface;
using NetWorkUnit;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityCommon;

public class ActiverBuffMinList : VELNOZOEntityBufferListenerBase
{
    //===============================================================
    public GameObject m_IteamPrefab;
    public Transform m_GridRoot;
    //===============================================================  
    public string Buff_IconPath  = "icon_buff_";
    /// <summary>
    /// Maps each buff_handle to its spawned icon so removal and clearing can find it.
    /// Dictionary.Add throws if the same handle is added twice.
    /// </summary>
    private Dictionary<long,GameObject> m_BuffIteamDic = new Dictionary<long, GameObject>();
    //===============================================================
    void Start ()
    {
		
    }
	
    // Update is called once per frame
    void Update ()
    {

    }
    public override void SetTarget(long handle, OnBuffClick click)
    {
        // When the handle equals m_handle, it returns before anything is cleared or rebuilt, so
        // the current icons stay.
        if (m_handle == handle)
        {
            return;
        }
        base.SetTarget(handle,click);
        
        Creature entity = null;
        // Old icons are cleared in both branches, so an unknown handle leaves the grid empty.
        if (EntityManager.Instance.FindEntity(handle, out entity))
        {
            OnClearBuff(false);
            OnInitBuffEx(entity.NetBufferInfo);
        }
        else
        {
            OnClearBuff(false);
        }
    }
    
    /// <summary>
    /// Left empty; the icon list is built by OnInitBuffEx, called from SetTarget.
    /// </summary>
    public override void OnInitBuff(List<otherPlayerbufferStruct> input)
    {
        
    }

    private void OnInitBuffEx(List<otherPlayerbufferStruct> input)
    {
        int len = input.Count;
        for (int i = 0; i < len; i++)
        {
            // Skips buffs with no config or icon 0. Otherwise the sprite name is Buff_IconPath
            // plus the number, e.g. icon 12 gives "icon_buff_12".
            ConfigData.buffconfig buffconfig = Singleton<BufferModel>.Instance().GetBuffer(input[i].id);
            if (null == buffconfig) continue;
            if (buffconfig.icon == 0) continue;
            
            GameObject iteam = GameObject.Instantiate<GameObject>(m_IteamPrefab); 
            // Passing false to SetParent keeps the prefab's local values, and then scale and
            // position are reset explicitly.
            iteam.transform.SetParent(m_GridRoot,false);  
            iteam.SetActive(true); 
            iteam.transform.localScale = Vector3.one;
            iteam.transform.localPosition = Vector3.zero;
            VELNOZOImage icon = iteam.GetComponent<VELNOZOImage>();
            icon.SetIcon( Buff_IconPath + buffconfig.icon);
	        
            m_BuffIteamDic.Add(input[i].buff_handle, iteam);
            // Every icon raises the same click with arguments 0, 0, 0, and only when a click
            // callback is set.
            iteam.GetComponent<Button>().onClick.AddListener(() =>
            {
                if (m_buffClick != null)
                {
                    m_buffClick(0, 0, 0);
                }
            });
        }
    }
    [NoToLua]
    public override void OnAddBuff(otherPlayerbufferStruct buf)
    {
        // Uses the same filtering and icon building as OnInitBuffEx, but for a single buff.
        ConfigData.buffconfig buffconfig = Singleton<BufferModel>.Instance().GetBuffer(buf.id);
        if (null == buffconfig) return;
        if (buffconfig.icon == 0) return;
            
        GameObject iteam = GameObject.Instantiate<GameObject>(m_IteamPrefab); 
        iteam.transform.SetParent(m_GridRoot,false);  
        iteam.SetActive(true); 
        iteam.transform.localScale = Vector3.one;
        iteam.transform.localPosition = Vector3.zero;
        VELNOZOImage icon = iteam.GetComponent<VELNOZOImage>();
        icon.SetIcon( Buff_IconPath + buffconfig.icon);
	        
        m_BuffIteamDic.Add(buf.buff_handle, iteam);
        iteam.GetComponent<Button>().onClick.AddListener(() =>
        {
            if (m_buffClick != null)
            {
                m_buffClick(0, 0, 0);
            }
        });
    }

    [NoToLua]
    public override void OnUpdateBuff(otherPlayerbufferStruct buf)
    {
        
    }

    [NoToLua]
    public override void OnRemoveBuff( otherPlayerbufferStruct buf)
    {
        // Handles that have no icon, such as filtered buffs, are ignored.
        if (m_BuffIteamDic.ContainsKey(buf.buff_handle))
        {
            GameObject.Destroy(m_BuffIteamDic[buf.buff_handle]);
            m_BuffIteamDic.Remove(buf.buff_handle);
        }
    }

    [NoToLua]
    public override void OnClearBuff(bool isEntityRemoved)
    {
        // Destroy removes objects at the end of the frame, but the map is cleared at once so later
        // adds start fresh.
        foreach (KeyValuePair<long, GameObject> buff in m_BuffIteamDic)
        {
            GameObject.Destroy(buff.Value);
        }
        m_BuffIteamDic.Clear();
    }
}
