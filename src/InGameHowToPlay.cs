using UnityEngine;

/// <summary>
/// The how-to-play screen. SpawnController waits for howToEnded before any wave starts.
/// </summary>
public class InGameHowToPlay : MonoBehaviour
{
    public bool howToEnded;

    // Called by the screen's close button.
    public void EndHowTo()
    {
        howToEnded = true;
    }
}
