using UnityEngine;

/// <summary>
/// Referenced by ButtonScript's inspector field only.
/// </summary>
public class FishController : MonoBehaviour
{
}
