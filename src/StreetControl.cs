/*
 * Builds and runs the backdrop of the fight scene. CreateStreet makes a new Street object under
 * this node, destroys the previous one if it is still a child here, and fills it from the
 * StreetData rows of the street's original id and from the StaticStreetData rows; the first music
 * name found is played. Each frame, Update advances any colour fade over the street's sprites and
 * moves the dynamic layers. Instance points to the last awakened object and is cleared only by
 * that object.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战斗场景的街景控制（Test 场景中的物体）：按 StreetData 逐层摆放街景物件、按 StaticStreetData 摆放固定物件，
/// 替换旧街景并播放街景音乐；动态层的物件自己移动（MoveSelf）或随镜头做视差移动；绝学时渐变街景颜色。
/// </summary>
public class StreetControl : MonoBehaviour
{
    public static StreetControl Instance;

    /// <summary>
    /// One dynamic StreetData row with the items made for it; a row that produced no items is not
    /// kept.
    /// </summary>
    private class MovingLayer
    {
        public StreetData Data;
        public List<Transform> Items = new List<Transform>();
    }

    private Street _curStreet;
    private List<MovingLayer> _movingLayers = new List<MovingLayer>();
    /// <summary>
    /// The camera x of the previous frame, so that parallax moves by the camera's change and not by
    /// its position.
    /// </summary>
    private float _lastCameraX;

    private bool _changingColor;
    private Color _fromColor;
    private Color _toColor;
    private float _colorDuration;
    private float _colorTiming;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// 创建街景。playMusic 为真时播放街景配置的音乐；dynamic 为假时不生成动态（移动）层。
    /// 仍挂在本节点下的旧街景会被销毁（被拿走的街景，如关卡编辑器里的，不动）。
    /// </summary>
    public Street CreateStreet(bool playMusic, int streetId, bool dynamic = true)
    {
        if (_curStreet != null && _curStreet.transform.parent == transform)
        {
            Destroy(_curStreet.gameObject);
        }
        // Layers of the old street and any fade in progress are dropped before the new street is
        // built.
        _changingColor = false;
        _movingLayers.Clear();

        GameObject go = new GameObject("Street_" + streetId);
        go.transform.parent = transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        Street street = go.AddComponent<Street>();
        street.StreetId = streetId;
        _curStreet = street;

        string music = BuildStreet(street, streetId, dynamic);
        if (CameraManager.Instance != null && CameraManager.Instance.Camera != null)
        {
            // Taking the camera x now keeps the first parallax step from jumping by the distance
            // the camera moved since the last street.
            _lastCameraX = CameraManager.Instance.Camera.transform.position.x;
        }

        if (playMusic && !string.IsNullOrEmpty(music))
        {
            // A name without '/' is taken from the Music folder, so "battle1" plays
            // "Music/battle1", while "Bgm/x" is used as given.
            AudioManager.Instance.PlayMusic(music.Contains("/") ? music : "Music/" + music);
        }
        return street;
    }

    // 摆放街景物件，返回街景音乐
    private string BuildStreet(Street street, int streetId, bool dynamic)
    {
        string music = string.Empty;
        // Rows are matched on the original id from Util.GetOriginalID; the static objects below
        // accept either the given id or the original id.
        int originalId = Util.GetOriginalID(streetId);
        foreach (StreetData data in DataManager.StreetDatas)
        {
            if (data.StreetId != originalId)
            {
                continue;
            }
            if (string.IsNullOrEmpty(music) && !string.IsNullOrEmpty(data.Music))
            {
                music = data.Music;
            }
            // Dynamic rows are skipped when dynamic is false, but their music has already counted.
            if (data.IsDynamic && !dynamic)
            {
                continue;
            }
            MovingLayer layer = new MovingLayer();
            layer.Data = data;
            float x = data.InitX;
            // Items step right from InitX by a random spacing each time; for example, InitX 0, 3
            // items and spacing 5–10 give x values 0, then 5–10, then 10–20, each at a random y
            // between MinY and MaxY.
            for (int i = 0; i < data.InitGenerates; i++)
            {
                Transform item = CreateItem(street.transform, data.Prefab, new Vector3(x, Random.Range(data.MinY, data.MaxY), 0));
                if (item != null)
                {
                    layer.Items.Add(item);
                }
                x += Random.Range(data.MinSpacing, data.MaxSpacing);
            }
            if (data.IsDynamic && layer.Items.Count > 0)
            {
                _movingLayers.Add(layer);
            }
        }

        // 固定物件：StreetObjId 对应 StreetData 的 Id
        foreach (StaticStreetData staticData in DataManager.StaticStreetData)
        {
            if (staticData.StreetId != streetId && staticData.StreetId != originalId)
            {
                continue;
            }
            // The static row refers to a StreetData Id, which is used here only for its prefab;
            // rows whose Id is not found are skipped.
            StreetData objData = Ex.GetObject(DataManager.StreetDatas, staticData.StreetObjId);
            if (objData != null)
            {
                CreateItem(street.transform, objData.Prefab, new Vector3(staticData.SpawnX, staticData.SpawnY, 0));
            }
        }
        return music;
    }

    private Transform CreateItem(Transform parent, string prefab, Vector3 localPos)
    {
        if (string.IsNullOrEmpty(prefab))
        {
            return null;
        }
        // Prefabs load from the Model resource folder under "$Street"; a missing asset or one that
        // is not a GameObject gives null, and the item is skipped.
        GameObject asset = GameRunningData.Instance.Load(ResourceType.Model + "/$Street/" + prefab, CacheResType.None) as GameObject;
        if (asset == null)
        {
            return null;
        }
        GameObject go = Instantiate(asset);
        go.name = prefab;
        go.transform.parent = parent;
        go.transform.localPosition = localPos;
        return go.transform;
    }

    /// <summary>
    /// 在 duration 秒内把街景颜色从 from 渐变到 to（不受时间缩放影响）。
    /// </summary>
    public void ChangeStreetColor(Color from, Color to, float duration)
    {
        if (_curStreet == null)
        {
            return;
        }
        // A zero or negative duration sets the end colour at once, which avoids a division by zero
        // in Update.
        if (duration <= 0)
        {
            _changingColor = false;
            SetStreetColor(to);
            return;
        }
        _fromColor = from;
        _toColor = to;
        _colorDuration = duration;
        _colorTiming = 0;
        _changingColor = true;
        SetStreetColor(from);
    }

    private void SetStreetColor(Color color)
    {
        // Inactive children are included, so sprites that are shown later also carry the colour.
        SpriteRenderer[] renderers = _curStreet.GetComponentsInChildren<SpriteRenderer>(true);
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].color = color;
        }
    }

    void Update()
    {
        if (_curStreet == null)
        {
            return;
        }
        if (_changingColor)
        {
            // Unscaled time keeps the fade running while the game is slowed or paused.
            _colorTiming += Time.unscaledDeltaTime;
            float t = Mathf.Clamp01(_colorTiming / _colorDuration);
            SetStreetColor(Color.Lerp(_fromColor, _toColor, t));
            if (t >= 1)
            {
                _changingColor = false;
            }
        }
        MoveLayers();
    }

    private void MoveLayers()
    {
        if (_movingLayers.Count == 0)
        {
            return;
        }
        float cameraDeltaX = 0;
        if (CameraManager.Instance != null && CameraManager.Instance.Camera != null)
        {
            float cameraX = CameraManager.Instance.Camera.transform.position.x;
            cameraDeltaX = cameraX - _lastCameraX;
            _lastCameraX = cameraX;
        }
        for (int i = 0; i < _movingLayers.Count; i++)
        {
            StreetData data = _movingLayers[i].Data;
            // MoveSelf layers drift at MoveSpeed and MoveSpeedY units per second; other layers
            // move by MoveSpeed times the camera's x change, so a speed of 0.5 with the camera
            // moving +2 moves the items +1.
            Vector3 move = data.MoveSelf
                ? new Vector3(data.MoveSpeed, data.MoveSpeedY, 0) * Time.deltaTime
                : new Vector3(cameraDeltaX * data.MoveSpeed, 0, 0);
            List<Transform> items = _movingLayers[i].Items;
            for (int j = 0; j < items.Count; j++)
            {
                if (items[j] != null)
                {
                    items[j].localPosition += move;
                }
            }
        }
    }
}
