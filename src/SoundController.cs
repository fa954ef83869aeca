using UnityEngine;

/// <summary>
/// The car's sound; the garage turns it off on the shown car.
/// </summary>
public class SoundController : MonoBehaviour
{
}
