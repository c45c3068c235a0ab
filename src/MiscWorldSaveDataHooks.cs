/*
 * Hooks the world save data so the pup record travels with it, inserted into the unrecognized
 * strings just before the game serializes and read back just after the game parses.
 */
namespace CustomSpup
{
    internal class MiscWorldSaveDataHooks
    {
        public static void Hook()
        {
            On.MiscWorldSaveData.ToString += MiscWorldSaveData_ToString;
            On.MiscWorldSaveData.FromString += MiscWorldSaveData_FromString;
        }

        private static string MiscWorldSaveData_ToString(On.MiscWorldSaveData.orig_ToString orig, MiscWorldSaveData self)
        {
            self.GetPupSaveData().ToString(ref self.unrecognizedSaveStrings);
            return orig.Invoke(self);
        }

        private static void MiscWorldSaveData_FromString(On.MiscWorldSaveData.orig_FromString orig, MiscWorldSaveData self, string s)
        {
            // The original must run first so the unrecognized string list is filled before the pup
            // record searches it.
            orig.Invoke(self, s);
            self.GetPupSaveData().FromString(self.unrecognizedSaveStrings);
        }
    }
}
