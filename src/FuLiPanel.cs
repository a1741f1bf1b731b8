/*
 * Shows a benefits entry that offers one randomly chosen unbought gift pack, with a random
 * character's head sprite. The entry hides itself when the gift system is locked or no pack is
 * left. A click opens the purchase HUD and then picks again.
 */
using UnityEngine;
using PG;
using System.Collections.Generic;

public class FuLiPanel : MonoBehaviour {

    public UI2DSprite CharacterSprite;

    private IList<int> _showGiftIds;
    private int _curGiftId;

    public void AddListener() {
    }

    public void ReleaseListener() {
    }

    private void Start() {
        this.UpdateUI();
    }

    public void UpdateUI() {
        if (!SystemUtil.IsUnlockSystem(SystemType.LiBaoSystem)) {
            this.gameObject.SetActive(false);
            return;
        }
        _showGiftIds = new List<int>();
        // Packs banned for the current app channel are excluded. Without small-amount payment, the
        // small-pay pack is banned as well.
        var banGiftIds = new List<int>();
        var channel = CallJavaManager.Instance.GetTDAppChannel();
        if (Common.BanLiBaoByChannels.ContainsKey(channel) && Common.BanLiBaoByChannels[channel] != null) {
            banGiftIds = Common.BanLiBaoByChannels[channel];
        }
        if (ConfigManager.Instance.HasSmallPointPay == false && !banGiftIds.Contains(Common.SmallPayGiftId)) {
            banGiftIds.Add(Common.SmallPayGiftId);
        }

        foreach (int giftId in Common.FuLiGiftIds) {
            // A stored flag of 0 (the default) means the pack has not been bought. Any other value
            // hides the pack.
            bool buyFlag = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.FU_LI_GIFT_BUY_FLAG + "_" + giftId, 0) == 0 ? false : true;
            if (false == buyFlag && !banGiftIds.Contains(giftId)) {
                _showGiftIds.Add(giftId);
            }
        }

        // Passed by ref, so the server-side control may filter or replace the list before the
        // emptiness check.
        Common.ServerControlSomeGiftBags(ref _showGiftIds);

        if (_showGiftIds.Count == 0) {
            this.gameObject.SetActive(false);
            return;
        }

        // Unity's integer Random.Range excludes the upper bound, so the index always falls inside
        // the list.
        _curGiftId = _showGiftIds[Random.Range(0, _showGiftIds.Count)];

        int cardId = DataManager.CardData[Random.Range(0, DataManager.CardData.Count)].Id;
        var skinId = DataManager.GetDefaultSkinData(cardId);

        var headName = skinId.ShortModelName;
        CharacterSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$QHead/Q_" + headName);
        // Falls back to a fixed head image when no sprite exists for the chosen character's model
        // name.
        if (CharacterSprite.sprite2D == null) {
            CharacterSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$QHead/Q_XiaoLongNv");
        }
        CharacterSprite.MakePixelPerfect();

    }

    public void Invoke_Click() {
        // Zero means UpdateUI never chose a pack, for example because the panel hid itself first.
        if (_curGiftId == 0) {
            return;
        }

        HudBuyGiftBag hud = HudManager.Instance.OpenHud(HudType.HudBuyGiftBag, true) as HudBuyGiftBag;
        hud.SetData(_curGiftId, false, false, null);
        // Re-runs the selection so a pack bought from the HUD stops showing. If nothing is left,
        // the panel hides itself.
        this.UpdateUI();
    }
}
