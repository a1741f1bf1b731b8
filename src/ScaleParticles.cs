/*
 * Scales this object and its child particle systems by ScaleSize, relative to sizes recorded in
 * Awake. initialSizes is a flat list: each system's startSize, followed by its lengthScale and
 * velocityScale when it has a ParticleSystemRenderer. Update walks the children in the same order,
 * so it relies on the child set matching the one seen in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class ScaleParticles : MonoBehaviour
{
    public float ScaleSize = 1;
    private List<float> initialSizes = new List<float>();
    /// <summary>
    /// Starting at -1 makes the first Update apply the scale, unless ScaleSize is itself -1.
    /// </summary>
    private float _oldSize = -1;

    void Awake()
    {
        ParticleSystem[] ps = gameObject.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem p in ps)
        {
            initialSizes.Add(p.startSize);
            ParticleSystemRenderer r = p.GetComponent<ParticleSystemRenderer>();
            if (r)
            {
                initialSizes.Add(r.lengthScale);
                initialSizes.Add(r.velocityScale);
            }
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (ScaleSize != _oldSize)
        {
            gameObject.transform.localScale = new Vector3(ScaleSize, ScaleSize, ScaleSize);
            int i = 0;
            ParticleSystem[] ps = gameObject.GetComponentsInChildren<ParticleSystem>();
            foreach(ParticleSystem p in ps)
            {
                // Values always come from the recorded sizes, so changes do not compound. For
                // example, a recorded startSize of 0.5 with ScaleSize 2 gives 1.0, and then
                // ScaleSize 3 gives 1.5.
                p.startSize = initialSizes[i++] * ScaleSize;
                ParticleSystemRenderer r = p.GetComponent<ParticleSystemRenderer>();
                if (r)
                {
                    r.lengthScale = initialSizes[i++] * ScaleSize;
                    r.velocityScale = initialSizes[i++] * ScaleSize;
                }
            }
            _oldSize = ScaleSize;
        }
    }

}
