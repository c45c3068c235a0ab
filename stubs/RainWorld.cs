// Stand-in for Rain World (the game): what the mod calls and the host needs to drive it. Hooked methods run their On.* hooks.
using System;
using System.Collections.Generic;
using System.IO;
using MoreSlugcats;
using UnityEngine;

public class RainWorld
{
    public void OnModsInit() => On.Hooks.Wrap<On.RainWorld.orig_OnModsInit>(On.RainWorld.OnModsInit, self => { })(this);
}

public class ProcessManager { }

public class RainWorldGame
{
    public StoryGameSession session;
    public string StoryCharacter;
    private int nextID;

    public RainWorldGame(ProcessManager manager) =>
        On.Hooks.Wrap<On.RainWorldGame.orig_ctor>(On.RainWorldGame.ctor, (self, m) => self.session = new StoryGameSession())(this, manager);

    public EntityID GetNewID() => new(++nextID, -1);
}

public class StoryGameSession
{
    public SaveState saveState = new();
}

public class SaveState
{
    public MiscWorldSaveData miscWorldSaveData = new();
}

public class MiscWorldSaveData
{
    private const string separator = "<mwA>";
    public List<string> unrecognizedSaveStrings = new();

    /// <summary>
    /// The game's own keys are never parsed or written here. ToString only joins
    /// unrecognizedSaveStrings, and FromString puts every piece into that list, whereas in the game
    /// only pieces it does not know end up there.
    /// </summary>
    public override string ToString() => On.Hooks.Wrap<On.MiscWorldSaveData.orig_ToString>(On.MiscWorldSaveData.ToString,
        self => string.Join(separator, self.unrecognizedSaveStrings))(this);

    public void FromString(string s) => On.Hooks.Wrap<On.MiscWorldSaveData.orig_FromString>(On.MiscWorldSaveData.FromString,
        (self, text) => self.unrecognizedSaveStrings = new(text.Split(new[] { separator }, StringSplitOptions.RemoveEmptyEntries)))(this, s);
}

public record struct EntityID(int number, int altSeed)
{
    public int RandomSeed => altSeed > -1 ? altSeed : number;

    public override string ToString() => $"ID.{number}.{altSeed}";

    public static EntityID FromString(string s)
    {
        var split = s.Split('.');
        return new(int.Parse(split[1]), int.Parse(split[2]));
    }
}

public static class AssetManager
{
    public static string modFolder;

    public static string ResolveFilePath(string path) => Path.Combine(modFolder, path);
}

public static class ModManager
{
    public static bool MSC;
}

public class World
{
    public RainWorldGame game;
    public List<Room> activeRooms = new();
}

public class AbstractRoom
{
    public string name;
    public int index;
    public List<AbstractCreature> entities = new();
}

public record struct WorldCoordinate(int room, int x, int y, int abstractNode);

public class UpdatableAndDeletable
{
    public Room room;

    public virtual void Update(bool eu) { }
}

public class Room(RainWorldGame game, World world, AbstractRoom abstractRoom)
{
    public RainWorldGame game = game;
    public World world = world;
    public AbstractRoom abstractRoom = abstractRoom;
    public List<UpdatableAndDeletable> updateList = new();
    public bool fullyLoaded, BeingViewed;

    /// <summary>
    /// This only marks the room loaded and runs the room-script hook, while the game's Loaded also
    /// sets up the room's contents.
    /// </summary>
    public void Loaded()
    {
        fullyLoaded = true;
        RoomSpecificScript.AddRoomSpecificScript(this);
    }

    public void Update()
    {
        foreach (var obj in updateList.ToArray())
            obj.Update(true);
    }

    public void AddObject(UpdatableAndDeletable obj) => updateList.Add(obj);
}

public static class RoomSpecificScript
{
    public static void AddRoomSpecificScript(Room room) =>
        On.Hooks.Wrap<On.RoomSpecificScript.orig_AddRoomSpecificScript>(On.RoomSpecificScript.AddRoomSpecificScript, r => { })(room);
}

public class CreatureTemplate
{
    public string type;
}

public static class StaticWorld
{
    /// <summary>
    /// A new template comes back on each call and carries only its type string, whereas the game
    /// hands out its shared template objects.
    /// </summary>
    public static CreatureTemplate GetCreatureTemplate(string type) => new() { type = type };
}

