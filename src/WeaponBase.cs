/*
 * Component that stores the WeaponData passed to Init and exposes it read-only.
 */
using UnityEngine;



public class WeaponBase : MonoBehaviour
{
    private WeaponData _data;


    public WeaponData Data
    {
        get
        {
            return _data;
        }
    }

    public void Init(WeaponData data)
    {
        _data = data;
    }
}
