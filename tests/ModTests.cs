using System.Reflection;
using BepInEx.Bootstrap;
using UnityEngine;
using Xunit;

namespace CustomSpup.Tests;

// The loader starts the plug-in once; the tests share its static hooks, so this one class runs them one at a time.
public class ModTests
{
    static readonly string shippedMod = Path.Combine(AppContext.BaseDirectory, "mod");

    /// <summary>
    /// Runs once for the whole class. Loading the plug-in and running OnModsInit again in each test
    /// would add its hooks a second time.
    /// </summary>
    static ModTests()
    {
        AssetManager.modFolder = shippedMod;
        Chainloader.LoadPlugins(typeof(JsonData).Assembly);
        new RainWorld().OnModsInit();
    }

    /// <summary>
    /// The action's console output is returned as one string. Tests use it both for the plug-in's
    /// log lines and for exception text it prints.
    /// </summary>
    static string Log(Action action)
    {
        var console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        action();
        Console.SetOut(console);
        return log.ToString();
    }

    static Room LoadRoom(string slugcat = "Saint", string name = "SU_C04", RainWorldGame game = null)
    {
        // This is reset on every load because SpawnsNothingElsewhereOrWhileThePupIsAlive turns it
        // off.
        ModManager.MSC = true;
        // Passing an existing game keeps its session, and with it the pup record saved by an
        // earlier load.
        var world = new World { game = game ?? new RainWorldGame(new()) { StoryCharacter = slugcat } };
        var room = new Room(world.game, world, new AbstractRoom { name = name }) { BeingViewed = true };
        world.activeRooms.Add(room);
        room.Loaded();
        return room;
    }

    static SaveDataInfo PupData(Room room) => room.game.session.saveState.miscWorldSaveData.GetPupSaveData();

    /// <summary>
    /// Single throws if the room holds no entity or more than one, so any extra spawn fails the
    /// calling test.
    /// </summary>
    static Player Pup(Room room) => room.abstractRoom.entities.Single().realizedCreature;

    [Fact]
    public void LoadsTheShippedSpawnFile()
    {
        Assert.Equal(("SU_C04", new Vector2(520, 340), 1f), (JsonData.RoomName, JsonData.SpawnPos, JsonData.SpawnChance));
    }

