/*
 * Keeps the pup's found, taken and dead flags and its entity ID, and round-trips them through one
 * prefixed line in the game's list of unrecognized save strings.
 */
using System;
using System.Collections.Generic;

namespace CustomSpup;

public class SaveDataInfo
{
    internal bool foundPup;
    internal bool tookPup;
    internal bool pupIsDead;
    internal EntityID pupID;
    public const char textSeparator = ':'; //EntityID.FromString doesn't like using periods

    /// <summary>
    /// Overwrites every existing line that starts with the prefix with the current data, or appends
    /// one if none exists, so the list holds the latest state.
    /// </summary>
    public void ToString(ref List<string> unrecognizedSaveStrings)
    {
        bool foundEntry = false;
        for (int i = 0; i < unrecognizedSaveStrings.Count; i++)
        {
            if (unrecognizedSaveStrings[i].StartsWith(ExtensionMethods.SAVE_DATA_PREFIX))
            {
                foundEntry = true;
                unrecognizedSaveStrings[i] = ToString();
            }
        }
        if (!foundEntry)
            unrecognizedSaveStrings.Add(ToString());
    }
    /// <summary>
    /// Flags are written as 1 or 0 after the prefix: found, not taken and alive gives the prefix,
    /// then 1:0:0:, then the ID.
    /// </summary>
    public override string ToString()
    {
        string stringData = ExtensionMethods.SAVE_DATA_PREFIX;
        stringData += (foundPup) ? "1" : "0";
        stringData += textSeparator;
        stringData += (tookPup) ? "1" : "0";
        stringData += textSeparator;
        stringData += (pupIsDead) ? "1" : "0";
        stringData += textSeparator;
        stringData += pupID.ToString();
        return stringData;
    }

    /// <summary>
    /// Only the first prefixed line is read; any later ones are ignored.
    /// </summary>
    public void FromString(List<string> unrecognizedSaveStrings)
    {
        for (int i = 0; i < unrecognizedSaveStrings.Count; i++)
        {
            if (unrecognizedSaveStrings[i].StartsWith(ExtensionMethods.SAVE_DATA_PREFIX))
            {
                FromString(unrecognizedSaveStrings[i]);
                break;
            }
        }
    }

    public void FromString(string text)
    {
        if (!text.StartsWith(ExtensionMethods.SAVE_DATA_PREFIX))
        {
            return;
        }
        text = text.Substring(ExtensionMethods.SAVE_DATA_PREFIX.Length);
        // Expects at least four fields, in the order ToString writes them.
        var split = text.Split(textSeparator);
        foundPup = split[0] == "1";
        tookPup = split[1] == "1";
        pupIsDead = split[2] == "1";
        pupID = EntityID.FromString(split[3]);
    }
}
