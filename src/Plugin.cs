/*
 * Registers every hook when the plugin is enabled, reads the JSON settings once during mod init,
 * and logs the loaded settings and the pup save record each time a game is constructed.
 */
using BepInEx;
using Logger = UnityEngine.Debug;
using UnityEngine;

namespace CustomSpup;

[BepInPlugin(MOD_ID, MOD_NAME, MOD_VERSION)]
internal class Plugin : BaseUnityPlugin
{
    public const string MOD_ID = "neuronforest";
    public const string MOD_NAME = "Neuron Forest";
    public const string MOD_VERSION = "0.0.1";

    public void OnEnable()
    {
        On.RainWorldGame.ctor += RainWorldGame_ctor;
        RoomScriptHooks.Hook();
        MiscWorldSaveDataHooks.Hook();
        PlayerHooks.Hook();
        // The JSON is read from OnModsInit rather than here, through a wrapper that runs it only
        // once.
        On.RainWorld.OnModsInit += Extras.WrapInit(LoadResources);
    }

    private void RainWorldGame_ctor(On.RainWorldGame.orig_ctor orig, RainWorldGame self, ProcessManager manager)
    {
        orig.Invoke(self, manager);
        Debug.Log("DEBUGGING NEURON FOREST ANOMALY PUP IN RainWorldGame_ctor");
        JsonData.DebugLogValues();
        if (self.session is StoryGameSession story)
        {
            Debug.Log($"Neuron Forest Anomaly Pup SaveDataInfo Debug:" +
                    $"\n\t{story.saveState.miscWorldSaveData.GetPupSaveData()}");
        }
    }

    private void LoadResources(RainWorld rainWorld)
    {
        JsonData.ReadJsonFile();
    }
}
