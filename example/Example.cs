// Does the host's part that Unity plays: builds the scene that Unity would load, fills the
// inspector fields, and runs frames of the stand-in's loop, printing what a player would see.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Example
{
    /// <summary>The scene; each prefab field gets a blank placeholder named after it.</summary>
    public static void BuildScene()
    {
        var spawner = new GameObject("Enemy Spawner").AddComponent<SpawnController>();
        spawner.spawnTimer = 10;
        foreach (var field in typeof(SpawnController).GetFields().Where(f => f.FieldType == typeof(GameObject)))
            field.SetValue(spawner, new GameObject(field.Name));
        new GameObject("Player").AddComponent<PlayerController>().moveSpeed = 5;
        new GameObject("How To Play").AddComponent<InGameHowToPlay>();
        var heal = new GameObject("Heal Ability").AddComponent<SpecialAbilityButton>();
        heal.LM = new GameObject("Level Manager").AddComponent<LevelManager>();
        heal.HealPlayerButton = new GameObject("HealPlayerButton");
        heal.HealPlayerButton.SetActive(false);
        heal.healthToHeal = 100;
        heal.pressRate = 10;
        var wave = new GameObject("Wave Attack");
        wave.AddComponent<Rigidbody2D>();
        wave.AddComponent<SpriteRenderer>();
        wave.AddComponent<WaveScript>().moveSpeed = 8;
    }

    /// <summary>Runs the scene for the seconds given, by default one full wave cycle.</summary>
    public static void Main(string[] args)
    {
        // With no argument the run lasts 200 simulated seconds; the invariant culture makes "2.5"
        // parse the same in every locale, and text that isn't a number throws a FormatException.
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 200f;
        Scene.Clear();
        BuildScene();
        var spawner = Object.FindObjectOfType<SpawnController>();
        var player = Object.FindObjectOfType<PlayerController>();
        var howTo = Object.FindObjectOfType<InGameHowToPlay>();
        // Keeps the button's GameObject rather than the component, because only its activeSelf
        // flag is watched below.
        var healButton = Object.FindObjectOfType<SpecialAbilityButton>().HealPlayerButton;
        // HashSet.Add returns false for a transform already seen, so each enemy is printed once,
        // on the first frame it appears.
        var enemies = new HashSet<Transform>();
        bool waveShown = true, healShown = true;
        while (Time.time < seconds)
        {
            Scene.RunFrame(0.02f);
            // Closing the screen after one second lets waves begin.
            if (Time.time >= 1f && !howTo.howToEnded)
            {
                howTo.EndHowTo();
                Console.WriteLine($"{Time.time,7:F2}s how-to-play screen closed");
            }
            // Only enemies parented under the spawner's transform are found here.
            foreach (Transform enemy in spawner.transform)
                if (enemies.Add(enemy))
                    Console.WriteLine($"{Time.time,7:F2}s {enemy.name,-15} spawnTimer {spawner.spawnTimer:F2}  moveSpeed {player.moveSpeed:F1}");
            // Prints only on a change of activeSelf, not on every frame.
            if (healShown != healButton.activeSelf)
            {
                healShown = healButton.activeSelf;
                Console.WriteLine($"{Time.time,7:F2}s heal button shown: {healShown}");
            }
            // Unity's GameObject.Find returns null when no active object has that name; clearing
            // waveShown keeps the message from repeating on later frames.
            if (waveShown && GameObject.Find("Wave Attack") == null)
            {
                waveShown = false;
                Console.WriteLine($"{Time.time,7:F2}s wave attack gone");
            }
        }
    }
}
