using UnityEngine;

/// <summary>
/// Marks the player's plane; EnemyDead scores a kill only when the killer has one.
/// </summary>
public class PlayerManager : MonoBehaviour {
}
