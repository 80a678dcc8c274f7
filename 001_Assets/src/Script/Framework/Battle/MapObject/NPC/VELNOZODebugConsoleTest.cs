/*
 * Mirrors Unity log messages into a pool of on-screen text lines, and only when the app config
 * turns on show_gui_log. Init has to run first, because it builds the lines and subscribes
 * ShowErrorBox to Application.logMessageReceived. Each message moves a free line from InPoolStack
 * to list. When no line is free, that message is dropped and every used line is blanked and
 * returned to the pool.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using AdvancedInspector;
using Priveza;

namespace VELNOZO
{

	public class VELNOZODebugConsoleTest : MonoBehaviour
	{
		[SerializeField]
		public Transform logPrefab;
		private bool isDebugLog = false;
		private Stack<GameObject> list = new Stack<GameObject> ();
		private Stack<GameObject> InPoolStack = new Stack<GameObject> ();
		private int maxCount = 30;
		public   void Init()
		{
			PropertiesReader prop = AppDataModel.GetAppConfig();
			isDebugLog = prop.GetBool("show_gui_log",false);
			if(!isDebugLog)
				return;
			GameObject tipG = GameObject.Find("GUI_ROOT/SystemTipContain");
			GameObject go= GameObject.Instantiate(logPrefab.gameObject);
			go.transform.SetParent(tipG.transform,false);
			go.transform.localScale = Vector3.one;
			Transform Panel = go.transform.Find("debugLog");
			// With maxCount 30 and a 20-unit step per line, the lines run from y=380 down to
			// y=-200.
			Vector3 pos = new Vector3(0f,380,0f);
			for(int i = 0;i<maxCount;i++)
			{
				GameObject g= GameObject.Instantiate(Panel.gameObject);
				Text t  = g.GetComponent<Text>();
				t.text = string.Empty;
				g.transform.SetParent(go.transform,false);
				g.SetActive(true);
				g.transform.localPosition = pos;
				g.transform.localScale = Vector3.one;
				pos.y -= 20;
				InPoolStack.Push(g);
			}
			Application.logMessageReceived += ShowErrorBox;
		}
		
		public void ShowErrorBox(string condition, string stackTrace, LogType type)
		{
			if(InPoolStack.Count >0)
			{
				GameObject g = InPoolStack.Pop();
				Text t = g.GetComponent<Text>();
				t.text = condition;
				// Only LogType.Error shows red; exceptions, asserts, warnings and plain logs all
				// show yellow.
				t.color = type == LogType.Error? Color.red : Color.yellow;
				list.Push(g);
			}else
			{
				for(int i = 0;i<maxCount;i++)
				{
					GameObject g = list.Pop();
					Text t = g.GetComponent<Text>();
					t.text = string.Empty;
					InPoolStack.Push(g);
				}
			}
		}
	}

}
