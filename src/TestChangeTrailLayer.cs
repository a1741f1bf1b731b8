/*
 * Puts every trail under this object onto a chosen sorting layer and order, so the trails draw in
 * that order among other renderers.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class TestChangeTrailLayer : MonoBehaviour
{
    public string sortingLayerName = "UI";
    /// <summary>
    /// Defaults to order 151 on the UI layer.
    /// </summary>
    public int sortingOrder = 151;

    private TrailRenderer[] m_TrailArr;
    List<Renderer> m_RenderList = new List<Renderer>();

    // Use this for initialization
    void Start()
    {
        // Passing true also collects trails on inactive children.
        m_TrailArr = this.GetComponentsInChildren<TrailRenderer>(true);
        if(m_TrailArr != null)
        {
            Renderer render;
            for (int i = 0, length = m_TrailArr.Length; i < length; ++i)
            {
                render = m_TrailArr[i].GetComponent<Renderer>();
                if(render != null)
                {
                    m_RenderList.Add(render);
                }
            }
        }
        if(m_RenderList != null)
        {
            // Applied once at Start; trails added later keep their own sorting.
            for (int i = 0, length = m_RenderList.Count; i < length; ++i)
            {
                m_RenderList[i].sortingLayerName = sortingLayerName;
                m_RenderList[i].sortingOrder = sortingOrder;
            }

        }
    }
}
