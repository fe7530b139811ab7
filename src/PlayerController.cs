using UnityEngine;

/// <summary>
/// The player. SpawnController raises moveSpeed by 0.1 as the waves go on.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public float moveSpeed;
}
