using UnityEngine;

namespace SCTCommon
{
    // Styles et dessins communs aux mises en page des mods : des boites et du texte, sans texture.
    internal static class SctGui
    {
        internal static bool Themed { get; set; } = true;
        internal const float Row = 24f;
        internal static readonly GUIStyle Label = new GUIStyle { richText = true };
        internal static readonly GUIStyle ScrollThumb = new GUIStyle();

        /// <summary>
        /// The last click a layout took: its owner and the mouse position, for a mod to read.
        /// </summary>
        internal static (int owner, Vector2 position) LastClick { get; private set; }

        /// <summary>
        /// 18 px a line plus 6 px of padding, so a single line is one row high.
        /// </summary>
        internal static float TextHeight(string text) => text.Split('\n').Length * 18f + 6f;

        internal static bool Contains(Rect rect, Vector2 point) =>
            point.x >= rect.x && point.x < rect.x + rect.width && point.y >= rect.y && point.y < rect.y + rect.height;

        internal static void Use(Event e) => e.Use();

        internal static void NoteClick(int owner, Vector2 position) => LastClick = (owner, position);

        internal static void DrawButton(Rect rect, string text, bool on)
        {
            GUI.Box(rect, "");
            GUI.Label(rect, on ? "<b>" + text + "</b>" : text, Label);
        }

        internal static void DrawCheck(Rect rect, string text, bool on)
        {
            GUI.Box(new Rect(rect.x, rect.y + 4f, 16f, 16f), on ? "x" : "");
            GUI.Label(new Rect(rect.x + 22f, rect.y, rect.width - 22f, rect.height), text, Label);
        }

        // Un champ actif est souligne
        internal static void DrawField(Rect rect, bool focused)
        {
            GUI.Box(rect, "");
            if (focused)
            {
                GUI.Box(new Rect(rect.x, rect.y + rect.height - 2f, rect.width, 2f), "");
            }
        }

        internal static void DrawSection(Rect rect) => GUI.Box(rect, "");
    }
}
