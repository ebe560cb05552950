/*
 * Stores the last awoken spinner in a static field, with its reward sound.
 */
using UnityEngine;

public class LuckySpinManager : MonoBehaviour
{
    public static LuckySpinManager Instance;

    public AudioClip rewardSound;

    void Awake()
    {
        Instance = this;
    }
}
