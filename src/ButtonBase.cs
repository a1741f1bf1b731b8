/*
 * Base component whose virtual Init does nothing; subclasses override it.
 */
using UnityEngine;
using DG.Tweening;

public class ButtonBase : MonoBehaviour
{
    public virtual void Init()
    {
    }
}