public class AbstractCreature
{
    public World world;
    public CreatureTemplate creatureTemplate;
    public Player realizedCreature;
    public WorldCoordinate pos;
    public EntityID ID;
    public Personality personality;

    public AbstractCreature(World world, CreatureTemplate creatureTemplate, Player realizedCreature, WorldCoordinate pos, EntityID ID)
    {
        this.world = world;
        this.creatureTemplate = creatureTemplate;
        this.realizedCreature = realizedCreature;
        this.pos = pos;
        this.ID = ID;
        UnityEngine.Random.InitState(ID.RandomSeed);
        personality.sympathy = UnityEngine.Random.value;
    }

    // Only players are realized by this stand-in.
    public void RealizeInRoom()
    {
        realizedCreature = new Player(this, world);
        realizedCreature.room.AddObject(realizedCreature);
    }

    public struct Personality
    {
        public float sympathy;
    }
}

public class BodyChunk
{
    public Vector2 pos;
}

public class Player : UpdatableAndDeletable
{
    public AbstractCreature abstractCreature;
    public SlugNPCAI AI;
    public NPCStats npcStats;
    public string SlugCatClass;
    public bool dead, Malnourished;
    public BodyChunk firstChunk = new();

    public Player(AbstractCreature abstractCreature, World world) => On.Hooks.Wrap<On.Player.orig_ctor>(On.Player.ctor, (self, creature, w) =>
    {
        self.abstractCreature = creature;
        self.room = creature.world.activeRooms.Find(r => r.abstractRoom.index == creature.pos.room);
        self.SlugCatClass = self.room.game.StoryCharacter;
        if (creature.creatureTemplate.type == MoreSlugcatsEnums.CreatureTemplateType.SlugNPC)
        {
            self.SlugCatClass = MoreSlugcatsEnums.SlugcatStatsName.Slugpup;
            self.AI = new SlugNPCAI();
            self.npcStats = new NPCStats { H = UnityEngine.Random.value, S = UnityEngine.Random.value, L = UnityEngine.Random.value };
        }
    })(this, abstractCreature, world);

    public void Die() => On.Hooks.Wrap<On.Player.orig_Die>(On.Player.Die, self => self.dead = true)(this);

    public void SuperHardSetPosition(Vector2 pos) => firstChunk.pos = pos;

    public class NPCStats
    {
        public float H, S, L;
    }
}

public class FSprite
{
    public Color color = Color.white;
}

public class RoomCamera
{
    public RoomPalette currentPalette;

    public class SpriteLeaser
    {
        public FSprite[] sprites;
    }
}

public struct RoomPalette
{
    public Color fogColor;
}

public class PlayerGraphics
{
    public Player player;
    public float malnourished;

    public PlayerGraphics(Player player) => this.player = player;

    /// <summary>
    /// The game's own drawing is an empty body here, so the sprites keep their white default unless
    /// a hook colours them; in the game the body positions and colours every sprite.
    /// </summary>
    public void DrawSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos) =>
        On.Hooks.Wrap<On.PlayerGraphics.orig_DrawSprites>(On.PlayerGraphics.DrawSprites, (self, s, r, t, c) => { })(this, sLeaser, rCam, timeStacker, camPos);
}

namespace RWCustom
{
    public static class Custom
    {
        public static Color hexToColor(string hex)
        {
            int rgb = Convert.ToInt32(hex, 16);
            return new((rgb >> 16 & 255) / 255f, (rgb >> 8 & 255) / 255f, (rgb & 255) / 255f);
        }

        public static Vector3 RGB2HSL(Color color)
        {
            var c = System.Drawing.Color.FromArgb((int)Math.Round(color.r * 255), (int)Math.Round(color.g * 255), (int)Math.Round(color.b * 255));
            return new(c.GetHue() / 360f, c.GetSaturation(), c.GetBrightness());
        }
    }
}

namespace MoreSlugcats
{
    public static class MoreSlugcatsEnums
    {
        public static class SlugcatStatsName
        {
            public static readonly string Saint = "Saint", Slugpup = "Slugpup";
        }

        public static class CreatureTemplateType
        {
            public static readonly string SlugNPC = "SlugNPC";
        }
    }

    public class SlugNPCAI { }
}

// The mod names this namespace of the game's smoke effects without using anything in it.
namespace Smoke
{
    public class SmokeSystem { }
}
