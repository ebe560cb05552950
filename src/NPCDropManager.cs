/*
 * Holds the drop level and kill bonus, reached through the static Instance set in Awake.
 */
using UnityEngine;

public class NPCDropManager : MonoBehaviour
{
    public static NPCDropManager Instance;

    public int Level;
    public int KillCountPlus;

    void Awake()
    {
        Instance = this;
    }
}
