/*
 * Loads the plug-in and checks its startup line, the default settings written to sct.endless.cfg,
 * that exactly one EndlessBehaviour is added, and the tier published under the AppDomain key
 * sct.endless.tier.
 */
using System;
using System.IO;
using System.Linq;
using BepInEx;
using UnityEngine;
using Xunit;

namespace SCTEndless.Tests
{
    public class LoadTests
    {
        [Fact]
        public void Load_binds_the_settings_publishes_the_tier_and_adds_the_behaviour()
        {
            Game.Start(4);

            Assert.Contains("[Info   :SCT EndLess] SCT EndLess 1.1.2 chargé", Game.LoadLog);
            string cfg = File.ReadAllText(Path.Combine(Paths.ConfigPath, "sct.endless.cfg"));
            foreach (string line in new[] { "Enabled = True", "QuotaGrowth = 5", "RunMinutesPerTier = 3", "OnGameOver = RetourPalier3",
                "ComputerDialogs = Astuces", "BaseUpgradeLevels = True" })
            {
                Assert.Contains(line, cfg);
            }
            Assert.Single(MonoBehaviour.Live.OfType<EndlessBehaviour>());
            var tier = (Func<int>)AppDomain.CurrentDomain.GetData("sct.endless.tier");
            Assert.Equal(4, tier());
            // With Enabled off, the published tier reads 0 instead of the Computer's 4.
            Plugin.Enabled.Value = false;
            Assert.Equal(0, tier());
        }
    }
}
