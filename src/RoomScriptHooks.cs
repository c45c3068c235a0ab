/*
 * Decides when a Saint story room should get the pup and spawns it there: the room must match the
 * configured name, the pup must be unfound or dead, and a random roll must pass the configured
 * chance. A room object then creates the pup once the room is loaded and on screen.
 */
using MoreSlugcats;
using System;
using UnityEngine;

namespace CustomSpup;

internal class RoomScriptHooks
{
    public static void Hook()
    {
        On.RoomSpecificScript.AddRoomSpecificScript += RoomSpecificScript_AddRoomSpecificScript;
    }

    private static void RoomSpecificScript_AddRoomSpecificScript(On.RoomSpecificScript.orig_AddRoomSpecificScript orig, Room room)
    {
        orig.Invoke(room);
        if (room.game.session is StoryGameSession story &&
            room.abstractRoom.name != null &&
            room.abstractRoom.name == JsonData.RoomName &&
            room.game.StoryCharacter == MoreSlugcatsEnums.SlugcatStatsName.Saint &&
            (!story.saveState.miscWorldSaveData.GetPupSaveData().foundPup ||
            story.saveState.miscWorldSaveData.GetPupSaveData().pupIsDead) &&
            UnityEngine.Random.value <= JsonData.SpawnChance)
        {
            // The new ID is written to the save before the creature exists, so IsCustomSpup
            // already matches when its Player is constructed.
            EntityID newSlugpupID = room.game.GetNewID();
            newSlugpupID.altSeed = 7;
            story.saveState.miscWorldSaveData.GetPupSaveData().foundPup = true;
            story.saveState.miscWorldSaveData.GetPupSaveData().pupIsDead = false;
            story.saveState.miscWorldSaveData.GetPupSaveData().pupID = newSlugpupID;
            room.AddObject(new PupSpawnScript(room, newSlugpupID));
        }
    }

    public class PupSpawnScript : UpdatableAndDeletable
    {
        private EntityID id;
        private bool pupHasSpawned;

        public PupSpawnScript(Room room, EntityID id)
        {
            Debug.Log($"Created new room script {nameof(PupSpawnScript)} in room {room} with slugpup ID of {id.number}");
            this.room = room;
            this.id = id;
        }

        public override void Update(bool eu)
        {
            base.Update(eu);
            // Waits, checking on each update, until More Slugcats is active and the room is fully
            // loaded and being viewed.
            if (!ModManager.MSC || !room.fullyLoaded || !room.BeingViewed)
                return;

            if (pupHasSpawned)
                return;
            // Builds a slug NPC in this room with the saved ID, realizes it, then places it at the
            // JSON position; the flag limits this to a single spawn.
            AbstractCreature newCrit = new AbstractCreature(room.world,
                StaticWorld.GetCreatureTemplate(MoreSlugcats.MoreSlugcatsEnums.CreatureTemplateType.SlugNPC), null,
                new WorldCoordinate(room.abstractRoom.index, -1, -1, 0),
                id);
            room.abstractRoom.entities.Add(newCrit);
            newCrit.RealizeInRoom();
            (newCrit.realizedCreature as Player).SuperHardSetPosition(JsonData.SpawnPos);
            pupHasSpawned = true;
        }
    }
}
