/*
 * Shifts the sorting order of every sprite renderer and RendererLayer under a root while keeping
 * their relative order. SetLayer always adds to the orders saved by Init, not to the current ones,
 * so calling SetLayer(5) twice gives base+5 rather than base+10.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Raises the draw order of everything under an object: Init records the sorting orders of its
/// sprite renderers and renderer layers, SetLayer puts each at its recorded order plus addLayer.
/// </summary>
public class GameObjectLayer
{
    /// <summary>
    /// Each component list runs parallel to the order list after it, so index i of one matches
    /// index i of the other.
    /// </summary>
    private readonly List<SpriteRenderer> _spriteRenderers = new List<SpriteRenderer>();
    private readonly List<int> _spriteRendererOrders = new List<int>();
    private readonly List<RendererLayer> _rendererLayers = new List<RendererLayer>();
    private readonly List<int> _rendererLayerOrders = new List<int>();

    public void Init(GameObject root)
    {
        // Clearing first lets Init be called again for another root, and a null root leaves
        // SetLayer with nothing to change.
        _spriteRenderers.Clear();
        _spriteRendererOrders.Clear();
        _rendererLayers.Clear();
        _rendererLayerOrders.Clear();
        if (root == null)
        {
            return;
        }
        // Passing true also collects inactive children, so objects hidden at Init time are still
        // shifted later.
        foreach (SpriteRenderer item in root.GetComponentsInChildren<SpriteRenderer>(true))
        {
            _spriteRenderers.Add(item);
            _spriteRendererOrders.Add(item.sortingOrder);
        }
        foreach (RendererLayer item in root.GetComponentsInChildren<RendererLayer>(true))
        {
            _rendererLayers.Add(item);
            _rendererLayerOrders.Add(item.sortingOrder);
        }
    }

    public void SetLayer(int addLayer)
    {
        for (int i = 0; i < _spriteRenderers.Count; i++)
        {
            // Components destroyed after Init compare equal to null in Unity and are skipped.
            if (_spriteRenderers[i] != null)
            {
                _spriteRenderers[i].sortingOrder = _spriteRendererOrders[i] + addLayer;
            }
        }
        for (int i = 0; i < _rendererLayers.Count; i++)
        {
            if (_rendererLayers[i] != null)
            {
                _rendererLayers[i].sortingOrder = _rendererLayerOrders[i] + addLayer;
            }
        }
    }
}
