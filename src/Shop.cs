using UnityEngine;

/// <summary>
/// The shop where the healer is bought; SpecialAbilityButton reads the purchase from PlayerPrefs.
/// </summary>
public class Shop : MonoBehaviour
{
}
