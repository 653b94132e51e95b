using System;
using System.IO;
using BepInEx;
using BepInEx.Unity.IL2CPP;
using SCTEndless;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using Xunit;

// Harmony patches and the mod's state are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SCTEndless.Tests
{
    // The plug-in, loaded once per run as the host loads it, over a .cfg that asks for a QuotaGrowth
    // out of range and a RunMinutesPerTier of 3.
    internal static class Game
    {
        internal static readonly string Root = Directory.CreateTempSubdirectory("sct-endless").FullName;
        internal static readonly string LoadLog;

        static Game()
        {
            Paths.ConfigPath = Path.Combine(Root, "config");
            Application.persistentDataPath = Path.Combine(Root, "save");
            Directory.CreateDirectory(Paths.ConfigPath);
            File.WriteAllText(Path.Combine(Paths.ConfigPath, "sct.endless.cfg"), "[EndLess]\nQuotaGrowth = 9\nRunMinutesPerTier = 3\n");
            TextWriter console = Console.Out;
            var log = new StringWriter();
            Console.SetOut(log);
            IL2CPPChainloader.Instance.LoadPlugins(typeof(Plugin).Assembly);
            Console.SetOut(console);
            LoadLog = log.ToString();
        }

        internal static string SavePath => Path.Combine(Application.persistentDataPath, "endless.json");

        // A game in save slot 0, English, default rules, whose endless save holds the given tier.
        internal static ComputerManager Start(int endlessTier)
        {
            AppDomain.CurrentDomain.SetData("sct.saveslots.slot", null);
            LocalizationSettings.SelectedLocale = Locale.CreateLocale("en");
            Plugin.Enabled.Value = true;
            Plugin.OnGameOver.Value = GameOverRule.RetourPalier3;
            Plugin.Dialogs.Value = DialogRule.Astuces;
            EndlessState.Reset();
            EndlessState.Save.tier = endlessTier;
            var computer = new ComputerManager();
            computer.Awake();
            return computer;
        }
    }
}
