/*
 * Adds to the tier badge a level-text sprite, loaded from the tier's Text folder by star count and
 * tinted by item quality. It is hidden while the badge is squashed and shown again with
 * ChangeEffect once the new tier is in.
 */
using DG.Tweening;
using UnityEngine;

public class JiFenShaiDuanWeiItem : DuanWeiItem
{
    public UI2DSprite DuanWeiLevelSprite;
    public PanelEffect ChangeEffect;

    public override void UpdateUI(ParagraphData data)
    {
        base.UpdateUI(data);
        this.DuanWeiLevelSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/DuanWei/$" + this.PARAGRAPH_TYPE.ToString() + "/Text/" + data.LevelStar, false);
        this.DuanWeiLevelSprite.MakePixelPerfect();
        this.DuanWeiLevelSprite.color = Common.SetIntegralDuanWeiLevelColor((int)data.ItemQuality);
    }

    public override void ChangeScaleToZeroFinish()
    {
        base.ChangeScaleToZeroFinish();
        this.DuanWeiLevelSprite.gameObject.SetActive(false);
    }

    public override void ChangeScaleZeroToNormalFinish()
    {
        base.ChangeScaleZeroToNormalFinish();
        // The base call has already committed _data and run ChangeFinish, which cleared the
        // callback, so the ChangeFinish fired by the effect below only logs.
        this._data = this._newData;
        this.DuanWeiLevelSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/DuanWei/$" + this.PARAGRAPH_TYPE.ToString() + "/Text/" + this._data.LevelStar, false);
        this.DuanWeiLevelSprite.MakePixelPerfect();
        this.DuanWeiLevelSprite.gameObject.SetActive(true);
        this.ChangeEffect.Do(0.2f, false, new TweenCallback(this.ChangeFinish), true, false);
    }
}
