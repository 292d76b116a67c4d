using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Scenes for the tests, built as the example builds its stage, each on a new engine.</summary>
static class Scenes
{
    /// <summary>The runner stage; saved runs before it loads, started runs it past the match's delayed start.</summary>
    public static RunnerStage Stage(bool started = true, Action saved = null)
    {
        Host.Reset();
        saved?.Invoke();
        RunnerStage.Register();
        Host.Load(RunnerStage.Name);
        if (started)
            Host.Run(3.1f);
        return RunnerStage.current;
    }

    /// <summary>A scene with the stage's game, audio, camera, HUD and match but no runner, then what build adds.</summary>
    public static RunnerStage Menu(Action build, Action saved = null)
    {
        RunnerStage stage = null;
        Host.Reset();
        saved?.Invoke();
        Host.Load("Menu", () => { stage = new RunnerStage(false); build(); });
        Host.Frame();
        return stage;
    }

    public static bool Playing(Component animated, string state) => animated.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);
}
