/*
 * Spawns clones of CharObjs through on-screen buttons to measure load. Start hides the templates
 * and builds one clone list per template name; OnGUI draws a clear button and one spawn button per
 * template, each showing its clone count.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using DG.Tweening;



public class PerformanceTest : MonoBehaviour
{
    public List<GameObject> CharObjs;

    /// <summary>
    /// Keyed by template name, so templates that share a name share one list and one count.
    /// </summary>
    private Dictionary<string, List<GameObject>> _allChars;

    private UI2DSprite s;
    void Start()
    {
        _allChars = new Dictionary<string, List<GameObject>>();
        for (int i = 0; i < CharObjs.Count; i++ )
        {
            CharObjs[i].gameObject.SetActive(false);
            if (!_allChars.ContainsKey(CharObjs[i].name))
                _allChars.Add(CharObjs[i].name, new List<GameObject>());
        }
        // Loads a head texture and builds a sprite covering the whole texture, logging both.
        var tex = GameRunningData.Instance.Load("Textures/Head/YangGuo") as Texture2D;
        PG.PGDebug.LogError(tex.ToString());
        var sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0, 0));
        PG.PGDebug.LogError(sprite.name);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnGUI()
    {
        if(GUI.Button(new Rect(50, 50, 200, 80), "清除所有角色:"))
        {
            // Destroys every clone. Start then rebuilds empty lists, so the counts reset to zero,
            // and a collection is forced afterwards.
            foreach (List<GameObject> v1 in _allChars.Values)
                foreach (GameObject go in v1)
                    Destroy(go.gameObject);
            Start();
            Common.GCCollect();
        }

        for (int i = 0; i < CharObjs.Count; i++ )
        {
            // Buttons are stacked 100 px apart from y = 150, so template 2 sits at y = 350.
            if (GUI.Button(new Rect(50, 150 + 100 * i, 200, 80), "<<" + _allChars[CharObjs[i].name].Count + ">> 添加:" + CharObjs[i].name))
            {
                GameObject go = GameObject.Instantiate(CharObjs[i]);
                _allChars[CharObjs[i].name].Add(go);
                // Each clone lands at a random point with x in [-3.8, 3.8], y in [-2.5, 1] and z
                // in [-0.5, 0.5].
                go.transform.position = new Vector3(UnityEngine.Random.Range(-3.8f, 3.8f), UnityEngine.Random.Range(-2.5f, 1f), UnityEngine.Random.Range(-0.5f, 0.5f));
                go.gameObject.SetActive(true);
            }
        }
    }
}
