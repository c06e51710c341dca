// The start: does Unity's part for the boot scene ("Loading") on the engine stand-in and no more.
// It sets the device's data paths, runs the [RuntimeInitializeOnLoadMethod] methods, creates the
// scene's LoadingPage with its Text and Image, steps frames until a scene load is asked for, and
// prints what the player sees and where the game goes.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        string data = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "persistent");
        Engine.Boot(data, typeof(LoadingPage).Assembly);
        Engine.SceneHistory.Add("Loading");
        Console.WriteLine("persistentDataPath: " + Application.persistentDataPath);

        LoadingPage page = Engine.CreateSceneObject<LoadingPage>("LoadingPage");
        string shown = null;
        while (Engine.SceneHistory.Count < 2 && Time.time < 10f)
        {
            Engine.Step();
            string bar = page != null ? page.progressText.text + " " + page.dotText.text : shown;
            if (bar != shown) Console.WriteLine("bar: " + bar);
            shown = bar;
        }

        var global = Singleton<GlobaldataManager>.Instance;
        Console.WriteLine("parts owned: " + global.ParsInfos.Count + " lists, " + CountParts(global) + " parts; handbook: " + global.ParsHandBook.Count + " parts");
        foreach (Exception e in Engine.Errors) Console.WriteLine("error: " + e.Message);
        Console.WriteLine("next scene: " + Engine.CurrentScene);
        return Engine.Errors.Count == 0 ? 0 : 1;
    }

    static int CountParts(GlobaldataManager data)
    {
        int n = 0;
        foreach (var list in data.ParsInfos) n += list.Count;
        return n;
    }
}
