using UnityEngine;
using UnityEngine.UI;
using TriggerSystem;
using DG.Tweening;

public class GridEventInfo :MonoBehaviour 
{
    public Text mText;

	// Use this for initialization
	void Start () 
    {
        DOTween.Init(true, false, LogBehaviour.ErrorsOnly);
	}
	
	// Update is called once per frame
	void Update () 
    {
        mText.text = GridEventSystem.ActiveEvents.ToString();
	}
}