    [Fact]
    public void SpawnFileErrorsAreLoggedAndChangeNothing()
    {
        // Writing a JSON array into a fresh folder exercises the parse path. dictionaryFromJson
        // returns null for anything that is not an object, and the test expects that to be logged.
        AssetManager.modFolder = Directory.CreateTempSubdirectory().FullName;
        Directory.CreateDirectory(Path.GetDirectoryName(ExtensionMethods.FilePath));
        File.WriteAllText(ExtensionMethods.FilePath, "[1, 2]");
        Assert.Contains("UNABLE TO DESERIALIZE JSON FOR ANOMALY PUP", Log(JsonData.ReadJsonFile));
        // After pointing at a folder that does not exist, a second OnModsInit is expected to print
        // nothing while _initialized is still set. Clearing the flag through reflection forces a
        // real reload, which must report the missing directory.
        AssetManager.modFolder += "/missing";
        Assert.Equal("", Log(new RainWorld().OnModsInit));
        typeof(Extras).GetField("_initialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        Assert.Contains("DirectoryNotFoundException", Log(new RainWorld().OnModsInit));
        // Restoring the shipped folder and re-checking its values proves that the failed loads
        // left the earlier spawn data in place.
        AssetManager.modFolder = shippedMod;
        LoadsTheShippedSpawnFile();
    }

    [Fact]
    public void GameStartReportsTheFileAndThePupsSaveData()
    {
        // SU_A01 is not the file's room, yet starting the game still logs the file's contents and
        // the empty pup record.
        var log = Log(() => LoadRoom(name: "SU_A01"));
        Assert.Contains("RoomName = SU_C04", log);
        Assert.Contains("_WallMyceliaUniquePup_0:0:0:", log);
    }

    [Fact]
    public void SpawnsOnePupInTheFilesRoomAsSaint()
    {
        var room = LoadRoom();
        Assert.Single(room.updateList.OfType<RoomScriptHooks.PupSpawnScript>());
        // The record is filled in as soon as the room loads, before any Update, with the pup's ID
        // altSeed expected to be 7.
        Assert.Equal((true, 7), (PupData(room).foundPup, PupData(room).pupID.altSeed));
        // The pup is expected in the room only after two updates, so both calls are needed before
        // reading its ID and position.
        room.Update();
        room.Update();
        Assert.Equal((PupData(room).pupID, JsonData.SpawnPos), (Pup(room).abstractCreature.ID, Pup(room).firstChunk.pos));
    }

    [Fact]
    public void SpawnsNothingElsewhereOrWhileThePupIsAlive()
    {
        Assert.Empty(LoadRoom(name: "SU_A01").updateList);
        // Loading as White instead of Saint is expected to add no spawn script.
        Assert.Empty(LoadRoom("White").updateList);
        var room = LoadRoom();
        // With MSC off before the first update, the script must not realize a pup.
        ModManager.MSC = false;
        room.Update();
        Assert.Empty(room.abstractRoom.entities);
        // Reusing the same game means its record already holds a pup that is not marked dead, so a
        // second load must add no script.
        Assert.Empty(LoadRoom(game: room.game).updateList);
    }

    [Fact]
    public void ADeadPupSpawnsAgainAndABuiltPupIsAlive()
    {
        var room = LoadRoom();
        room.Update();
        // A non-pup slugcat dying must leave the pup's dead flag unset, which shows that the Die
        // hook tells the two apart.
        Slugcat(room).Die();
        Assert.False(PupData(room).pupIsDead);
        Pup(room).Die();
        Assert.True(PupData(room).pupIsDead);
        var again = LoadRoom(game: room.game);
        // Setting the flag by hand on a reload of the same game stands for a death in an earlier
        // cycle. The next update must spawn a pup with a new ID and clear the flag.
        PupData(again).pupIsDead = true;
        again.Update();
        Assert.NotEqual(Pup(room).abstractCreature.ID, Pup(again).abstractCreature.ID);
        Assert.False(PupData(again).pupIsDead);
    }

    [Fact]
    public void ThePupIsBlackWithBlueEyesAndOthersKeepTheirColours()
    {
        var room = LoadRoom();
        room.Update();
        var pup = Pup(room);
        // Lightness is rounded to 4 places and expected to be 0.0039, which is about 1/255.
        Assert.Equal((0f, 0f, 0.0039f), (pup.npcStats.H, pup.npcStats.S, MathF.Round(pup.npcStats.L, 4)));
        // The pup's sympathy must exceed what a creature with the same ID gets from its seed
        // alone.
        Assert.True(pup.abstractCreature.personality.sympathy > new AbstractCreature(null, null, null, default, pup.abstractCreature.ID).personality.sympathy);
        var sprites = Draw(pup);
        for (int i = 0; i < sprites.Length; i++)
            Assert.Equal(i == 9 ? new Color(0, 0, 1) : i is > 9 and <= 12 ? Color.white : ExtensionMethods.bodyCol, sprites[i].color);
        pup.Malnourished = true;
        // At full malnourishment the eye colour is expected to move away from pure blue, so its
        // red part rises above 0.
        Assert.True(Draw(pup, 1f)[9].color.r > 0f);
        Assert.All(Draw(Slugcat(room)), s => Assert.Equal(Color.white, s.color));
    }

    static Player Slugcat(Room room)
    {
        // The default position has room index 0, the same index as the room LoadRoom builds, so
        // the realized Player finds that room and is added to its update list.
        var other = new AbstractCreature(room.world, StaticWorld.GetCreatureTemplate("Slugcat"), null, default, room.game.GetNewID());
        other.RealizeInRoom();
        return other.realizedCreature;
    }

    static FSprite[] Draw(Player player, float malnourished = 0f)
    {
        // Fourteen sprites are built here, one more than the host example uses, so index 13 is
        // checked as well.
        var sLeaser = new RoomCamera.SpriteLeaser { sprites = Enumerable.Range(0, 14).Select(_ => new FSprite()).ToArray() };
        new PlayerGraphics(player) { malnourished = malnourished }.DrawSprites(sLeaser, new RoomCamera(), 0f, Vector2.zero);
        return sLeaser.sprites;
    }

    [Fact]
    public void SavesAndLoadsThePupsStateOnce()
    {
        var save = new MiscWorldSaveData { unrecognizedSaveStrings = ["_OtherMod_1"] };
        var pup = save.GetPupSaveData();
        (pup.foundPup, pup.pupIsDead, pup.pupID) = (true, true, new EntityID(5, 7));
        // This extra ToString before the round trip checks that saving twice still leaves exactly
        // one pup entry next to the other mod's string.
        save.ToString();
        var loaded = new MiscWorldSaveData();
        loaded.FromString(save.ToString());
        Assert.Equal(["_OtherMod_1", pup.ToString()], loaded.unrecognizedSaveStrings);
        var back = loaded.GetPupSaveData();
        // After the round trip, the found and dead flags and the ID are expected back, with
        // tookPup false.
        Assert.Equal((true, false, true, new EntityID(5, 7)), (back.foundPup, back.tookPup, back.pupIsDead, back.pupID));
    }
}
