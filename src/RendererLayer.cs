/*
 * Forces the sorting layer and order of every renderer on child particle systems to the configured
 * values, in edit mode as well as play mode. Start can switch those values by the loaded scene
 * name. Update collects the renderers and then writes only the values that differ.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class RendererLayer : MonoBehaviour {

    [SerializeField]
    public string sortingLayerName = "UI";
    [SerializeField]
    public int sortingOrder = 50;

    private List<Renderer> _renderer;
    ParticleSystem[] _ps;
    public bool m_NeedChangeWithScene ; 
    public int m_BattleSortingOrder;
	// Use this for initialization
	void Start () {
        // Scene-based overrides apply only when this flag is set. Scenes other than "Level" and
        // "Test" keep the inspector values.
        if (!m_NeedChangeWithScene)
        {
            return;
        }
        string _str = Application.loadedLevelName;
        if (_str.Equals("Level"))
        {
            sortingLayerName = "UI";
        }
        if (_str.Equals("Test"))
        {
            sortingLayerName = "Characters";
            sortingOrder = m_BattleSortingOrder;
        }
	}
	// Update is called once per frame
	void Update () {
	
        // In the editor outside play mode, renderers are collected again every frame, so newly
        // added children are picked up. In play mode they are collected only while the list is
        // empty.
        if(Application.isEditor && !Application.isPlaying)
        {
            GetRenderers();
        }
        else if (_renderer == null || _renderer.Count == 0)
        {
            GetRenderers();
        }

        if (Application.isPlaying)
        {
            // In play mode, values are applied only on frames 15, 30, 45 and so on. In edit mode
            // they are applied on every Update.
            if(Time.frameCount % 15 != 0)
            {
                return;
            }
        }

        if (_renderer != null)
        {
            for (int i = 0; i < _renderer.Count; i++)
            {

                if (_renderer[i].sortingOrder != sortingOrder)
                {
                    _renderer[i].sortingOrder = sortingOrder;
                }

                if (_renderer[i].sortingLayerName != sortingLayerName)
                {
                    _renderer[i].sortingLayerName = sortingLayerName;
                }

            }
        }
	}

    Renderer _tempRenderer;
    public void GetRenderers()
    {
        _renderer = new List<Renderer>();
        // Passing true includes inactive children, so their renderers are set before they are
        // shown.
        _ps = gameObject.GetComponentsInChildren<ParticleSystem>(true);

        if (_ps == null)
        {
            return;
        }

        for (int i = 0; i < _ps.Length; i++)
        {
            _tempRenderer = _ps[i].GetComponent<Renderer>();
            if (_tempRenderer != null)
            {
                _renderer.Add(_tempRenderer);
            }
        }
    }

   
}
