/*
 * Panel that keeps one accessory's saved info given through SetData and hides itself on close.
 */
using UnityEngine;

public class AccessoryQuenchDetailPanel : MonoBehaviour {
    private AccessorySavaInfo _AccessoryData;

    public void SetData(AccessorySavaInfo _AcceData) {
        this._AccessoryData = _AcceData;
    }

    public void ClosePanel() {
        gameObject.SetActive(false);
    }
}
