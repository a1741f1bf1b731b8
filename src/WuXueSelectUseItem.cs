/*
 * One entry in the grid of all martial arts, showing the art's icon, name, level, lock state and
 * equip state. Invoke_Use checks the lock state, the equip limit and ownership before sending an
 * equip or unequip request.
 */
using UnityEngine;

public class WuXueSelectUseItem : MonoBehaviour
{
    private WuGongData _wuGongData;
    public UI2DSprite IconSprite;
    public UI2DSprite IconBgSprite;

    public GameObject HasEquipRoot;
    public GameObject NoEquipRoot;

    public GameObject LockFlag;
    public GameObject UnLockFlag;

    public UILabel WuGongNameLbl;
    public UILabel WuGongLvLbl;

    private bool _using;
    private int _index;
    private int _lv;

    public void Init()
    {

    }

    /// <summary>
    /// If the id matches no data row, the method returns before any UI is touched, but the other
    /// fields are still overwritten.
    /// </summary>
    public void SetData(int wuGongId, bool use, int index, int lv)
    {
        _wuGongData = Ex.GetObject(DataManager.WuGongData, wuGongId);
        _using = use;
        _index = index;
        _lv = lv;

        if (_wuGongData == null)
        {
            return;
        }

        HasEquipRoot.SetActive(false);
        NoEquipRoot.SetActive(false);

        UpdateUI();
    }

    public void UpdateUI()
    {
        IconSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/WuGong/$Icon/" + _wuGongData.ShortIconName); ;

        // Step 0 counts as locked: black tint and both equip markers hidden.
        if (_wuGongData.Step == 0)
        {
            LockFlag.SetActive(true);
            UnLockFlag.SetActive(false);

            HasEquipRoot.SetActive(false);
            NoEquipRoot.SetActive(false);

            IconSprite.color = Color.black;
            IconBgSprite.color = Color.black;
        }
        else
        {
            LockFlag.SetActive(false);
            UnLockFlag.SetActive(true);

            IconSprite.color = Color.white;
            IconBgSprite.color = Color.white;
        }

        // The in-use marker always shows when the art is used. The not-equipped marker shows only
        // if the entry is unlocked, which is read from the LockFlag state set just above.
        if (_using)
        {
            HasEquipRoot.SetActive(true);
            NoEquipRoot.SetActive(false);
        }
        else
        {
            HasEquipRoot.SetActive(false);
            if (!LockFlag.active)
            {
                NoEquipRoot.SetActive(true);
            }
        }

        WuGongNameLbl.text = _wuGongData.Name;
        WuGongLvLbl.text = "LV" + _lv.ToString();
    }

    public void Invoke_Use()
    {
        if (_wuGongData.Step == 0)
        {
            AudioManager.PlaySound(AudioManager.ErroTipsPath, 0.1f, 1);
            HudTips.Instance.PlayTip("绝学还未解锁", 1f, 0f);
            return;
        }


        // Equipping a new art with three already equipped only plays a select sound, while an
        // already used art can still be unequipped.
        if (ProxyUser.Instance.RecLogin.UserInfo.EquipedWuGong.Count >= 3 && !_using)
        {
            AudioManager.PlaySound(AudioManager.SelectFilePath_1, 0.1f, 1f);
            return;
        }

        // The player must hold this art at a level above 0.
        if (!ProxyUser.Instance.RecLogin.UserInfo.WuGong.ContainsKey(_wuGongData.Id) || ProxyUser.Instance.RecLogin.UserInfo.WuGong[_wuGongData.Id] <= 0)
        {
            AudioManager.PlaySound(AudioManager.ErroTipsPath, 0.1f, 1);
            HudTips.Instance.PlayTip("绝学还未解锁", 1f, 0f);
            return;
        }

        // Sends !_using, so this requests equip for an unused art and unequip for a used one.
        ProxyUser.Instance.ReqWuGongChange(_wuGongData.Id, !_using);
    }


}
