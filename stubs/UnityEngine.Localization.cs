// Stand-in for Unity's Localization package: the selected locale, and one string table per table
// name and locale. The tables the game ships, "Game" among them, exist for every locale.
using System.Collections.Generic;
using UnityEngine.Localization.Tables;

namespace UnityEngine.Localization
{
    public class Locale
    {
        public LocaleIdentifier Identifier;

        public static Locale CreateLocale(string code) => new Locale { Identifier = new LocaleIdentifier(code) };
    }

    public struct LocaleIdentifier
    {
        public LocaleIdentifier(string code)
        {
            Code = code;
        }

        public string Code { get; }
    }
}

namespace UnityEngine.Localization.Settings
{
    public static class LocalizationSettings
    {
        public static Locale SelectedLocale { get; set; } = Locale.CreateLocale("en");
        public static LocalizedStringDatabase StringDatabase { get; } = new LocalizedStringDatabase();
    }

    public class LocalizedStringDatabase
    {
        // The names of the tables the game ships.
        public readonly List<string> TableNames = new List<string> { "Game" };
        private readonly Dictionary<string, StringTable> _tables = new Dictionary<string, StringTable>();

        public StringTable GetTable(TableReference tableReference)
        {
            string name = tableReference.TableCollectionName;
            if (!TableNames.Contains(name))
            {
                return null;
            }
            string key = name + "/" + LocalizationSettings.SelectedLocale?.Identifier.Code;
            if (!_tables.TryGetValue(key, out StringTable table))
            {
                // Each table starts empty here and is kept per table name and locale code, whereas
                // Unity's tables hold the entries loaded from the project's table assets.
                _tables[key] = table = new StringTable();
            }
            return table;
        }
    }
}

namespace UnityEngine.Localization.Tables
{
    public struct TableReference
    {
        public string TableCollectionName { get; private set; }

        public static implicit operator TableReference(string name) => new TableReference { TableCollectionName = name };
    }

    public class StringTable
    {
        private readonly Dictionary<string, StringTableEntry> _entries = new Dictionary<string, StringTableEntry>();

        public StringTableEntry GetEntry(string key) => _entries.TryGetValue(key, out StringTableEntry entry) ? entry : null;

        public StringTableEntry AddEntry(string key, string localized) => _entries[key] = new StringTableEntry { Value = localized };
    }

    public class StringTableEntry
    {
        public string Value { get; set; }
    }
}
