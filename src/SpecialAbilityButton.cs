/*
 * Shows a heal button when a stored purchase flag is 1 and heals the player through LevelManager,
 * at most once per pressRate seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpecialAbilityButton : MonoBehaviour
{
	Shop shop;
    public float pressRate;
	private float nextPress;
	public LevelManager LM;
    public GameObject HealPlayerButton;
    public int healthToHeal;
    int healerBought;
    private void Start()
    {
        PlayerPrefs.GetInt("HealerBought");
        // Read once, so a purchase made while this scene runs does not show the button until Start
        // runs again.
        healerBought = PlayerPrefs.GetInt("HealerBought");
        
    }

    private void Update()
    {
        if (healerBought == 1)
        {
            HealPlayerButton.SetActive(true);
        }
    }

    public void Heal()
    {
        // Presses during the cooldown while below max health do nothing.
        if (Time.time > nextPress && LM.playerHealthCount < LM.playerMaxHealth)
        {
        nextPress = Time.time + pressRate;
        LM.HealPlayer(healthToHeal);
        print("you're healed by 100 hp");
        print(LM.playerHealthCount);
        }
        else if (LM.playerHealthCount >= LM.playerMaxHealth)
        {
            LM.playerHealthCount = LM.playerMaxHealth;
            print("you're at max health");
        }

    }
}
