using UnityEngine;

/// <summary>
/// Transform helpers for item roots, badge and star rows, and render layers.
/// </summary>
public static class TransformExtension
{
    /// <summary>
    /// Destroys every child object (Destroy takes effect at the end of the frame).
    /// </summary>
    public static void DestroyAllChild(this Transform root)
    {
        if (root == null)
        {
            return;
        }
        for (int i = root.childCount - 1; i >= 0; i--)
        {
            Object.Destroy(root.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Shows only the child at index; an index outside the children hides them all.
    /// </summary>
    public static void SetChildActive(this Transform root, int index)
    {
        if (root == null)
        {
            return;
        }
        for (int i = 0; i < root.childCount; i++)
        {
            root.GetChild(i).gameObject.SetActive(i == index);
        }
    }

    /// <summary>
    /// Shows only the child named name; a name no child has hides them all.
    /// </summary>
    public static void SetChildActive(this Transform root, string name)
    {
        if (root == null)
        {
            return;
        }
        for (int i = 0; i < root.childCount; i++)
        {
            Transform child = root.GetChild(i);
            child.gameObject.SetActive(child.name == name);
        }
    }

    /// <summary>
    /// Shows star children from startIndex on (3 stars from index 1 lights children 1-3) and hides
    /// the rest; children before startIndex are not stars.
    /// </summary>
    public static void SetChildActiveForStar(this Transform root, int star, int startIndex = 0)
    {
        if (root == null)
        {
            return;
        }
        for (int i = 0; i < root.childCount; i++)
        {
            root.GetChild(i).gameObject.SetActive(i >= startIndex && i < startIndex + star);
        }
    }

    /// <summary>
    /// Puts child under root; with resetLocal it sits at the root's origin, unrotated, at unit scale.
    /// </summary>
    public static void AttachChild(this Transform root, Transform child, bool resetLocal = true)
    {
        if (root == null || child == null)
        {
            return;
        }
        child.parent = root;
        if (resetLocal)
        {
            child.localPosition = Vector3.zero;
            child.localRotation = Quaternion.identity;
            child.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Puts the object, and with includeChildren all objects under it, on layer.
    /// </summary>
    public static void ChangeLayer(this Transform root, int layer, bool includeChildren = true)
    {
        if (root == null)
        {
            return;
        }
        root.gameObject.layer = layer;
        if (!includeChildren)
        {
            return;
        }
        for (int i = 0; i < root.childCount; i++)
        {
            ChangeLayer(root.GetChild(i), layer, true);
        }
    }
}
