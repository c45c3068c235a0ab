/*
 * Loads the pup spawn settings (room name, spawn position and spawn chance) from the mod's JSON
 * file and exposes them read-only to the spawning and logging code.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace CustomSpup;

public static class JsonData
{
    private static string _roomName;
    private static Vector2 _spawnPos = Vector2.zero;
    private static float _spawnChance = 0f;
    public static string RoomName { get => _roomName; }
    public static Vector2 SpawnPos { get => _spawnPos; }
    public static float SpawnChance { get => _spawnChance; }

    /// <summary>
    /// Keys that are absent, or coordinates that fail to parse, leave the earlier value in place,
    /// so a partial file only overrides what it names.
    /// </summary>
    public static void ReadJsonFile()
    {
        var dataDict = MiniJsonExtensions.dictionaryFromJson(File.ReadAllText(ExtensionMethods.FilePath));
        if (dataDict == null)
        {
            Debug.Log("UNABLE TO DESERIALIZE JSON FOR ANOMALY PUP");
            return;
        }
        if (dataDict.ContainsKey("Room"))
        {
            _roomName = dataDict["Room"].ToString();
        }
        if (dataDict.ContainsKey("SpawnCoordinates"))
        {
            // The coordinate array is read as a list of objects and turned into strings; index 0
            // sets x, index 1 sets y, and any extra entries are ignored.
            var coordinates = ((List<object>)dataDict["SpawnCoordinates"]).ConvertAll(x => x.ToString()).ToArray();
            if (coordinates.Length > 0)
            {
                if (float.TryParse(coordinates[0], out float spawnX))
                {
                    _spawnPos.x = spawnX;
                }
            }
            if (coordinates.Length > 1)
            {
                if (float.TryParse(coordinates[1], out float spawnY))
                {
                    _spawnPos.y = spawnY;
                }
            }
        }
        if (dataDict.ContainsKey("SpawnChance"))
        {
            // The file gives a percentage, which is stored as a fraction: 25 becomes 0.25, later
            // compared against a random value when the room loads.
            _spawnChance = Convert.ToSingle(dataDict["SpawnChance"], CultureInfo.InvariantCulture) / 100.0f;
        }
    }

    public static void DebugLogValues()
    {
        Debug.Log(
            $"Neuron Forest JsonData Debug:\n" +
            $"\tRoomName = {RoomName}\n" +
            $"\tSpawnPos = {SpawnPos}\n" +
            $"\tSpawnChance = {SpawnChance}"
        );
    }
}
