using UnityEngine;

/// <summary>
/// Referenced by CharacterScript's inspector field only.
/// </summary>
public class RotatingBar : MonoBehaviour
{
}
