/*
 * Debug panel that takes memory snapshots and shows the latest one beside the previous one. Each
 * click logs object counts per type to the console. While isFirst is false, it then copies every
 * current-column (_2) label into the previous column (_1). After that it refills _2 with profiler
 * memory figures and, for each asset type, a count and total runtime size from GetInfoByType. The
 * copy must come before the refill, or both columns would show the new snapshot.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class ResourceSnapshotCanvas : AbstractActorCanvas
{
    public Text tipText;

    public Button takeSnapshotButton;

    //比較部分
    public bool isFirst = false;

    public Text textureVal_1;
    public Text textureVal_2;

    public Text materialVal_1;
    public Text materialVal_2;

    public Text meshVal_1;
    public Text meshVal_2;

    public Text animationVal_1;
    public Text animationVal_2;

    public Text audioVal_1;
    public Text audioVal_2;

    public Text assetVal_1;
    public Text assetVal_2;

    public Text gameObjectVal_1;
    public Text gameObjectVal_2;

    public Text effectVal_1;
    public Text effectVal_2;

    public Text actorVal_1;
    public Text actorVal_2;

    public Text monoHeapVal_1;
    public Text monoHeapVal_2;

    public Text monoVal_1;
    public Text monoVal_2;

    public Text allocatedHeapVal_1;
    public Text allocatedHeapVal_2;

    public Text allocatedVal_1;
    public Text allocatedVal_2;

    public Text unuseAllocatedVal_1;
    public Text unuseAllocatedVal_2;

    public Text unityHeapVal_1;
    public Text unityHeapVal_2;

    public override void Init(ActorCloneUIManager mgr)
    {
        base.Init(mgr);

        takeSnapshotButton.onClick.AddListener(OnTakeSnapshotButtonClick);
    }

    void OnTakeSnapshotButtonClick() 
    {
        tipText.text = "获取信息中";

        // These counts go only to the console; the labels are filled separately below.
        print("All " + Resources.FindObjectsOfTypeAll<Object>().Length);
        print("Textures " + Resources.FindObjectsOfTypeAll<Texture>().Length);
        print("AudioClips " + Resources.FindObjectsOfTypeAll<AudioClip>().Length);
        print("Meshes " + Resources.FindObjectsOfTypeAll<Mesh>().Length);
        print("Materials " + Resources.FindObjectsOfTypeAll<Material>().Length);
        print("GameObjects " + Resources.FindObjectsOfTypeAll<GameObject>().Length);
        print("Components " + Resources.FindObjectsOfTypeAll<Component>().Length);

        // Unless isFirst is set, the current column shifts into the _1 labels first. On the first
        // click _1 gets whatever text the _2 labels started with, and from the second click on it
        // holds the prior snapshot.
        if (!isFirst)
        {
            //赋值
            textureVal_1.text = textureVal_2.text;
            materialVal_1.text = materialVal_2.text;
            meshVal_1.text = meshVal_2.text;
            animationVal_1.text = animationVal_2.text;
            audioVal_1.text = audioVal_2.text;
            assetVal_1.text = assetVal_2.text;
            gameObjectVal_1.text = gameObjectVal_2.text;
            effectVal_1.text = effectVal_2.text;
            actorVal_1.text = actorVal_2.text;
            monoHeapVal_1.text = monoHeapVal_2.text;
            monoVal_1.text = monoVal_2.text;
            allocatedHeapVal_1.text = allocatedHeapVal_2.text;
            allocatedVal_1.text = allocatedVal_2.text;
            unuseAllocatedVal_1.text = unuseAllocatedVal_2.text;
            unityHeapVal_1.text = unityHeapVal_2.text;

        }
        //当前信息
        monoHeapVal_2.text = ActorCloneManagerTools.FormatBytes(UnityEngine.Profiling.Profiler.GetMonoHeapSize());
		monoVal_2.text = ActorCloneManagerTools.FormatBytes(UnityEngine.Profiling.Profiler.GetMonoUsedSize());
		// Reserved is memory Unity has taken from the system, allocated is the part of it in use,
		// and unused reserved is the remainder.
		allocatedHeapVal_2.text = ActorCloneManagerTools.FormatBytes(UnityEngine.Profiling.Profiler.GetTotalReservedMemory());
		allocatedVal_2.text = ActorCloneManagerTools.FormatBytes(UnityEngine.Profiling.Profiler.GetTotalAllocatedMemory());
		unuseAllocatedVal_2.text = ActorCloneManagerTools.FormatBytes(UnityEngine.Profiling.Profiler.GetTotalUnusedReservedMemory());
		unityHeapVal_2.text = ActorCloneManagerTools.FormatBytes(UnityEngine.Profiling.Profiler.usedHeapSize);
		
		textureVal_2.text = GetInfoByType<Texture>();
		materialVal_2.text = GetInfoByType<Material>();
		meshVal_2.text = GetInfoByType<Mesh>();
		animationVal_2.text = GetInfoByType<AnimationClip>();
		audioVal_2.text = GetInfoByType<AudioClip>();
		// Object matches every loaded Unity object of any type, so this figure also includes the
		// rows above it.
		assetVal_2.text = GetInfoByType<Object>();
		gameObjectVal_2.text = GetInfoByType<GameObject>();
		effectVal_2.text = GetInfoByType<GameEffects.ParticleSystemLifeController>();
		actorVal_2.text = GetInfoByType<GameLogic.Creature>();

        tipText.text = "信息获取完成";
    }

    /// <summary>
    /// 根据类型获取当前内存信息
    /// </summary>
    private string GetInfoByType<T>() where T : Object
    {
		// FindObjectsOfTypeAll also returns assets and inactive objects outside any scene, so
		// these totals cover everything loaded.
		T[] resources = Resources.FindObjectsOfTypeAll<T>() as T[];
        if (resources != null) 
        { 
            long total_memory = 0;
            for (int i = 0; i < resources.Length; ++i)
                total_memory += UnityEngine.Profiling.Profiler.GetRuntimeMemorySize(resources[i]);

            StringBuilder info = new StringBuilder();
            info.Append(resources.Length);
            info.Append(" ");
            info.Append("/");
            info.Append(" ");
            info.Append(ActorCloneManagerTools.FormatBytes(total_memory));
            return info.ToString();
        }

        // Reached only when the lookup returns null; an empty result instead gives a count of 0.
        return "...";
    }
}
