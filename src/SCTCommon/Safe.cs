using System;
using BepInEx.Logging;

namespace SCTCommon
{
    // Une etape du chargement qui echoue ne bloque pas les suivantes : l'erreur devient un avertissement.
    internal static class Safe
    {
        private static readonly ManualLogSource Log = Logger.CreateLogSource("SCTCommon");

        internal static void Run(string what, Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Log.LogWarning($"{what} : {e.Message}");
            }
        }
    }
}
