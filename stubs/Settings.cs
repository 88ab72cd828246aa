// Stand-in for Unity's project settings (tags, layers, sorting layers read from
// ProjectSettings/TagManager.asset), LayerMask, SortingLayer, SceneManagement and SceneUtility.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    internal static class Settings
    {
        /// <summary>
        /// Only three built-in tags come before those read from the file; Unity also has Respawn,
        /// Finish, EditorOnly and GameController built in.
        /// </summary>
        public static readonly List<string> Tags = new List<string> { "Untagged", "MainCamera", "Player" };
        public static readonly List<string> Layers = new List<string>();
        public static readonly Dictionary<string, int> SortingLayers = new Dictionary<string, int>();

        static Settings()
        {
            var file = new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() }
                .SelectMany(d => { var l = new List<string>(); for (var i = new DirectoryInfo(d); i != null; i = i.Parent) l.Add(Path.Combine(i.FullName, "ProjectSettings", "TagManager.asset")); return l; })
                .FirstOrDefault(File.Exists) ?? throw new FileNotFoundException("ProjectSettings/TagManager.asset");
            string section = null, sortingName = null;
            foreach (var raw in File.ReadAllLines(file))
            {
                var line = raw.Trim();
                if (!raw.StartsWith("  -") && !raw.StartsWith("    ") && line.EndsWith(":")) { section = line.TrimEnd(':'); continue; }
                if (section == "tags" && line.StartsWith("-")) Tags.Add(line.Substring(1).Trim());
                else if (section == "layers" && line.StartsWith("-")) Layers.Add(line.Substring(1).Trim());
                else if (section == "m_SortingLayers" && line.StartsWith("- name:")) sortingName = line.Substring(7).Trim();
                else if (section == "m_SortingLayers" && line.StartsWith("uniqueID:")) SortingLayers[sortingName] = int.Parse(line.Substring(9));
            }
        }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int intVal) => new LayerMask { value = intVal };

        /// <summary>-1 for a layer that is not in the settings, as in Unity.</summary>
        public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : Settings.Layers.IndexOf(layerName);

        public static int GetMask(params string[] layerNames) =>
            layerNames.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (m, l) => m | (1 << l));
    }

    public static class SortingLayer
    {
        public static int NameToID(string name) => Settings.SortingLayers.TryGetValue(name, out var id) ? id : 0;
    }

    public static class SceneUtility
    {
        /// <summary>
        /// The path is built from the scene's name under Assets/Scenes, whereas Unity returns the
        /// path actually listed in the build settings.
        /// </summary>
        public static string GetScenePathByBuildIndex(int buildIndex) =>
            buildIndex >= 0 && buildIndex < Engine.Scenes.Count ? $"Assets/Scenes/{Engine.Scenes[buildIndex].name}.unity" : "";
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static int sceneCountInBuildSettings => Engine.Scenes.Count;

        public static Scene GetActiveScene() => new Scene { name = Engine.Scenes[Engine.ActiveScene].name, buildIndex = Engine.ActiveScene };

        /// <summary>Loads by name or by build path at the end of this frame.</summary>
        public static void LoadScene(string sceneName)
        {
            int index = Engine.Scenes.FindIndex(s => s.name == sceneName || SceneUtility.GetScenePathByBuildIndex(Engine.Scenes.IndexOf(s)) == sceneName);
            if (index < 0)
            {
                Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            Engine.PendingScene = index;
        }
    }
}
