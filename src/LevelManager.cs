using UnityEngine;

/// <summary>
/// Holds the player's health, which SpecialAbilityButton heals.
/// </summary>
public class LevelManager : MonoBehaviour
{
    public int playerHealthCount;
    public int playerMaxHealth = 1000;

    public void HealPlayer(int amount)
    {
        playerHealthCount += amount;
    }
}
