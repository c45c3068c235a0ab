/*
 * Holds the shared constants, the two pup colors and the per-save pup record, and identifies the
 * one slugpup this mod customizes by matching its creature ID against the ID stored in the current
 * story save.
 */
using RWCustom;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace CustomSpup;

public static class ExtensionMethods
{
    internal const string SAVE_DATA_PREFIX = "_WallMyceliaUniquePup_";
    internal const string JSON_FILE_NAME = "WallMyceliaPupSpawnData";
    /// <summary>
    /// Attaches one SaveDataInfo to each MiscWorldSaveData instance without keeping the save object
    /// alive.
    /// </summary>
    public static ConditionalWeakTable<MiscWorldSaveData, SaveDataInfo> SaveData = new();
    public static readonly Color bodyCol = Custom.hexToColor("010101");
    public static readonly Color eyeCol = Custom.hexToColor("0000FF");

    /// <summary>
    /// Creates an empty record on first access, so callers never get null.
    /// </summary>
    public static SaveDataInfo GetPupSaveData(this MiscWorldSaveData save)
        => SaveData.GetValue(save, _ => new SaveDataInfo());

    internal static string FilePath
    {
        get {
            // Resolves a folder and a file that are both named by JSON_FILE_NAME, joined with the
            // platform's directory separator.
            return AssetManager.ResolveFilePath(JSON_FILE_NAME + $"{Path.DirectorySeparatorChar}" + JSON_FILE_NAME + ".json");
        }
    }

    public static bool IsCustomSpup(this Player player)
    {
        return player.room?.world.game.session is StoryGameSession story &&
            player.AI != null &&
            player.npcStats != null &&
            player.SlugCatClass == MoreSlugcats.MoreSlugcatsEnums.SlugcatStatsName.Slugpup &&
            player.abstractCreature.ID == story.saveState.miscWorldSaveData.GetPupSaveData().pupID;
    }
}
