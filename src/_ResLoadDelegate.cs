/*
 * Callback type that receives the load parameters and the loaded UnityEngine Object.
 */
using UnityEngine;

public delegate void ResLoadDelegate(ResLoadParams _param, Object _obj);
