using UnityEngine;

/// <summary>
/// An orb in the bubble's path: a negative value lowers the bubble's power, a positive one raises it.
/// </summary>
public class OrbScript : MonoBehaviour
{
    public int value;

    // Takes the orb out of play once the bubble has touched it.
    public void explode()
    {
        Destroy(gameObject);
    }
}
