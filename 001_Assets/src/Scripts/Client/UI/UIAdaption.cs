/*
 * Scales this object uniformly from its starting scale so a layout built for orgSize fits the
 * current screen, computed once in Start from the width and height ratios.
 */
using UnityEngine;

public class UIAdaption : MonoBehaviour {

	//适配前的分辨率  
	public  Vector2 orgSize = new Vector2(1280, 720);
	public  bool isCaculateMin = false;
	public  bool isCaculaterUpdate = false;
	public  float minValue = 0.4f;
	
	private RectTransform mRectTransform;
	private Vector2 mPixel;
	private Vector2 mSize;
	// Use this for initialization  
	void Awake(){
		mRectTransform = this.gameObject.GetComponent<RectTransform>();
		// Size and scale are captured in Awake, so the scaling is based on the authored values.
		mPixel = mRectTransform.sizeDelta;
		mSize = new Vector2(this.transform.localScale.x,this.transform.localScale.y);
	}

	void Start () {
		Adaption();

	}
	//静态计算  
	private void Adaption(){  
		float tmpNumber = 1f;
		
		//得到宽和高的适配情况  
		float tmpW = (mPixel.x/orgSize.x)*Screen.width/mPixel.x;
		// The size cancels out, leaving Screen.width/orgSize.x and Screen.height/orgSize.y; for
		// example, 1920x1080 against 1280x720 gives 1.5 for both.
		float tmpH = (mPixel.y/orgSize.y)*Screen.height/mPixel.y;
		
		//计算最大或者最小化  
		if(isCaculateMin){
			// Min fits within both axes, Max fills both. For example, 2560x1080 gives W 2.0 and H
			// 1.5, so Min picks 1.5 and Max picks 2.0.
			tmpNumber = Mathf.Min(tmpW,tmpH); 
		}else{
			tmpNumber = Mathf.Max(tmpW,tmpH); 
		}
	
		// The factor never drops below minValue, so with the default a 512x288 screen (0.4) is the
		// smallest step.
		tmpNumber = Mathf.Max(minValue,tmpNumber);
		//设置比例  
		this.transform.localScale = (mSize * tmpNumber);
		
	}
}
