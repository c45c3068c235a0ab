// Stand-in for MonoMod's generated hooks (On.*): each hooked game method's orig_/hook_ delegates and the field += adds to.
using System;
using System.Linq;
using System.Linq.Expressions;
using UnityEngine;

namespace On
{
    internal static class Hooks
    {
        // Each hook wraps the ones added before it, the game's body innermost.
        public static TOrig Wrap<TOrig>(Delegate hooks, TOrig body) where TOrig : Delegate
        {
            var orig = body;
            var args = typeof(TOrig).GetMethod("Invoke").GetParameters().Select(p => Expression.Parameter(p.ParameterType)).ToArray();
            foreach (var hook in hooks?.GetInvocationList() ?? new Delegate[0])
            {
                var call = Expression.Invoke(Expression.Constant(hook), args.Prepend<Expression>(Expression.Constant(orig, typeof(TOrig))));
                orig = Expression.Lambda<TOrig>(call, args).Compile();
            }
            return orig;
        }
    }

    public static class RainWorld
    {
        public delegate void orig_OnModsInit(global::RainWorld self);
        public delegate void hook_OnModsInit(orig_OnModsInit orig, global::RainWorld self);
        /// <summary>
        /// These hooks are plain static fields, where MonoMod's generated On.* members are events.
        /// += and -= behave the same on both, but a field can also be assigned or read from
        /// outside, which an event does not allow.
        /// </summary>
        public static hook_OnModsInit OnModsInit;
    }

    public static class RainWorldGame
    {
        public delegate void orig_ctor(global::RainWorldGame self, ProcessManager manager);
        public delegate void hook_ctor(orig_ctor orig, global::RainWorldGame self, ProcessManager manager);
        public static hook_ctor ctor;
    }

    public static class RoomSpecificScript
    {
        public delegate void orig_AddRoomSpecificScript(Room room);
        public delegate void hook_AddRoomSpecificScript(orig_AddRoomSpecificScript orig, Room room);
        public static hook_AddRoomSpecificScript AddRoomSpecificScript;
    }

    public static class MiscWorldSaveData
    {
        public delegate string orig_ToString(global::MiscWorldSaveData self);
        public delegate string hook_ToString(orig_ToString orig, global::MiscWorldSaveData self);
        public static new hook_ToString ToString;
        public delegate void orig_FromString(global::MiscWorldSaveData self, string s);
        public delegate void hook_FromString(orig_FromString orig, global::MiscWorldSaveData self, string s);
        public static hook_FromString FromString;
    }

    public static class Player
    {
        public delegate void orig_ctor(global::Player self, AbstractCreature abstractCreature, World world);
        public delegate void hook_ctor(orig_ctor orig, global::Player self, AbstractCreature abstractCreature, World world);
        public static hook_ctor ctor;
        public delegate void orig_Die(global::Player self);
        public delegate void hook_Die(orig_Die orig, global::Player self);
        public static hook_Die Die;
    }

    public static class PlayerGraphics
    {
        public delegate void orig_DrawSprites(global::PlayerGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos);
        public delegate void hook_DrawSprites(orig_DrawSprites orig, global::PlayerGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos);
        public static hook_DrawSprites DrawSprites;
    }
}
