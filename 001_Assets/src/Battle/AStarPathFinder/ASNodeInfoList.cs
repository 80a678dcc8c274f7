/*
 * Holds a grid of pathfinding nodes, with its column and row counts, walkable count and unit
 * length, and moves it to and from a binary raw file. Write and Read must use the same field
 * order: version, unit length, columns, rows, walkable count, node count, then six values per
 * node. WriteToJson dumps the same data as JSON for a test tool.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using ConfigData;
using Newtonsoft.Json;
namespace AStarPathFinder
{
	public class ASNodeInfoList
	{
        /// <summary>
        /// Read rejects any file whose leading version differs from this value, so changing it
        /// makes files written with the old value unreadable.
        /// </summary>
        public static  int FileVersion = 0;
		public int numCol;
		public int numRow;
		public int walkableNum;
        public float unitLength = 1f;
		public List<ASNodeInfo> nodeArray;

		public ASNodeInfoList()
		{
			nodeArray = new List<ASNodeInfo>();
		}
		public void Write(RawFile file)
		{
			RawFileWritter.Write(file, FileVersion);
            RawFileWritter.Write(file, unitLength);
			RawFileWritter.Write(file,numCol);
			RawFileWritter.Write(file,numRow);
			RawFileWritter.Write(file,walkableNum);
			// An empty list writes a count of 0, which Read treats as having no nodes to load.
			if (nodeArray.Count == 0)
			{
				RawFileWritter.Write(file,0);
				return;
			}
			RawFileWritter.Write(file,nodeArray.Count);
			for(int i=0; i<nodeArray.Count;i++  )
			{
				// Each node writes six values. Read takes y back as a float and the rest as ints,
				// so this order and these types must match Read.
				RawFileWritter.Write(file, nodeArray[i].x);
				RawFileWritter.Write(file, nodeArray[i].y);
				RawFileWritter.Write(file, nodeArray[i].z);
				RawFileWritter.Write(file, nodeArray[i].prop);
				RawFileWritter.Write(file, nodeArray[i].areaID);
				RawFileWritter.Write(file, nodeArray[i].eventID);
			}
		}
		// 测试工具导出使用
		public void WriteToJson(string fileName)
		{
			string JsonStr = JsonConvert.SerializeObject(this);
			//保存json到文件
			FileInfo file = new FileInfo(fileName);
			StreamWriter sw = file.CreateText();
			sw.Write(JsonStr);
			sw.Close();
			sw.Dispose();
		}


        public void Read(RawFile file)
        {
            int fileVersion = file.intRead();
	        // On a mismatch nothing more is read and every field keeps its previous value.
	        if (FileVersion != fileVersion )
	        {
                Debug.LogErrorFormat("File version not match {0} {1} {2}", fileVersion, FileVersion, file.FileName);
		        return;
            }
			unitLength = file.floatRead();
            numCol = file.intRead();
            numRow = file.intRead();
            walkableNum = file.intRead();
            int nodeCnt = file.intRead();
            // With a zero or negative count, the existing nodeArray is kept rather than cleared.
            if (nodeCnt <= 0)
            {
                return;
            }
            nodeArray = new List<ASNodeInfo>(nodeCnt);
            for (int i = 0; i < nodeCnt; i++ )
            {
                int x = file.intRead();
                float y = file.floatRead();
                int z = file.intRead();
                int prop = file.intRead();
                int areaID = file.intRead();
                int eventID = file.intRead();
                nodeArray.Add(new ASNodeInfo(x, y, z, prop, areaID, eventID));
            }
            // Leftover data means the layout differs from Write. The nodes already loaded are
            // still kept.
            if (!file.EndOfFile())
		        Debug.LogErrorFormat("RawFile error {0}", file.FileName);
        }
	}
}
