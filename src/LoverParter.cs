/*
 * Marks one clickable part of a lover's figure. A click on a locked lover shows the unlock
 * condition through the HUD's tip, and a click on an unlocked lover is passed to its Lover for the
 * reaction animation. Init must run before any click, since the click reads the stored data.
 */
using UnityEngine;

[RequireComponent(typeof(UIEventTrigger))]
[RequireComponent(typeof(BoxCollider2D))]
[RequireComponent(typeof(UI2DSprite))]
[ExecuteInEditMode]
public class LoverParter : MonoBehaviour
{
    public LoverParterType LoverParterType;
    private Lover _lover;
    private UIEventTrigger _uiEventTrigger;
    private LoveData _data;
    private HudLove _manager;

    public void Init(HudLove manager, Lover lover, LoveData data)
    {
        this._manager = manager;
        this._lover = lover;
        this._data = data;
    }

    public void Invoke_Click()
    {
        // 何仙姑 is treated as unlocked here. For 黄蓉, or an array shorter than two, the click shows
        // no tip.
        if (!Common.UnlockLover(this._data.Id) && this._data.Id != (int)LoveIndex.何仙姑)
        {
            int[] ss = this._data.UnlockLikingValueArr;
            if (this._data.Id == (int)LoveIndex.黄蓉 || ss == null || ss.Length < 2)
            {
                return;
            }

            int loveId = ss[0];
            LoveData data = DataManager.LoveData.GetObject(loveId);

            string t = string.Empty;
            t += "攻略条件: ";
            if (data != null)
            {
                // This is the same text the unlock tip builds: element 0 names the lover whose
                // bond level is required, and element 1 gives that level.
                t += string.Format("[fee11b]{0}定情≥{1}级\n",
                    data.Name,
                    ss[1]
                    );
            }

            if (_data != null)
            {
                t += string.Format("                      玩家等级≥{0}级[-]",
                    this._data.UnlockUserLv);
            }

            this._manager.LoveTips.PlayTip(t);
            return;
        }

        // Reactions need the server's BeautyClothes value to be at least 1.
        if (ProxyUser.Instance.RecServerControl.SwitchControl.BeautyClothes >= 1)
        {
            this._lover.ClickLover(this);
        }
    }

    private void Update()
    {
        // In the editor, the trigger's click list is replaced with a single delegate to
        // Invoke_Click whenever the cached field is empty.
        if (this._uiEventTrigger == null && !Application.isPlaying)
        {
            this._uiEventTrigger = base.GetComponent<UIEventTrigger>();
            this._uiEventTrigger.onClick = new System.Collections.Generic.List<EventDelegate>();
            EventDelegate d = new EventDelegate(this, "Invoke_Click");
            this._uiEventTrigger.onClick.Add(d);
        }
    }
}
