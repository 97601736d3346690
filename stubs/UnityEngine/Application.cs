// Stand-in for the game engine's application services (no engine runs here): the data folder, quitting,
// scene loading through the player, a browser that prints the address, and JSON of public fields.
using System;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>The folder that PERSISTENT_DATA_PATH names, else the working folder.</summary>
        public static string persistentDataPath => Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? Directory.GetCurrentDirectory();

        public static string loadedLevelName { get; internal set; }

        public static void Quit() => Player.quit = true;

        /// <summary>At the end of the frame the scene is replaced by the registered scene of that name.</summary>
        public static void LoadLevel(string name) => Player.LoadAtEndOfFrame(name);

        public static void LoadLevelAsync(string name) => Player.LoadAtEndOfFrame(name);

        public static void OpenURL(string url) => Console.WriteLine("Open URL: " + url);
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);

        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }
}
