/*
 * Stores named paths as lists of weighted 2D points and moves a whole id-keyed set of them to and
 * from a binary file. SaveToFile writes the shared FileVersion, the entry count, and then for each
 * entry its key followed by the fields PathInfomation.Write emits. CreateFromFile reads the same
 * sequence back through Read, so the field order in Write and Read must stay identical. A load
 * returns null when the stored version differs from FileVersion or when bytes remain after the
 * last entry.
 */
using Common;
using ConfigData;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UtilTools;
using Core;

public class PathPoint
{
    public Vector2 position;
    public float weight;
    public PathPoint() { }
    public PathPoint(Vector3 p, float d) 
    {
        // Only x and z of the 3D point are kept and p.y is dropped, so (3, 5, 7) becomes (3, 7).
        position = new Vector2(p.x, p.z);
        weight = d;
    }
}

public class PathInfomation
{
    public int id;
    public string name = string.Empty;
    public float distance = 0f;
    public List<PathPoint> points = new List<PathPoint>();

    public const string cDataPath = "config/setting/objpath.bytes";

    public void Write(RawFile file)
    {
        ConfigData.RawFileWritter.Write(file, id);
        ConfigData.RawFileWritter.Write(file, name);
        ConfigData.RawFileWritter.Write(file, distance);
        ConfigData.RawFileWritter.Write(file, points.Count);
        for (var i = 0; i < points.Count; ++i) 
        {
            ConfigData.RawFileWritter.Write(file, points[i].position);
            ConfigData.RawFileWritter.Write(file, points[i].weight);
        }
    }

    public void Read(RawFile file)
    {
        id = RawFileReader.intRead(file);
        name = RawFileReader.stringRead(file);
        distance = RawFileReader.floatRead(file);
        // When count is zero or negative the loop is skipped, and points keeps the list it already
        // held.
        var count = RawFileReader.intRead(file);
        if (count > 0)
        {
            points = new List<PathPoint>();
            for (var i = 0; i < count; ++i)
            {
                var p = new PathPoint();
                p.position = RawFileReader.ReadVector2(file);
                p.weight = RawFileReader.floatRead(file);
                points.Add(p);
            }
        }
    }

    /// <summary>
    /// Written as the first int of every file and compared on load, so changing it makes files
    /// saved under the old value load as null.
    /// </summary>
    public static int FileVersion = 0;

    public static Dictionary<int, PathInfomation> CreateFromFile(string path, string filename)
    {
        Dictionary<int, PathInfomation> result = new Dictionary<int, PathInfomation>();
        RawFile file = new RawFile();
        file.ReadData(path, filename);

        int version = RawFileReader.intRead(file);
        if (PathInfomation.FileVersion != version)
        {
            Debug.LogErrorFormat("File version not match {0} {1} {2}", version, PathInfomation.FileVersion, file.FileName);
            return null;
        }
        var size = RawFileReader.intRead(file);
        if (size > 0)
        {
            result = new Dictionary<int,PathInfomation>();
            for (var i = 0; i < size; ++i)
            {
                var id = RawFileReader.intRead(file);
                var info = new PathInfomation();
                info.Read(file);
                // The dictionary key comes from the int read before the entry, not from info.id,
                // and a repeated key makes Add throw.
                result.Add(id, info);
            }
        }
        if (!file.EndOfFile()) 
        {
            Debug.LogErrorFormat("RawFile error {0}", file.FileName);
            return null;
        }
        return result;
    }

    public static void SaveToFile(string filename, Dictionary<int, PathInfomation> input)
    {
        RawFile file = new RawFile();
		file.StartWrite(1024 * 4);
        ConfigData.RawFileWritter.Write(file, PathInfomation.FileVersion);
        ConfigData.RawFileWritter.Write(file, input.Count);
        foreach (var i in input) 
        {
            ConfigData.RawFileWritter.Write(file, i.Key);
            i.Value.Write(file);
        }
        file.EndWrite(filename);
    }
}
