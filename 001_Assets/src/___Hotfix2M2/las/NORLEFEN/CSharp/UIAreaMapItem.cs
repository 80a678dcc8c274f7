/*
 * Holds the data for one area-map marker, filled from a Lua table, and drives its label, icon and
 * fly-button callback. SetItemData copies recognised keys into private fields, which the
 * properties expose to C# only. InitView then writes the name and level to the label, and
 * UpdateIcon applies one sprite to both the item icon and the separate sign transform. SetItemData
 * must run before InitView, or the label receives null text.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using Debugger;
using GameCore;
using LuaInterface;
using MuGame;
using _UI;

using VELNOZO.UIMapSystem;
using Common;




namespace VELNOZO.UIMapSystem{
public class UIAreaMapItem : SingleItem {
		
		
		private int mapId;
		private int _item_type;		//类型
		private int _icon_type;		//NPC图标类型
		private int _task_type;		//任务类型
		private string _name;
		private string _lv;
		private int _transfer_type;//传送门类型
		private int _transfer_id;
		private Vector2 pos;
		private Transform signTrans;
		private RectTransform signRectTrans;
		private int _area_id;
		private string name_color;
		private bool name_show; 
		public Button flyKicks;//点击按钮
		public  OnFlyBtnClickDelegate _OnFlyBtnClickDelegate;
		
		
		
		/// <summary>
		/// Receives the x and y map position when the fly button is clicked.
		/// </summary>
		public delegate void OnFlyBtnClickDelegate(int posX, int posY) ;
 
		
		[NoToLuaAttribute]
		public int MapId {
			get { return this.mapId; }
		}
		

		

		
		[NoToLuaAttribute]
		public int ItemType {
			get { return this._item_type; }
		}
		
		[NoToLuaAttribute]
		public int IconType {
			get { return this._icon_type; }
		}
		
		[NoToLuaAttribute]
		public int TaskType {
			get { return this._task_type; }
		}
		
		[NoToLuaAttribute]
		public string ItemName {
			get { return this._name; }
		}
		
		[NoToLuaAttribute]
		public string ItemLv {
			get { return this._lv; }
		}
		
		[NoToLuaAttribute]
		public int TransferType {
			get { return this._transfer_type; }
		}
		
		[NoToLuaAttribute]
		public int TransferId {
			get { return this._transfer_id; }
		}
		
		public Vector2 MapPos {
			get { return this.pos; }
		}
		
		[NoToLuaAttribute]
		public Transform SignTrans {
			get { return this.signTrans; }
			set { this.signTrans = value; }
		}
		
		[NoToLuaAttribute]
		public RectTransform SignRectTrans {
			get { 
				// The cast is cached on first read and assumes the sign is a RectTransform; while
				// the sign is null the cache stays empty and the cast is retried on each read.
				if (this.signRectTrans == null) {
					this.signRectTrans = (RectTransform)this.signTrans;
				}
				return this.signRectTrans;
			}
		}
		
		[NoToLuaAttribute]
		public int AreaId {
			get { return this._area_id; }
		}
		
		[NoToLuaAttribute]
		public string NameColor {
			get { return this.name_color; }
		}

		[NoToLuaAttribute]
		public bool NameShow {
			get { return this.name_show; }
		}
		
		/// <summary>
		/// 为了减少操作，所以使用该公开方式进行赋值初始化
		/// </summary>
		/// <param name="t"></param>
		public void SetItemData(LuaTable t){
			// Keys not listed below are ignored, and keys absent from the table leave their
			// field's earlier value in place.
			LuaDictTable td = t.ToDictTable();
			Hashtable hs = td.ToHashtable();
	
			IDictionaryEnumerator etr = hs.GetEnumerator();
			while (etr.MoveNext()){
				switch (etr.Key.ToString()){
					case "mapId":
					
						// int.Parse throws FormatException when the value's text is not an
						// integer, e.g. "3.5".
						this.mapId =int.Parse( etr.Value.ToString());
						break;
	
					case "_item_type":
						this._item_type =int.Parse( etr.Value.ToString());
						break;
	
					case "_icon_type":
						this._icon_type =int.Parse( etr.Value.ToString());
						break;
	
					case "_task_type":
						this._task_type =int.Parse( etr.Value.ToString());
						break;
	
					case "_transfer_type":
						this._transfer_type =int.Parse( etr.Value.ToString());
						break;
	
					case "_transfer_id":
						this._transfer_id =int.Parse( etr.Value.ToString());
						break;
	
					case "_name":
						this._name =etr.Value.ToString();
						break;
	
					case "_lv":
						this._lv =etr.Value.ToString();
						break;
	
					case "pos":
						
						// Unboxed directly, so the Lua value must already be a Vector2; any other
						// type throws InvalidCastException.
						this.pos =(Vector2) etr.Value;
						break;
	
					case "_area_id":
						
						this._area_id =int.Parse( etr.Value.ToString());
						break;
	
					case "name_color":
						
						this.name_color =etr.Value.ToString();
						break;
	
					case "name_show":
						
						// Same direct unbox: the value must already be a bool.
						this.name_show =(bool) etr.Value;
						break;
	
					default: break;
				}
			}  
		}
		
		[NoToLuaAttribute]
		public void InitView(){
			SetName(this._name);
			SetLv(this._lv);
		}
		
		[NoToLuaAttribute]
		public void UpdateIcon(Sprite sp) {
			// A null sprite leaves both the icon and the sign unchanged.
			if (sp != null) {
				Color setColor = Color.white;
				// Only item type 1 with icon type 1 is tinted gray; every other pair stays white.
				if (this._item_type == 1 && this._icon_type == 1) {
					setColor = Color.gray;
				}
				if (this.icon) {
					this.icon.overrideSprite = sp;
					this.icon.SetNativeSize();
					this.icon.color = setColor;
				}
				if (this.signTrans) {
					Image signImg = this.signTrans.GetComponent<Image>();
					signImg.sprite = sp;
					signImg.SetNativeSize();
					// Scale is reset after SetNativeSize so the sign shows the sprite at its
					// native size.
					signImg.transform.localScale = Vector3.one;
					signImg.color = setColor;
				}
			}
		}

		public void SetFlyBtnClickEvent (OnFlyBtnClickDelegate e) 
		{
			_OnFlyBtnClickDelegate = e;
		}

		public virtual void OnFlyBtnClick () 
		{
			if (_OnFlyBtnClickDelegate != null) {
				// Passes mapPosX and mapPosY, not the pos field set by SetItemData; the click does
				// nothing if no delegate was set.
				_OnFlyBtnClickDelegate (mapPosX, mapPosY);
			}

		}
		
	}
}
