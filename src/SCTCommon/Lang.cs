using UnityEngine.Localization.Settings;

namespace SCTCommon
{
    internal static class Lang
    {
        // Le texte francais quand la langue choisie est le francais, sinon l'anglais
        internal static string Pick(string fr, string en) =>
            (LocalizationSettings.SelectedLocale?.Identifier.Code ?? "").StartsWith("fr") ? fr : en;
    }
}
