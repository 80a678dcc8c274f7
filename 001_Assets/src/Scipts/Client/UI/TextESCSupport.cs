/*
 * Turns literal backslash escapes (\n, \t, \r) typed into the attached Text into real newline, tab
 * and carriage-return characters, once at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextESCSupport : MonoBehaviour {

    Text t;
	void Start () {
        t = transform.GetComponent<Text>();

        t.text = t.text.Replace("\\n", "\n");
        t.text = t.text.Replace("\\t", "\t");
        t.text = t.text.Replace("\\r", "\r");
       
	}
	

	void Update () {
	
	}
}
