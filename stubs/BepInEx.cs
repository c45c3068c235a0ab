// Stand-in for BepInEx, the mod loader: the plug-in attribute, its base class, and the loader's part.
using System;
using System.Reflection;

namespace BepInEx
{
    public class BepInPlugin : Attribute
    {
        public BepInPlugin(string GUID, string Name, string Version) { }
    }

    public abstract class BaseUnityPlugin { }
}

namespace BepInEx.Bootstrap
{
    public static class Chainloader
    {
        // Creates each plug-in of the assembly and calls its OnEnable, as Unity does.
        public static void LoadPlugins(Assembly assembly)
        {
            foreach (var type in assembly.GetTypes())
            {
                if (type.GetCustomAttribute<BepInPlugin>() == null)
                    continue;
                var plugin = Activator.CreateInstance(type, true);
                // Unlike Unity, Awake and Start never run here.
                type.GetMethod("OnEnable", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(plugin, null);
            }
        }
    }
}
