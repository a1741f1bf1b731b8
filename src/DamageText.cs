/*
 * Shows a pooled damage number on the UI camera that rises for duration and then returns itself to
 * the pool. Show borrows an instance and sets it up, Update moves and times it, and Die gives it
 * back.
 */
using System;
using UnityEngine;

public class DamageText : MonoBehaviour
{
    public enum Type
    {
        None
    }
    public static string DamageTextFilePath = "Prefab/Effect/DamageText";

    private float dx;
    private float timer;
    public UILabel _uiLable;
    private string prefabPath;
    public float duration = 1f;

    private float upSpeed = 1f;

    private void Init(int damage, Vector3 pos)
    {
        this.timer = 0f;
        // Random.Range between -0 and 0 returns 0, so dx is 0 and the text only rises.
        this.dx = UnityEngine.Random.Range(-0f, 0f) / CameraManager.Instance.OrthographicSize;
        HudRoot.Instance.UICamera.transform.AttachChild(transform, true);
        this._uiLable.text = damage.ToString();
        pos.z = 0f;
        // Converts the world position into the UI camera's space: the camera's x is subtracted
        // only when it is positive, then the whole position is divided by the orthographic size.
        // Example: position x 12 and y 3, camera x 10 and size 5 give 0.4 and 0.6.
        if (CameraManager.Instance.Camera.transform.position.x > 0f)
            pos.x -= CameraManager.Instance.Camera.transform.position.x;
        pos /= CameraManager.Instance.OrthographicSize;
        this.transform.position = pos;
        this.transform.localScale = Vector3.one;
    }

    private void Update()
    {
        this.timer += Time.deltaTime;
        if (this.timer >= this.duration)
        {
            this.Die();
        }
        else
        {
            transform.Translate(dx * Time.deltaTime, upSpeed * Time.deltaTime, 0f);
        }
    }

    public void Die()
    {
        this.timer = 0f;
        PoolManager.Instance.ReturnResource(this.prefabPath, gameObject, true);
    }

    public static GameObject Show(int damage, Vector3 pos, DamageText.Type type, Color color)
    {
        GameObject go = null;
        DamageText damageText = null;
        if (type == Type.None)
        {
            go = PoolManager.Instance.BorrowResource(DamageText.DamageTextFilePath, 0, CacheResType.None, true);
            damageText = go.GetComponent<DamageText>();
            damageText.Init(damage, pos);
            damageText.prefabPath = DamageText.DamageTextFilePath;
        }
        damageText._uiLable.color = color; 
       return go; 
    }
}
