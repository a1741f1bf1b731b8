/*
 * Holds an inspector-assigned list of shaders and has no behaviour of its own.
 */
using System.Collections.Generic;
using UnityEngine;


public class ShaderPreLoad : MonoBehaviour
{
    [SerializeField]
    protected List<Shader> cachedShaderLst;
}
