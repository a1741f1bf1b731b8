/*
 * Panel whose constructor, Init and UpdateUI all have empty bodies.
 */
using UnityEngine;
using DG.Tweening;

public class RiChangPanel : MonoBehaviour
{

    public RiChangPanel()
    {
        
    }
    public void Init(HudHuoDong manager)
    {

    }

    public void UpdateUI()
    {
       
    }

   
}
