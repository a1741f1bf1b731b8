/*
 * Prepares and plays a skill animation UI. Init moves the object to the given layer through
 * GameObjectLayer, sets every animator's speed, and shows MaskObj except in the Level scene. Play
 * then starts the "Animation" state on each animator.
 */
using System.Collections.Generic;
using UnityEngine;

public class UltralSkillUI : MonoBehaviour
{
    private GameObjectLayer _objLayer;
    public GameObject MaskObj;
    public List<Animator> Animators;

    public void Init(int addLayer, float speed = 1f)
    {
        _objLayer = new GameObjectLayer();
        _objLayer.Init(gameObject);
        _objLayer.SetLayer(addLayer);
        for (int i = 0; i < Animators.Count; i++)
        {
            Animators[i].speed = speed;
        }

        if (Application.loadedLevelName == SceneName.Level.ToString())
        {
            if (MaskObj != null)
            {
                MaskObj.SetActive(false);
            }
        }
        else if (MaskObj != null)
        {
            MaskObj.SetActive(true);
        }
    }

    public void Play()
    {
        for (int i = 0; i < Animators.Count; i++)
        {
            Animators[i].Play("Animation");
        }
    }
}
