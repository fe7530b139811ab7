using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// One test a job, each through the example's scene and frames of the stand-in's loop. The scene
/// is shared state, so the tests stay in this one class and run one at a time.
/// </summary>
public class GameTests
{
    // The stages of a cycle in order, as the kind of prefab and the range of its list index.
    static readonly (string kind, int low, int high)[] Stages =
    {
        ("Normal", 0, 4), ("Tank", 0, 0), ("Normal", 5, 9), ("Tank", 1, 1), ("Normal", 10, 15), ("Horde", 0, 1),
        ("Tank", 2, 2), ("Normal", 16, 20), ("Horde", 2, 8), ("Tank", 3, 4), ("Normal", 21, 24), ("Tank", 5, 5),
    };

    /// <summary>
    /// A child is recorded only the first time it is seen, so each enemy enters spawns once,
    /// stamped to the 0.02-second frame it appeared in.
    /// </summary>
    readonly HashSet<Transform> seen = new HashSet<Transform>();
    readonly List<(string name, float time)> spawns = new List<(string name, float time)>();
    readonly SpawnController spawner;

    /// <summary>
    /// xUnit makes a new instance for every test, so clearing the shared scene here gives each test
    /// a fresh scene and a fresh Time.
    /// </summary>
    public GameTests()
    {
        Scene.Clear();
        Example.BuildScene();
        spawner = Object.FindObjectOfType<SpawnController>();
    }

    /// <summary>
    /// Time adds up in float steps, so the last frame can land slightly past end.
    /// </summary>
    void Run(float seconds)
    {
        float end = Time.time + seconds;
        while (Time.time < end)
        {
            Scene.RunFrame(0.02f);
            foreach (Transform enemy in spawner.transform)
                if (seen.Add(enemy)) spawns.Add((enemy.name, Time.time));
        }
    }

    void RunUntilSpawned(string cloneName)
    {
        // The 400 simulated seconds bound the wait, so a stage that never spawns fails the
        // assertion instead of looping forever.
        float end = Time.time + 400f;
        while ((spawns.Count == 0 || spawns[^1].name != cloneName) && Time.time < end) Run(0.02f);
        Assert.Equal(cloneName, spawns[^1].name);
    }

    static int Stage(string cloneName)
    {
        // "Normal12(Clone)" gives kind Normal and index 12, which falls in ("Normal", 10, 15) and
        // so returns stage 4; a name in no range returns -1.
        var match = Regex.Match(cloneName, @"^(\D+)(\d+)\(Clone\)$");
        int index = int.Parse(match.Groups[2].Value);
        return Array.FindIndex(Stages, s => s.kind == match.Groups[1].Value && s.low <= index && index <= s.high);
    }

    [Fact]
    public void EnemyWavesSpawnEachStageInOrderOnceTheHowToScreenEnds()
    {
        Run(30f);
        Assert.Empty(spawns);
        Assert.Equal(10f, spawner.spawnTimer);

        Object.FindObjectOfType<InGameHowToPlay>().EndHowTo();
        RunUntilSpawned("Tank5(Clone)");
        Assert.Equal(10f, spawner.spawnTimer);
        var stages = spawns.Select(s => Stage(s.name)).ToList();
        // A list equal to its sorted self is non-decreasing, and its distinct values equal to 0 to
        // 11 means every stage appeared, none skipped.
        Assert.Equal(stages.OrderBy(s => s), stages);
        Assert.Equal(Enumerable.Range(0, Stages.Length), stages.Distinct());
        Assert.Equal(5f, spawns[1].time - spawns[0].time, 1);

        Run(3.1f);
        Assert.Equal(0, Stage(spawns[^1].name));
        Assert.Equal(3f, spawns[^1].time - spawns[^2].time, 1);
    }

    [Fact]
    public void MoveSpeedRisesAtEachCycleEndAndFromTheSecondCycleAtEachTankHandoff()
    {
        var player = Object.FindObjectOfType<PlayerController>();
        Object.FindObjectOfType<InGameHowToPlay>().EndHowTo();
        RunUntilSpawned("Tank5(Clone)");
        // Three decimal places absorb the float error from adding 0.1 several times.
        Assert.Equal(5.1f, player.moveSpeed, 3);
        RunUntilSpawned("Tank0(Clone)");
        Assert.Equal(5.2f, player.moveSpeed, 3);
        RunUntilSpawned("Tank5(Clone)");
        Assert.Equal(5.6f, player.moveSpeed, 3);
    }

    [Fact]
    public void StopSpawnHoldsNewSpawnsForThreeSecondsThenResumes()
    {
        Object.FindObjectOfType<InGameHowToPlay>().EndHowTo();
        Run(5.1f);
        Assert.Single(spawns);
        spawner.StopSpawn();
        Run(2.9f);
        Assert.Single(spawns);
        Assert.False(spawner.allowSpawn);
        Run(5.2f);
        Assert.Equal(2, spawns.Count);
    }

    [Fact]
    public void HealButtonStaysHiddenUntilTheHealerIsBought()
    {
        var button = Object.FindObjectOfType<SpecialAbilityButton>().HealPlayerButton;
        Run(1f);
        Assert.False(button.activeSelf);

        // Clear also empties PlayerPrefs, so the key is set after it and before the rebuild, and
        // the first frame's Start sees it.
        Scene.Clear();
        PlayerPrefs.SetInt("HealerBought", 1);
        Example.BuildScene();
        button = Object.FindObjectOfType<SpecialAbilityButton>().HealPlayerButton;
        Run(0.02f);
        Assert.True(button.activeSelf);
    }

    [Fact]
    public void HealHealsPastTheCooldownAndHoldsHealthAtTheMaximum()
    {
        var heal = Object.FindObjectOfType<SpecialAbilityButton>();
        heal.LM.playerHealthCount = 500;
        Run(0.02f);
        // The second call falls inside the cooldown, so 500 becomes only 600; after waiting
        // pressRate, one more call gives 700.
        heal.Heal();
        heal.Heal();
        Assert.Equal(600, heal.LM.playerHealthCount);
        Run(heal.pressRate);
        heal.Heal();
        Assert.Equal(700, heal.LM.playerHealthCount);

        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        heal.LM.playerHealthCount = 1200;
        heal.Heal();
        Console.SetOut(console);
        Assert.Equal(heal.LM.playerMaxHealth, heal.LM.playerHealthCount);
        Assert.Contains("you're at max health", output.ToString());
    }

    [Fact]
    public void WaveMovesKeepingItsYVelocityFadesOutAndIsDestroyed()
    {
        var wave = GameObject.Find("Wave Attack");
        var body = wave.GetComponent<Rigidbody2D>();
        body.velocity = new Vector2(0f, -3f);
        wave.transform.localScale = new Vector3(2f, 2f, 2f);
        Run(0.12f);
        Assert.Equal(8f, body.velocity.x);
        Assert.Equal(-3f, body.velocity.y);
        Assert.Equal(1f, wave.transform.localScale.x);
        Assert.InRange(wave.GetComponent<SpriteRenderer>().color.a, 0.4f, 0.6f);
        Run(0.1f);
        Assert.NotNull(GameObject.Find("Wave Attack"));
        Run(0.08f);
        Assert.Null(GameObject.Find("Wave Attack"));
    }
}
