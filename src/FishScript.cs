using UnityEngine;

/// <summary>
/// A fish prefab's price, and whether it hangs on the bait.
/// </summary>
public class FishScript : MonoBehaviour
{
    public int price;
    public bool baited;
}
