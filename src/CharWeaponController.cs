/*
 * Loads a character's weapon models and attaches them. Init equips the requested weapon id when it
 * differs from the current one, and falls back to the character's default weapon while no id is
 * set. EquipWeapon splits the model name on '|' and places one model under each weapon root, then
 * notifies the character. The last model created becomes Weapon, and Init stores an id only when
 * EquipWeapon returns true.
 */
using System;
using UnityEngine;
using System.Collections;

public class CharWeaponController
{
    private CharacterBase _character;
    private WeaponBase _weapon;
    private int _weaponId;
    private string _tempStr = string.Empty;

    public CharWeaponController()
    {

    }

    public WeaponBase Weapon
    {
        get { return _weapon; }
    }

    public int WeaponId
    {
        get { return _weaponId; }
    }

    public void Init(CharacterBase character, int weaponId = 0, bool needInitialize = false)
    {
        _character = character;

        if((weaponId != 0) && (_weaponId != weaponId) && EquipWeapon(DataManager.WeaponData.GetObject(weaponId, true), needInitialize)) _weaponId = weaponId;
        if (_weaponId == 0 && _character.CharacterData.DefaultWeapon != 0)
        {
            if(EquipWeapon(DataManager.WeaponData.GetObject(_character.CharacterData.DefaultWeapon, true))) _weaponId = _character.CharacterData.DefaultWeapon;
        }
    }

    public bool EquipWeapon(WeaponData data, bool needInitialize = false)
    {
        // Returns false and changes nothing when the same weapon is already equipped or the
        // character has no weapon roots.
        if (_weapon != null && _weapon.Data.Id == data.Id)
        {
            return false;
        }
        if ((_character.WeaponRoots == null) || (_character.WeaponRoots.Count == 0))
        {
            return false;
        }
        string[] strs = Util.GetStringArrayFromString(data.ModelName, '|');
        for (int i = 0; i < _character.WeaponRoots.Count; i++)
        {
            _character.WeaponRoots[i].DestroyAllChild();
            GameObject gObj = null;
            // Roots beyond the split names reuse the last name, so "a|b" on three roots loads a,
            // b, b.
            if (strs.Length >= i + 1)
            {
                gObj = GameRunningData.Instance.Load("Weapon/" + strs[i], CacheResType.None) as GameObject;
            }
            else
            {
                gObj = GameRunningData.Instance.Load("Weapon/" + strs[strs.Length - 1], CacheResType.None) as GameObject;
            }
            if (gObj != null)
            {
                WeaponBase weapon = GameObject.Instantiate(gObj.gameObject).GetComponent<WeaponBase>();
                // Cuts the instance name after the first '@' and keeps the '@' itself. A '@' at
                // index 0 leaves the name unchanged.
                int pos = weapon.name.IndexOf('@');
                if (pos > 0) weapon.name = weapon.name.Substring(0, pos + 1);
                weapon.Init(data);
                weapon.transform.parent = _character.WeaponRoots[i];
                weapon.transform.localScale = Vector3.one;
                weapon.transform.localPosition = Vector3.zero;
                weapon.transform.localEulerAngles = Vector3.zero;
                _weapon = weapon;
            }
        }
        // The Animator stays disabled until the coroutine below toggles the GameObject off and on
        // at end of frame and then enables it again.
        if (needInitialize)
        {
            _character.AnimaCtrl.Animator.enabled = false;
            GameRunningData.Instance.StartCoroutine(RestartAtEndOfFrame());
        }
        _character.OnEquipWeapon(data.Id);
        return true;
    }

    private IEnumerator RestartAtEndOfFrame()
    {
        yield return new WaitForEndOfFrame();
        _character.gameObject.SetActive(false);
        _character.gameObject.SetActive(true);
        _character.AnimaCtrl.Animator.enabled = true;
    }
}
