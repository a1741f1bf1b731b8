/*
 * Shows one lover's icon for its current happiness state, along with its bond level number.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoverItem : MonoBehaviour
{
    private LoveData _data;

    public LoveData Data
    {
        get { return this._data; }
    }

    public UI2DSprite IconSprite;
    public UI2DSprite Bg;
    public UILabel LoveLv;
    private int _likingLv;

    public void Init(LoveData data)
    {
        this._data = data;
        this.UpdateUI();
    }

    public void UpdateUI()
    {
        string spriteName = null;

        List<HappinessData> datas = DataManager.GetHappinessDatas(this._data.Id);
        int index = (int)ProxyUser.Instance.RecLogin.UserInfo.BeautyInfo[this._data.Id].Happiness;
        HappinessType happinessType = DataManager.GetHappinessType(this._data.Id, index);
        // The last entry matching the happiness type wins. With no match, spriteName stays null
        // and the path ends at the "/$Love/" folder.
        foreach (var match in datas)
        {
            if (match.HappinessType == happinessType)
            {
                spriteName = match.SpriteName;
            }
        }
        this.IconSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$Love/" + spriteName);
        this.IconSprite.MakePixelPerfect();

        var d = DataManager.LikingLvData;
        // Each level whose MinLikingValue is strictly below the liking overwrites _likingLv, so
        // the last passing entry wins. Example: with minimums 0, 100 and 300 and a liking of 150,
        // the id of the 100 row is chosen, while a liking of exactly 100 still selects the 0 row.
        // If no level passes, the earlier value stays.
        foreach (var item in d)
        {
            if ((int)ProxyUser.Instance.RecLogin.UserInfo.BeautyInfo[this._data.Id].Liking > item.MinLikingValue)
            {
                _likingLv = item.Id;
            }
        }
        this.LoveLv.text = this._likingLv.ToString();
    }
}
