/*
 * Assigns each shader from a supplied dictionary to one renderer's shared material, countForFrame
 * shaders per frame. When the list is used up, it runs the finish callback and destroys its own
 * game object. Preload must be called first, because it builds the list that the other methods
 * read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using CustomShaders;

//它就是preload个material，然后在一帧里跑完，preload完这些shader就移除

public class ShaderPreloadManager : MonoBehaviour
{

    public static ShaderPreloadManager Instance;


    public Renderer mRenderer;
    List<Shader> shaders = null;

    System.Action finishAction = null;


    WaitForEndOfFrame waitForEndOfFrame;

    int currentCount = 0;
    public int countForFrame = 1;



 
    void Awake()
    {
        Instance = this;
        waitForEndOfFrame = new WaitForEndOfFrame();

        DontDestroyOnLoad(this.gameObject);
    }

    //shader的来源
    public void Preload(Dictionary<string, Shader> shaderDic, System.Action finishCallBack)
    {
        shaders = new List<Shader>();
        foreach (var shader in shaderDic.Values)
        {
            shaders.Add(shader);

        }
        currentCount = 0;
        finishAction = finishCallBack;
        StartCoroutine(DoPreload());
    }


    //强制完成加载行为
    public void FroceToLoadFinish()
    {
        StopCoroutine(DoPreload());
        for (int i = 0; i < shaders.Count; i++)
        {
            mRenderer.sharedMaterial.shader = shaders[i];
        }
		DoFinishAction();
    }
    IEnumerator DoPreload()
    {

        // Sets the end of this frame's batch, capped at the list size. For example, with 7 shaders
        // and countForFrame 3, the passes cover indices 0-2, then 3-5, then 6.
        int loadCount = currentCount + countForFrame;
        if (shaders.Count < loadCount)
        {
            loadCount = shaders.Count;
        }
        while (currentCount < loadCount)
        {
            mRenderer.sharedMaterial.shader = shaders[currentCount];
            currentCount++;
        }

        if (currentCount >= shaders.Count)
        {
            DoFinishAction();
        }
        yield return waitForEndOfFrame;
        // Each pass schedules a fresh coroutine for the next batch once the frame ends, instead of
        // looping inside this one.
        StartCoroutine(DoPreload());

    }

    void DoFinishAction()
    {

        StopCoroutine(DoPreload());
        shaders.Clear();
        if (finishAction != null)
        {
            finishAction();
			// Clearing the field after the call means the callback runs at most once.
			finishAction=null;
        }
		
        Destroy(gameObject);
    }

}
