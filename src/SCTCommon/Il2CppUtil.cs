/*
 * Gives the PluginInfo of every plug-in the BepInEx IL2CPP chainloader has loaded, read live from
 * its table.
 */
using System.Collections.Generic;
using BepInEx;
using BepInEx.Unity.IL2CPP;

namespace SCTCommon
{
    internal static class Il2CppUtil
    {
        // Les plug-ins charges par BepInEx
        internal static IEnumerable<PluginInfo> Plugins() => IL2CPPChainloader.Instance.Plugins.Values;
    }
}
