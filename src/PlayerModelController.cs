using UnityEngine;

/// <summary>
/// Marks the player model (yuhei); PlayerManager plays its legacy Animation.
/// </summary>
public class PlayerModelController : MonoBehaviour
{
}
