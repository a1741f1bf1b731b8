/*
 * Holds inspector-assigned effect Animator and path arrays and has no behaviour.
 */
using UnityEngine;

public class FxAnimCacheBase : MonoBehaviour
{

    public Animator[] m_FxAnimArr;
    public string[] m_FxAnimPathArr;

}
