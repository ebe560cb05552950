/*
 * Offers its window through a static Instance that Awake points at the newest panel.
 */
using UnityEngine;

public class RareBoxPanel : MonoBehaviour
{
    public static RareBoxPanel Instance;

    public GameObject Window;

    void Awake()
    {
        Instance = this;
    }
}
