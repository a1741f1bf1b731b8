/*
 * Shows one rank-tier badge, a sprite plus an award label coloured by item quality, and animates a
 * switch to new tier data. Change stores the new data and callback. When the icon name differs, it
 * squashes the badge's X scale to zero over 0.2 s; ChangeScaleToZeroFinish swaps the sprite and
 * label, then scales back over 0.2 s. ChangeScaleZeroToNormalFinish then commits _newData as _data
 * before ChangeFinish runs the callback once. Subclasses override these virtual steps to add stars
 * or level text.
 */
using DG.Tweening;
using PG;
using UnityEngine;

public class DuanWeiItem : MonoBehaviour
{
    public UI2DSprite DuanWeiSprite;
    public PARAGRAPH_TYPE PARAGRAPH_TYPE;
    public GameObject DuanWeiLblRoot;
    public UILabel DuanWeiLbl;
    /// <summary>
    /// Tier currently shown; it is null until UpdateUI runs, and Change does nothing while it is
    /// null, not even the callback.
    /// </summary>
    protected ParagraphData _data;
    protected Callback _changeCallback;
    protected ParagraphData _newData;

    public virtual void Init(bool showDuanWeiLbl)
    {
        this.DuanWeiLblRoot.SetActive(showDuanWeiLbl);
    }

    public virtual void UpdateUI(ParagraphData data)
    {
        this._data = data;
        // Sprite path is Textures/DuanWei/$<PARAGRAPH_TYPE>/<IconName>; MakePixelPerfect then
        // resizes the widget to the new sprite.
        this.DuanWeiSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/DuanWei/$" + this.PARAGRAPH_TYPE.ToString() + "/" + this._data.IconName, false);
        this.DuanWeiSprite.MakePixelPerfect();
        this.DuanWeiLbl.text = this._data.AwardName;
        this.DuanWeiLbl.color = Common.GetQualityColor(this._data.ItemQuality);
    }

    public virtual void Change(ParagraphData newData, Callback changeCallback = null)
    {
        if (this._data == null)
        {
            return;
        }
        this._newData = newData;
        this._changeCallback = changeCallback;
        // With the same icon the squash is skipped and the change commits at once; because the
        // method is virtual, subclass overrides still run on this path.
        if (this._newData.IconName == this._data.IconName)
        {
            this.ChangeScaleZeroToNormalFinish();
        }
        else
        {
            base.transform.DOScale(new Vector3(0f, 1f, 1f), 0.2f).OnComplete(new TweenCallback(this.ChangeScaleToZeroFinish));
        }
    }

    public virtual void ChangeScaleToZeroFinish()
    {
        this.DuanWeiSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/DuanWei/$" + this.PARAGRAPH_TYPE.ToString() + "/" + this._newData.IconName, false);
        this.DuanWeiSprite.MakePixelPerfect();
        this.DuanWeiLbl.text = this._newData.AwardName;
        this.DuanWeiLbl.color = Common.GetQualityColor(this._newData.ItemQuality);
        base.transform.DOScale(new Vector3(1f, 1f, 1f), 0.2f).OnComplete(new TweenCallback(this.ChangeScaleZeroToNormalFinish));
    }

    public virtual void ChangeScaleZeroToNormalFinish()
    {
        this.DuanWeiLbl.text = this._newData.AwardName;
        this.DuanWeiLbl.color = Common.GetQualityColor(this._newData.ItemQuality);
        this._data = this._newData;
        this.ChangeFinish();
    }

    public virtual void ChangeFinish()
    {
        if (this._changeCallback != null)
        {
            this._changeCallback();
            this._changeCallback = null;
        }
        PGDebug.LogError("ChangeFinish");
    }
}
