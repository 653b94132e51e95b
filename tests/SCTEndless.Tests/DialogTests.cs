/*
 * Checks how the endless mod rewrites the Computer's dialog steps on tier 3 after a frame: which
 * steps each dialog rule keeps, that the hint texts follow the selected locale, and that the
 * running step, a hint already given and a missing "Game" table are all respected by the pass.
 */
using System.Linq;
using BepInEx;
using BepInEx.Unity.IL2CPP;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using Xunit;

namespace SCTEndless.Tests
{
    public class DialogTests
    {
        /// <summary>
        /// A Quota step has no dialog key, so it shows as "Quota " with a trailing space.
        /// </summary>
        private static string[] Keys(ComputerManager computer) =>
            computer._runtimeSteps.Select(s => s.stepType + " " + s.dialogKey).ToArray();

        // The texts behind the hint keys of the steps, in the selected locale.
        private static string Texts()
        {
            // Looks up hint keys 0 to 29; a missing entry gives null, which Join writes as an
            // empty line.
            var table = LocalizationSettings.StringDatabase.GetTable("Game");
            return string.Join("\n", Enumerable.Range(0, 30).Select(i => table.GetEntry("sct.endless.hint." + i)?.Value));
        }

        [Fact]
        public void Each_rule_sets_the_dialogs_of_an_endless_tier()
        {
            // A plug-in is registered under the GUID sct.zoom before the frame, and the test then
            // expects the zoom tip among the hints.
            IL2CPPChainloader.Instance.Plugins["sct.zoom"] = new PluginInfo { Metadata = new BepInPlugin("sct.zoom", "Zoom", "1.0.0") };
            ComputerManager computer = Game.Start(3);
            LocalizationSettings.SelectedLocale = Locale.CreateLocale("fr-FR");
            MonoBehaviour.RunFrame();
            string[] keys = Keys(computer);
            Assert.Equal("Dialog computer.tier3.intro", keys[0]);
            Assert.StartsWith("Dialog sct.endless.hint.", keys[1]);
            Assert.Equal("Quota ", keys[2]);
            Assert.StartsWith("Dialog sct.endless.hint.", keys[3]);
            Assert.Contains("Astuce : Ctrl + molette pour zoomer et voir plus loin.", Texts());
            Assert.DoesNotContain("[B]", Texts());

            computer = Game.Start(3);
            LocalizationSettings.SelectedLocale = Locale.CreateLocale("en-GB");
            MonoBehaviour.RunFrame();
            Assert.Contains("Tip: Ctrl + mouse wheel to zoom out and see further.", Texts());

            computer = Game.Start(3);
            // Silencieux drops the goal and done dialogs, leaving only the intro and the quota.
            Plugin.Dialogs.Value = DialogRule.Silencieux;
            MonoBehaviour.RunFrame();
            Assert.Equal(new[] { "Dialog computer.tier3.intro", "Quota " }, Keys(computer));

            computer = Game.Start(3);
            // Jeu keeps the game's own four steps unchanged.
            Plugin.Dialogs.Value = DialogRule.Jeu;
            MonoBehaviour.RunFrame();
            Assert.Equal(new[] { "Dialog computer.tier3.intro", "Dialog computer.tier3.goal", "Quota ", "Dialog computer.tier3.done" },
                Keys(computer));
        }

        [Fact]
        public void A_pass_leaves_the_running_step_and_given_hints_and_removes_dialogs_without_a_table()
        {
            ComputerManager computer = Game.Start(3);
            // Index 1 marks the goal dialog as the running step, so the pass must leave it in
            // place; step 3 already holds a hint key and must stay as it is.
            computer._currentStepIndex = 1;
            var done = computer._runtimeSteps[3];
            done.dialogKey = "sct.endless.hint.99";
            computer._runtimeSteps[3] = done;
            MonoBehaviour.RunFrame();
            Assert.Equal("Dialog computer.tier3.goal", Keys(computer)[1]);
            Assert.Equal("Dialog sct.endless.hint.99", Keys(computer)[3]);

            computer = Game.Start(3);
            LocalizationSettings.SelectedLocale = Locale.CreateLocale("de");
            // Without the Game table GetTable returns null, so no hint can be shown and the goal
            // and done dialogs are removed; the finally puts the name back for later tests.
            LocalizationSettings.StringDatabase.TableNames.Remove("Game");
            try
            {
                MonoBehaviour.RunFrame();
            }
            finally
            {
                LocalizationSettings.StringDatabase.TableNames.Add("Game");
            }
            Assert.Equal(new[] { "Dialog computer.tier3.intro", "Quota " }, Keys(computer));
        }
    }
}
