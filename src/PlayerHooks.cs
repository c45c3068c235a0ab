/*
 * Customizes the tracked slugpup: construction gives it the body color and a raised sympathy, its
 * death is recorded in the save, and each frame its sprites are recolored after the normal
 * drawing.
 */
using RWCustom;
using Smoke;
using System;
using UnityEngine;

namespace CustomSpup;

internal class PlayerHooks
{
    public static void Hook()
    {
        On.Player.ctor += Player_ctor;
        On.Player.Die += Player_Die;
        On.PlayerGraphics.DrawSprites += PlayerGraphics_DrawSprites;
    }

    private static void Player_ctor(On.Player.orig_ctor orig, Player self, AbstractCreature abstractCreature, World world)
    {
        orig.Invoke(self, abstractCreature, world);
        if (self.IsCustomSpup())
        {
            var hsl = Custom.RGB2HSL(ExtensionMethods.bodyCol);
            self.npcStats.H = hsl.x;
            self.npcStats.S = hsl.y;
            self.npcStats.L = hsl.z;
            // Seeding from the ID makes the sympathy boost repeat each time this pup is built; the
            // clamp keeps it between the old value and 1, e.g. 0.4 with a random 0.5 becomes 0.6.
            UnityEngine.Random.InitState(self.abstractCreature.ID.RandomSeed);
            self.abstractCreature.personality.sympathy = Mathf.Clamp(self.abstractCreature.personality.sympathy * (1f + UnityEngine.Random.value), self.abstractCreature.personality.sympathy, 1f);
            if (!self.dead && self.room.game.session is StoryGameSession story)
            {
                story.saveState.miscWorldSaveData.GetPupSaveData().pupIsDead = false;
            }
        }
    }

    private static void Player_Die(On.Player.orig_Die orig, Player self)
    {
        orig.Invoke(self);
        // The flag is set only if the player is dead once the original Die has run.
        if (self.IsCustomSpup() && self.dead && self.room != null && self.room.game.session is StoryGameSession story)
        {
            story.saveState.miscWorldSaveData.GetPupSaveData().pupIsDead = true;
        }
    }

    private static void PlayerGraphics_DrawSprites(On.PlayerGraphics.orig_DrawSprites orig, PlayerGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos)
    {
        orig.Invoke(self, sLeaser, rCam, timeStacker, camPos);
        if (!self.player.IsCustomSpup())
        {
            return;
        }
        // Sprites 9 to 12 keep the colors the original drawing gave them, every other sprite gets
        // the body color, and sprite 9 then gets the eye color.
        for (int i = 0; i < sLeaser.sprites.Length; i++)
        {
            if (9 <= i && i <= 12)
            {
                continue;
            }
            sLeaser.sprites[i].color = ExtensionMethods.bodyCol;
        }
        Color eyeCol = ExtensionMethods.eyeCol;
        if (self.malnourished > 0f)
        {
            // When not currently malnourished the amount is eased down by 0.005; e.g. 0.5 gives
            // 0.495 and a blend of about 0.049 toward the fog-tinted white.
            float malnourishedness = (self.player.Malnourished) ? self.malnourished : Mathf.Max(0f, self.malnourished - 0.005f);
            eyeCol = Color.Lerp(
                eyeCol, Color.Lerp(Color.white, rCam.currentPalette.fogColor, 0.5f), 0.2f * malnourishedness * malnourishedness);
        }
        sLeaser.sprites[9].color = eyeCol;
    }
}
