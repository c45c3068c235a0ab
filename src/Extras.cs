/*
 * Wraps a resource loader into an OnModsInit hook that runs the game's own init first and then the
 * loader at most once, logging any exception instead of rethrowing it.
 */
using System;

internal static class Extras
{
    static bool _initialized; // = false

    public static On.RainWorld.hook_OnModsInit WrapInit(Action<RainWorld> loadResources)
        => new On.RainWorld.hook_OnModsInit((orig, self) =>
        {
            orig(self);
            try
            {
                if (!_initialized)
                {
                    // Set before loading, so a loader that throws is not retried on a later init.
                    _initialized = true;
                    loadResources(self);
                }
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }
        });
}
