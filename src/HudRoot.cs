/*
 * Publishes the most recently awakened instance through the static Instance field.
 */
using UnityEngine;

public class HudRoot : MonoBehaviour
{
    public Camera UICamera;

    public static HudRoot Instance;
    public AllHuds AllHuds;
    void Awake()
    {
        Instance = this;
    }
}
