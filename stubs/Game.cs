// Stand-in for the game's ComputerManager, as the IL2CPP interop shows it: the tiers, their quotas
// and run timer, the Computer's dialog steps, the base upgrade cap, the demo's end and the game
// over, with their plain behaviour. The members the mod calls, no others.
using System;
using Il2CppSystem.Collections.Generic;
using UnityEngine;

public class ComputerManager : MonoBehaviour
{
    public enum FlowStepType { Dialog, Quota }

    public struct FlowStep
    {
        public FlowStepType stepType;
        public string dialogKey;
    }

    public struct TierQuota
    {
        public int tier;
        public int target;
    }

    public static List<TierQuota> TierQuotas = new List<TierQuota>
    {
        new TierQuota { tier = 0, target = 50 },
        new TierQuota { tier = 1, target = 100 },
        new TierQuota { tier = 2, target = 200 },
        new TierQuota { tier = 3, target = 400 },
        new TierQuota { tier = 4, target = 700 },
        new TierQuota { tier = 5, target = 1000 }
    };
    public static int UpgradeTierCap = 2;

    public bool _flowInitialized;
    public List<FlowStep> _runtimeSteps;
    public int _currentStepIndex;
    public int _tier;
    public int _attemptsLeft;
    public bool DemoEnded;
    public int GameOvers;

    public void Awake() => StartTier();

    public int GetCurrentTier() => _tier;

    public int GetQuotaTargetForTier(int tier)
    {
        for (int i = 0; TierQuotas != null && i < TierQuotas.Count; i++)
        {
            if (TierQuotas[i].tier == tier)
            {
                return TierQuotas[i].target;
            }
        }
        return 0;
    }

    public int GetCurrentQuotaTarget() => GetQuotaTargetForTier(GetCurrentTier());

    public float GetRunSeconds() => (2.5f + GetCurrentTier() * 2.5f) * 60f;

    public int OpenUpgradeTier => Math.Min(GetCurrentTier(), UpgradeTierCap);

    public void StartTier()
    {
        string key = "computer.tier" + GetCurrentTier() + ".";
        _runtimeSteps = new List<FlowStep>
        {
            new FlowStep { stepType = FlowStepType.Dialog, dialogKey = key + "intro" },
            new FlowStep { stepType = FlowStepType.Dialog, dialogKey = key + "goal" },
            new FlowStep { stepType = FlowStepType.Quota },
            new FlowStep { stepType = FlowStepType.Dialog, dialogKey = key + "done" }
        };
        _currentStepIndex = 0;
        _attemptsLeft = 3;
        _flowInitialized = true;
    }

    public void CompleteTier()
    {
        if (GetCurrentTier() < 2)
        {
            _tier++;
            StartTier();
        }
        else
        {
            EndDemo();
        }
    }

    public void EndDemo() => DemoEnded = true;

    public void FailRun()
    {
        if (--_attemptsLeft <= 0)
        {
            GameOver();
        }
    }

    public void GameOver()
    {
        GameOvers++;
        _tier = 0;
        StartTier();
    }

    public void NewGame()
    {
        _tier = 0;
        StartTier();
    }
}
