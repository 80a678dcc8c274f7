/*
 * Loads the ExternalBehaviorTree assets in the behavior.ab bundle and caches them by name, with a
 * finished flag that ExternalBehaviorTreeManagerRequest polls. Init only starts the load, and the
 * cache dictionary stays null until OnLoadFinish runs, so lookups must wait for IsLoadedFinish.
 * Read and Write handle a small binary file of names: an Int32 count followed by that many
 * length-prefixed strings.
 */
using BehaviorDesigner.Runtime;
using System;
using System.Collections.Generic;
using System.IO;
using PoolSystem;
using UnityEngine;

namespace Loaders
{
    public static class ExternalBehaviorTreeManager
    {
        public const string s_DataPath = "behavior/{0}.ab";
        public static Dictionary<string,ExternalBehaviorTreeInfo> behaviorTreeCaches;
        private static bool s_isLoadFinish = false;
        public static bool Init()
        {
            AssetLoader.LoadAssetList<ExternalBehaviorTree>(null, "behavior.ab", true, OnLoadFinish);
            return true;
        }

        public static void OnLoadFinish(object[] args, ExternalBehaviorTree[] allshaders, IAssetRef assetRef)
        {
             assetRef.unloadFlag = false;
             behaviorTreeCaches = new Dictionary<string, ExternalBehaviorTreeInfo>();
             for (int i = 0; i < allshaders.Length; i++)
             {
                 ExternalBehaviorTreeInfo o = new ExternalBehaviorTreeInfo();
                 o.ebt = allshaders[i];
                 // Add throws on a duplicate tree name, which would stop the loop before
                 // s_isLoadFinish is set.
                 behaviorTreeCaches.Add(allshaders[i].name, o);
             }
             s_isLoadFinish = true;
        }

        public static bool IsLoadedFinish()
        {
            return s_isLoadFinish;
        }

        public static ExternalBehaviorTreeInfo GetExternalBehaviorTree(string name)
        {
            ExternalBehaviorTreeInfo o = null;
            // A missing name returns null. Calling this before OnLoadFinish throws, because the
            // dictionary is still null.
            behaviorTreeCaches.TryGetValue(name,out o);
            return o; 
        }

        public static Dictionary<string, ExternalBehaviorTreeInfo> Read(string url)
        {
            Dictionary<string,ExternalBehaviorTreeInfo> dictionary = new Dictionary<string, ExternalBehaviorTreeInfo>();
            Dictionary<string, AssetBundleBuilder.AssetbundleProp> prop = new Dictionary<string, AssetBundleBuilder.AssetbundleProp>();
            byte[] bytes_data = System.IO.File.ReadAllBytes(url);
            if (bytes_data == null)
            {
                return null;
            }

            MemoryStream stream = new MemoryStream(bytes_data);
            BinaryReader br = new BinaryReader(stream);
            int count = br.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                ExternalBehaviorTreeInfo entry = new ExternalBehaviorTreeInfo();
                // ReadString reads the length-prefixed string that BinaryWriter.Write(string)
                // produces in Write. Each name becomes a key with an empty info, and a repeated
                // name throws.
                string bytes_len = br.ReadString();
                dictionary.Add(bytes_len,entry);

            }
            stream.Close();
            return dictionary;
        }

        public static void Write(Dictionary<string, string> data, string url)
        {
            FileStream fs = new FileStream(url, FileMode.Create);
            BinaryWriter bw = new BinaryWriter(fs);
            
            // Only the keys are written, after the Int32 entry count, which matches what Read
            // expects.
            bw.Write(data.Count);
            foreach (var kv in data)
            {
                string value = kv.Value;
                bw.Write(kv.Key);
            }

            bw.Close();
            fs.Close();
        }
    }
}
