/*
 * Defines a fixed, ordered list of scene-loading stages, each pairing a cumulative percentage with
 * a text label, for reporting load progress.
 */
using System.Collections.Generic;

namespace SceneMap
{
    public class LoadItemInfo
    {
        public int precent;
        public string info;
        public LoadItemInfo(int Precent, string Info)
        {
            precent = Precent;
            info = Info;
        }
    }
    public class LoadProgress
    {
        public List<LoadItemInfo> stateList;
        public LoadProgress()
        {
            // Entries go in load order with percentages rising from 10 to 100, so a stage's list
            // position and its percent both mark progress; the final entry at 100 marks
            // completion.
            stateList = new List<LoadItemInfo>();

            stateList.Add(new LoadItemInfo(10, "解析场景配置"));
            stateList.Add(new LoadItemInfo(40, "读取场景资源"));
            stateList.Add(new LoadItemInfo(50, "实例化场景"));
            stateList.Add(new LoadItemInfo(60, "初始化导航图"));
            stateList.Add(new LoadItemInfo(70, "创建可破坏物件"));
            stateList.Add(new LoadItemInfo(80, "创建特效"));
            stateList.Add(new LoadItemInfo(90, "创建触发器"));
            stateList.Add(new LoadItemInfo(95, "创建场景音源"));
            stateList.Add(new LoadItemInfo(100, "场景加载完成"));
        }
    }
}
