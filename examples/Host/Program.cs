// The host's part, as BepInEx and the game would do it: loads the plug-in, starts the game's
// ComputerManager, then for each event does the game's part, runs one frame and prints the state.
// Usage: dotnet run --project examples/Host -- [--vanilla] EVENT...
// Events: complete, fail, newgame, slot N, locale fr|en, mod GUID.
using System;
using System.IO;
using BepInEx;
using BepInEx.Unity.IL2CPP;
using SCTCommon;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;

IL2CPPChainloader.Instance.LoadPlugins(typeof(SCTEndless.Plugin).Assembly);
var computer = new ComputerManager();
computer.Awake();

for (int i = 0; i < args.Length; i++)
{
    string name = args[i];
    int first = i;
    switch (name)
    {
        case "--vanilla":
            continue;
        case "complete":
            computer.CompleteTier();
            break;
        case "fail":
            computer.FailRun();
            break;
        case "newgame":
            computer.NewGame();
            break;
        case "slot":
            AppDomain.CurrentDomain.SetData("sct.saveslots.slot", int.Parse(args[++i]));
            break;
        case "locale":
            LocalizationSettings.SelectedLocale = Locale.CreateLocale(args[++i]);
            break;
        case "mod":
            IL2CPPChainloader.Instance.Plugins[args[++i]] = new PluginInfo { Metadata = new BepInPlugin(args[i], args[i], "1.0.0") };
            break;
        default:
            Console.Error.WriteLine("unknown event: " + name);
            return 1;
    }
    MonoBehaviour.RunFrame();
    Console.WriteLine($"== {string.Join(" ", args, first, i + 1 - first)}");
    Console.WriteLine($"tier {computer.GetCurrentTier()}, quota {computer.GetCurrentQuotaTarget()}, run {computer.GetRunSeconds()} s, "
        + $"attempts {computer._attemptsLeft}, upgrades open to tier {computer.OpenUpgradeTier}, "
        + $"demo ended {computer.DemoEnded}, game overs {computer.GameOvers}");
    var table = LocalizationSettings.StringDatabase.GetTable("Game");
    foreach (ComputerManager.FlowStep step in computer._runtimeSteps)
    {
        Console.WriteLine($"  {step.stepType} {step.dialogKey} {(step.dialogKey == null ? "" : table.GetEntry(step.dialogKey)?.Value)}");
    }
    string save = SaveSlotApi.PathOf("endless.json");
    Console.WriteLine("endless.json: " + (File.Exists(save) ? File.ReadAllText(save) : "(none)"));
}
return 0;
