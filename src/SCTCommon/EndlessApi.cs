using System;

namespace SCTCommon
{
    // Chaque mod compile SCTCommon dans son propre assembly : le palier EndLess passe donc par les donnees
    // de l'AppDomain, que tout autre mod peut lire.
    internal static class EndlessApi
    {
        internal static void Publish(Func<int> tier) => AppDomain.CurrentDomain.SetData("sct.endless.tier", tier);
    }
}
