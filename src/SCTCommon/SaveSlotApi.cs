using System;
using System.IO;
using UnityEngine;

namespace SCTCommon
{
    // L'emplacement de sauvegarde publie par le mod des emplacements ; sans lui, 0, la sauvegarde du jeu.
    internal static class SaveSlotApi
    {
        internal static int Version => AppDomain.CurrentDomain.GetData("sct.saveslots.slot") as int? ?? 0;

        /// <summary>
        /// Slot 0 keeps its files in persistentDataPath, slot N in persistentDataPath/slotN. The
        /// folder is created.
        /// </summary>
        internal static string PathOf(string file)
        {
            int slot = Version;
            string folder = slot == 0 ? Application.persistentDataPath : Path.Combine(Application.persistentDataPath, "slot" + slot);
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, file);
        }
    }
}
