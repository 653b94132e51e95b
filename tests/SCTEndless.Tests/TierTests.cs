/*
 * Checks the endless tiers on top of the ComputerManager stub: completing tiers past the demo end,
 * the state saved in each save slot's endless.json, quota and timer growth, the game-over rule,
 * the base upgrade cap, and the rules of Quotas and EndlessState. With Plugin.Enabled off, the
 * game's own demo end comes back.
 */
using System;
using System.IO;
using Xunit;

namespace SCTEndless.Tests
{
    public class TierTests
    {
        [Fact]
        public void Tiers_go_on_past_the_demo_and_are_saved_unless_disabled()
        {
            ComputerManager computer = Game.Start(0);
            computer.CompleteTier();
            computer.CompleteTier();
            computer.CompleteTier();
            // In the stub alone, the third CompleteTier from tier 2 would end the demo; here play
            // goes on to tier 3 and that tier's dialogs start.
            Assert.False(computer.DemoEnded);
            Assert.Equal(3, computer.GetCurrentTier());
            Assert.Equal("computer.tier3.intro", computer._runtimeSteps[0].dialogKey);
            Assert.Contains("\"tier\": 3", File.ReadAllText(Game.SavePath));
            computer.CompleteTier();
            Assert.Equal(4, computer.GetCurrentTier());

            computer = Game.Start(0);
            Plugin.Enabled.Value = false;
            computer.CompleteTier();
            computer.CompleteTier();
            computer.CompleteTier();
            // Tiers go 0 → 1 → 2, then the demo ends, and nothing is saved.
            Assert.True(computer.DemoEnded);
            Assert.Equal(2, computer.GetCurrentTier());
            Assert.False(File.Exists(Game.SavePath));
        }

        [Fact]
        public void Quota_and_run_timer_follow_the_settings_on_an_endless_tier()
        {
            // QuotaGrowth 9 in the .cfg is kept at 5; RunMinutesPerTier is 3.
            ComputerManager computer = Game.Start(7);
            // Tier 5's 1000 grows ×5 per tier, so tier 7 needs 1000 × 5 × 5 = 25000.
            Assert.Equal(1000 * 5 * 5, computer.GetCurrentQuotaTarget());
            // At 3 minutes per tier instead of 2.5, the run lasts (2.5 + 21) × 60 = 1410 s.
            Assert.Equal((2.5f + 7 * 3f) * 60f, computer.GetRunSeconds());
        }

        [Fact]
        public void Three_failed_runs_follow_the_game_over_rule()
        {
            ComputerManager computer = Game.Start(4);
            Plugin.OnGameOver.Value = GameOverRule.Continuer;
            computer.FailRun();
            computer.FailRun();
            computer.FailRun();
            // Continuer keeps tier 4, refills the three attempts and counts no game over.
            Assert.Equal((4, 3, 0), (computer.GetCurrentTier(), computer._attemptsLeft, computer.GameOvers));

            computer = Game.Start(4);
            computer.FailRun();
            computer.FailRun();
            computer.FailRun();
            // The default rule drops to tier 3, counts one game over and keeps 4 as the best tier.
            Assert.Equal((3, 3, 1), (computer.GetCurrentTier(), computer._attemptsLeft, computer.GameOvers));
            Assert.Equal((3, 4, 1), (EndlessState.Save.tier, EndlessState.Save.bestTier, EndlessState.Save.gameOvers));
            Assert.Contains("\"bestTier\": 4", File.ReadAllText(Game.SavePath));
        }

        [Fact]
        public void A_new_game_clears_the_endless_save()
        {
            ComputerManager computer = Game.Start(4);
            EndlessState.Write();
            computer.NewGame();
            Assert.Equal(0, computer.GetCurrentTier());
            Assert.False(File.Exists(Game.SavePath));
        }

        [Fact]
        public void A_change_of_save_slot_reads_that_slots_save()
        {
            ComputerManager computer = Game.Start(4);
            string slot2 = Path.Combine(Path.GetDirectoryName(Game.SavePath), "slot2");
            Directory.CreateDirectory(slot2);
            File.WriteAllText(Path.Combine(slot2, "endless.json"), "{\"tier\": 6}");
            // The next tier query reads this slot's file, so tier 6 comes from slot2/endless.json;
            // slot 3 has no file and gives 0.
            AppDomain.CurrentDomain.SetData("sct.saveslots.slot", 2);
            Assert.Equal(6, computer.GetCurrentTier());
            AppDomain.CurrentDomain.SetData("sct.saveslots.slot", 3);
            Assert.Equal(0, computer.GetCurrentTier());
        }

        [Fact]
        public void Base_upgrade_levels_open_up_to_tier_5_when_the_setting_is_on()
        {
            Assert.Equal(4, Game.Start(4).OpenUpgradeTier);
            // Tier 8 is held to 5, the highest level opened.
            Assert.Equal(5, Game.Start(8).OpenUpgradeTier);

            // The cap is reset to the game's 2 and resynced with the setting off; the finally
            // turns the setting back on for other tests.
            ComputerManager.UpgradeTierCap = 2;
            Plugin.BaseUpgradeLevels.Value = false;
            try
            {
                BaseUpgrades.Sync();
                Assert.Equal(2, Game.Start(4).OpenUpgradeTier);
            }
            finally
            {
                Plugin.BaseUpgradeLevels.Value = true;
                BaseUpgrades.Sync();
            }
        }

        [Fact]
        public void Rules_of_quotas_effective_tier_and_an_unreadable_save()
        {
            ComputerManager computer = Game.Start(0);
            // Tiers up to 5 take their target from the table; from tier 6 on, each tier multiplies
            // the target by 5.
            Assert.Equal((700, 1000, 5000), (Quotas.For(computer, 4), Quotas.For(computer, 5), Quotas.For(computer, 6)));
            // 1000 × 5^35 overflows an int, so the quota stays at int.MaxValue.
            Assert.Equal(int.MaxValue, Quotas.For(computer, 40));
            var table = ComputerManager.TierQuotas;
            ComputerManager.TierQuotas = null;
            try
            {
                // With no table, the quota falls back to 1.
                Assert.Equal(1, Quotas.For(computer, 3));
            }
            finally
            {
                ComputerManager.TierQuotas = table;
            }

            EndlessState.Save.tier = 2;
            // A saved tier of 2 leaves tier 1 as it is; a saved tier of 3 replaces it.
            Assert.Equal(1, EndlessState.Effective(1));
            EndlessState.Save.tier = 3;
            Assert.Equal(3, EndlessState.Effective(1));

            string slot5 = Path.Combine(Path.GetDirectoryName(Game.SavePath), "slot5");
            Directory.CreateDirectory(slot5);
            File.WriteAllText(Path.Combine(slot5, "endless.json"), "{ not json");
            AppDomain.CurrentDomain.SetData("sct.saveslots.slot", 5);
            // Text that is not JSON gives a zeroed save.
            Assert.Equal((0, 0, 0), (EndlessState.Save.tier, EndlessState.Save.bestTier, EndlessState.Save.gameOvers));
        }
    }
}
