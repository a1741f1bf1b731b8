using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Captures the original sorting orders of all sprite and renderer-layer children, inactive ones
/// included, so the icon can be raised above other UI by an offset.
/// </summary>
public class WuXueIcon : MonoBehaviour 
{
	public GameObject FxRoot;

	private bool _init;
	private List<SpriteRenderer> _allSpriteRenderers;
	private List<int> _allSpriteRenderersOldLayerValue;

	private List<RendererLayer> _allRendererLayers;
	private List<int> _allRendererLayersOldLayerValue;

	public void Init()
	{
		// Captures only once, so later calls reuse the first snapshot.
		if (_init)
		{
			return;
		}
		_allSpriteRenderers = new List<SpriteRenderer>();
		_allSpriteRenderersOldLayerValue = new List<int>();
		_allRendererLayers = new List<RendererLayer>();
		_allRendererLayersOldLayerValue = new List<int>();

		// Each order list is filled in the same order as its renderer list, so index i matches in
		// SetLayer.
		_allSpriteRenderers = GetComponentsInChildren<SpriteRenderer>(true).ToDynList();
		_allRendererLayers = GetComponentsInChildren<RendererLayer>(true).ToDynList();
		if (_allSpriteRenderers != null)
		{
			foreach (var item in _allSpriteRenderers)
			{
				_allSpriteRenderersOldLayerValue.Add(item.sortingOrder);
			}
		}
		if (_allRendererLayers != null)
		{
			foreach (var item in _allRendererLayers)
			{
				_allRendererLayersOldLayerValue.Add(item.sortingOrder);
			}
		}
		_init = true;
	}

	public void SetLayer(int addLayer)
	{
		Init();
		if (_allSpriteRenderers != null)
		{
			for (int i = 0; i < _allSpriteRenderers.Count; i++)
			{
				// The offset is applied to the saved base rather than the current value, so calls
				// do not add up. Example: base 5, SetLayer(10) gives 15, then SetLayer(3) gives 8.
				_allSpriteRenderers[i].sortingOrder = _allSpriteRenderersOldLayerValue[i] + addLayer;
			}
		}

		if (_allRendererLayers != null)
		{
			for (int i = 0; i < _allRendererLayers.Count; i++)
			{
				_allRendererLayers[i].sortingOrder = _allRendererLayersOldLayerValue[i] + addLayer;
			}
		}
	}

	public void SetColor(Color color)
	{
		// Does not call Init, so it has no effect until Init or SetLayer has run.
		if (_allSpriteRenderers != null)
		{
			for (int i = 0; i < _allSpriteRenderers.Count; i++)
			{
				_allSpriteRenderers[i].color = color;
			}
		}
	}
}
