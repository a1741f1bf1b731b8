/*
 * Component that exposes a HudType field in the inspector; its Start and Update bodies are empty.
 */
using UnityEngine;

public class HudTest : MonoBehaviour
{
    public HudType HudType;

    void Start() 
    {
        
    }

    void Update()
    {
    }
}
