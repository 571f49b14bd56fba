/*
 * Gives the singleton instance of T the extra name Instant.
 */
using UnityEngine;

public class ISingleton<T> : MonoSingleton<T> where T : MonoBehaviour
{
    public static T Instant
    {
        get { return Instance; }
    }
}
