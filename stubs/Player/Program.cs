// Stand-in for the Unity player executable (engine not available here): loads the start scene's components and runs frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;

public static class Program
{
    public static int Main(string[] args)
    {
        int input = Array.IndexOf(args, "--input");
        if (input >= 0 && input + 1 < args.Length)
        {
            try
            {
                InputTimeline.Load(args[input + 1]);
            }
            catch (Exception e) when (e is FormatException || e is System.IO.IOException)
            {
                Console.Error.WriteLine("Player: " + e.Message);
                return 1;
            }
            args = args.Where((arg, k) => k != input && k != input + 1).ToArray();
        }
        int screen = Array.IndexOf(args, "--screen");
        if (screen >= 0)
        {
            Engine.Drawn = (shown, on) => Console.WriteLine("Player: " + (on is UnityEngine.UI.Image ? (shown.StartsWith("icon ") ? shown : "bar " + shown) : "text '" + shown + "'")
                + " on " + (on is Component ? PathOf(((Component)on).transform) : "the GUI"));
            Engine.Hidden = (shown, on) => Console.WriteLine("Player: text '" + shown + "' gone from " + PathOf(((Component)on).transform));
            args = args.Where((arg, k) => k != screen).ToArray();
        }
        var components = new List<string>();
        var scenes = new Dictionary<string, List<string>>();
        var objects = new Dictionary<string, List<string>>();
        int frames = -1;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--frames" && i + 1 < args.Length)
            {
                frames = int.Parse(args[++i]);
            }
            else if (args[i] == "--scene" && i + 1 < args.Length)
            {
                string[] pair = args[++i].Split(new[] { '=' }, 2);
                List<string> specs;
                if (!scenes.TryGetValue(pair[0], out specs))
                    scenes[pair[0]] = specs = new List<string>();
                if (pair.Length > 1)
                    specs.Add(pair[1]);
            }
            else if (args[i] == "--object" && i + 1 < args.Length)
            {
                string[] pair = args[++i].Split(new[] { '=' }, 2);
                string scene = pair.Length > 1 ? pair[0] : string.Empty;
                List<string> names;
                if (!objects.TryGetValue(scene, out names))
                    objects[scene] = names = new List<string>();
                names.AddRange(pair[pair.Length - 1].Split(','));
            }
            else
            {
                components.Add(args[i]);
            }
        }
        if (components.Count == 0)
            components.Add("MainEntry");

        Assembly game = Assembly.Load("Assembly-CSharp");
        var missing = components.Where(n => FindType(game, n) == null).Select(n => n + "' is not in the build (Assembly-CSharp)")
            .Concat(scenes.Values.SelectMany(t => t).SelectMany(SceneObjects.TypeNames).Where(n => SceneObjects.FindType(n) == null).Select(n => n + "' is not a component type")).ToList();
        if (missing.Count > 0)
        {
            foreach (string name in missing)
                Console.Error.WriteLine("Player: component '" + name);
            return 1;
        }

        Action<string> buildScene = sceneName =>
        {
            List<string> specs;
            if (scenes.TryGetValue(sceneName, out specs))
            {
                foreach (string spec in specs)
                    SceneObjects.Build(SceneObjects.TypeNames(spec)[0], spec, Application.dataPath);
            }
        };
        Engine.SceneLoading = sceneName =>
        {
            Console.WriteLine("Player: scene '" + sceneName + "' loaded");
            CreateObjects(objects, sceneName);
            buildScene(sceneName);
        };
        CreateObjects(objects, string.Empty);
        buildScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        SceneObjects.Build(components[0], string.Join(",", components), Application.dataPath);
        int ran = Engine.Run(frames < 0 ? int.MaxValue : frames);
        Console.WriteLine("Player: stopped after " + ran + " frames" + (Application.isPlaying ? "" : " (Application.Quit)"));
        Engine.Hidden = null;
        Engine.Quit();
        return 0;
    }

    static void CreateObjects(Dictionary<string, List<string>> objects, string sceneName)
    {
        List<string> names;
        if (objects.TryGetValue(sceneName, out names))
        {
            foreach (string name in names)
                new GameObject(name);
        }
    }

    static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    static Type FindType(Assembly game, string name)
    {
        Type type = game.GetType(name);
        if (type == null)
            type = game.GetTypes().FirstOrDefault(t => t.Name == name || t.FullName == name);
        return type != null && typeof(Component).IsAssignableFrom(type) ? type : null;
    }
}
