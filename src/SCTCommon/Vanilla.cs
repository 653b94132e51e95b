using System;

namespace SCTCommon
{
    // Lance avec --vanilla, le jeu tourne sans les changements des mods.
    internal static class Vanilla
    {
        internal static bool Active { get; } = Array.IndexOf(Environment.GetCommandLineArgs(), "--vanilla") >= 0;
    }
}
