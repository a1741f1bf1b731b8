/*
 * Shows the reward for the highest wave the player has passed, taken from the layer table row
 * whose id is PassedLayer, and claims it on close. OpenPanel fills and shows the panel. ClosePanel
 * hides it, sends the first-pass claim (whose callback clears NeedPopFirstPassUI on both save
 * copies) and sets NeedPopNext on the HudRoyalDuel given to Init.
 */
using UnityEngine;

public class RoyalDuelFirstPassPanel : MonoBehaviour
{
    //根节点
    public Callback CloseCallback;
    public Transform ItemsRoot;
    //奖励
    public UILabel BoTimes;
    public PanelEffect PanelEffect;
    //manager
    private HudRoyalDuel _manager;
    //宽度
    public float Wight = 80f;
    public void Init(HudRoyalDuel manager)
    {
        _manager = manager;
    }
    public void UpdateUI()
    {
        RoyalDuelSaveInfo info = Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo;
        string _preFix = Common.GetStandardUIColorPrefix(ColorUseType.BROWN_TEXT);
        string _preFix2 = Common.GetStandardUIColorPrefix(ColorUseType.RED_TEXT);
        // The text uses inline colour tags: the brown prefix starts the line, the red prefix
        // colours the wave number, and [-] ends that red span so the last word goes back to brown.
        BoTimes.text = string.Format("{0}守卫{1}{2}[-]波", _preFix, _preFix2, info.PassedLayer);
        // PassedLayer is cast to int and used as the row id; with no row, the label stays set but
        // no icons are made.
        RoyalDuelLayerData Layerdata = DataManager.RoyalDuelLayerData.GetObject((int)info.PassedLayer);
        if (Layerdata == null) return;
        string[] items = Util.GetStringArrayFromString(Layerdata.Awards, '|');
        if (items == null) return;
        for (int i = 0; i < items.Length; i++)
        {
            // Same parsing and index-based layout as the settlement panel: only entries of exactly
            // two integers (item id;count) get an icon.
            int[] arrayArray = Util.GetIntArrayFromString(items[i], ';');
            if (arrayArray == null || arrayArray.Length != 2)
                continue;
            NewItem item = UnityEngine.Object.Instantiate(PrefabLoader.Instance.NewItemPrefab);
            item.m_alignment = AlignMentType.OnlyPicAndNum;
            item.Init(arrayArray[0], arrayArray[1], false, true, false);
            item.transform.parent = ItemsRoot;
            item.transform.localScale = Vector3.one * 1.5f;
            //控制位置
            if (items.Length % 2 == 0)
            {
                if ((i + 1) % 2 == 0)
                    item.transform.localPosition = new Vector3((i + 1) / 2 * Wight, 0, 0);
                else
                    item.transform.localPosition = new Vector3(-(i + 1) * Wight, 0, 0);
            }
            else
            {
                if ((i + 1) % 2 == 0)
                    item.transform.localPosition = new Vector3(-i * Wight, 0, 0);
                else
                    item.transform.localPosition = new Vector3((i / 2) * Wight, 0, 0);
            }
        }
    }
    public void OpenPanel(Callback callback = null)
    {
        PanelEffect.Do();
        CloseCallback = callback;
        gameObject.gameObject.SetActive(true);
        UpdateUI();
    }
    public void GetAwardsCallback()
    {
        //一点表现都没有
        Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.NeedPopFirstPassUI = false;
        Singleton<ProxyRoyalDuel>.Instance.WebRoyalDuelSaveInfo.NeedPopFirstPassUI = false;
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
    }
    /// <summary>
    /// The claim request is sent on every close, before the caller's callback runs and before the
    /// manager is told to pop the next panel.
    /// </summary>
    public void ClosePanel()
    {
        gameObject.SetActive(false);
        Singleton<ProxyRoyalDuel>.Instance.ReqGetFirstPassRewards(new Callback(GetAwardsCallback));
        if (CloseCallback != null) CloseCallback();
        _manager.NeedPopNext = true;
    }


}
