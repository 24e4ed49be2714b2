/*
 * Destroys Fish-tagged objects entering this trigger, but only while the static CanClean flag,
 * shared by every cleaner, is set.
 */
using UnityEngine;

public class FishCleaner : MonoBehaviour
{

    public static bool CanClean;

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (CanClean && collision.tag == "Fish")
        {
            Destroy(collision.gameObject);
        }
    }
}
