// The host's part: loads the plug-in as BepInEx does and plays one story game through the stand-in game.
// Arguments: the mod folder (default mod), the slugcat (default Saint).
using BepInEx.Bootstrap;
using CustomSpup;
using UnityEngine;

AssetManager.modFolder = args.Length > 0 ? args[0] : "mod";
// Plug-ins must be loaded first, because OnModsInit runs only the hooks already added.
Chainloader.LoadPlugins(typeof(JsonData).Assembly);
new RainWorld().OnModsInit();
// Without MSC the room script adds no pup.
ModManager.MSC = true;

var game = new RainWorldGame(new ProcessManager()) { StoryCharacter = args.Length > 1 ? args[1] : "Saint" };
var world = new World { game = game };
var room = new Room(game, world, new AbstractRoom { name = JsonData.RoomName }) { BeingViewed = true };
world.activeRooms.Add(room);
Console.WriteLine($"Loading and updating room {JsonData.RoomName} as {game.StoryCharacter}");
room.Loaded();
room.Update();

// Only the first entity is checked. Nothing is printed when no pup spawned, as in another room or
// for another slugcat.
if (room.abstractRoom.entities.FirstOrDefault()?.realizedCreature is Player pup)
{
    Console.WriteLine($"Pup {pup.abstractCreature.ID} at {pup.firstChunk.pos}");
    // Thirteen sprites cover indices 0 to 12. Sprite 9 is the one read back as the eyes.
    var sLeaser = new RoomCamera.SpriteLeaser { sprites = Enumerable.Range(0, 13).Select(_ => new FSprite()).ToArray() };
    new PlayerGraphics(pup).DrawSprites(sLeaser, new RoomCamera(), 0f, Vector2.zero);
    Console.WriteLine($"Body {sLeaser.sprites[0].color}, eyes {sLeaser.sprites[9].color}");
    pup.Die();
    Console.WriteLine("Pup killed");
}

// Round trip through the save string, so the read-back pup data comes only from the text.
var saved = game.session.saveState.miscWorldSaveData.ToString();
var loaded = new MiscWorldSaveData();
loaded.FromString(saved);
Console.WriteLine($"Saved {saved}, read back {loaded.GetPupSaveData()}");
