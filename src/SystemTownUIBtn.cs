/*
 * Shows a town building on the world map in one of several lock stages. SetData reads the unlock
 * state as the entry button does, then UpdateUI spawns a CreatingTown overlay under TownRoot while
 * locked. It picks the overlay's mode from how this system's unlock level compares with the
 * player's next adventure level and with the other map systems. UpdateTownDisplay then tints the
 * sprites and toggles the unlock-only objects and animators to match.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

//大世界本地系统界面
public class SystemTownUIBtn : SystemUIBtnBase
{
    /// <summary>
    /// Created at most once and reused; hidden rather than destroyed once unlocked.
    /// </summary>
    private CreatingTown _creatingTown;
    private bool _unlock;
    //初始图片
    public List<UI2DSprite> TownSprites;
    //require关闭
    public List<GameObject> UnlockObjs;
    public List<Animator> UnlockAnims;

    public GameObject TownRoot;
    public GameObject IconTitle;

    public override void SetData()
    {
        base.SetData();
        _unlock = SystemUtil.IsUnlockSystem(_systemBtn.SystemType);
        if (ProxyUser.Instance.UnlockBeyongOneLevel(_systemBtn.SystemType))
        {
            _unlock = true;
            SystemUtil.SetSystemUnlock(_systemBtn.SystemType);
        }
        UpdateUI();
    }
    public void UpdateUI()
    {
        if (_unlock)
        {
            if (_creatingTown != null)
                _creatingTown.gameObject.SetActive(false);
        }
        else
        {
            if (_creatingTown == null)
            {
                _creatingTown = ((GameObject)GameObject.Instantiate(GameRunningData.Instance.Load(ResourceType.Hud.ToString() + "/$HudMain/CreatingTown"))).GetComponent<CreatingTown>();
                _creatingTown.transform.parent = TownRoot.transform;
                _creatingTown.transform.localScale = Vector3.one;
                _creatingTown.transform.localPosition = Vector3.zero;
                _creatingTown.gameObject.SetActive(true);
            }
            // When the HUD may open while locked, the overlay is hidden so only the related views
            // are handled.
            if (Common.CanOpenHudWhenLock(_systemBtn.SystemType))//开放点设置阶段，只处理相关界面，随后关掉
            {
                _creatingTown.gameObject.SetActive(false);
            }

            // Unlocks at once. PlayUnlockAnim sets _unlock, so UpdateTownDisplay below already
            // shows the unlocked look.
            if (ProxyUser.Instance.CanUnlockSystem(_systemBtn.SystemType))
            {
                if (_systemBtn.SystemData.GuideId != 0)
                    HudManager.Instance.CloseNestHud();
                PlayUnlockAnim();
            }
            else
            {
                //判断状态
                int nextLevelId = ProxyUser.Instance.GetNextLevelId(LevelSystemType.AdventureLevel);
                List<SystemData> etLst = new List<SystemData>();
                // Collects map systems still ahead of the player, skipping those unlocked from the
                // start.
                foreach (SystemData k in DataManager.SystemData)
                {
                    if (k.JustUnlock)//初始可解锁，跳过
                        continue;
                    if (k.UnlockLevel >= nextLevelId && k.IsOnMap)
                        etLst.Add(k);
                }
                SystemData earliest = null;

                // Bubble sort by UnlockLevel, ascending. Equal levels keep their DataManager
                // order, so the first of them becomes earliest.
                for (int i = 0; i < etLst.Count; i++)
                {
                    for (int j = 0; j < etLst.Count - 1 - i; j++)
                    {
                        if (etLst[j].UnlockLevel > etLst[j + 1].UnlockLevel)
                        {
                            SystemData sd = etLst[j + 1];
                            etLst[j + 1] = etLst[j];
                            etLst[j] = sd;
                        }
                    }
                }
                if (etLst.Count > 0)
                    earliest = etLst[0];

                // A system at or below the next level shows the creating state. For example, with
                // next level 25 and map systems at 30 and 40, the one at 30 gets Lock with its
                // chapter-stage label and the one at 40 gets Unlock with IconTitle hidden.
                if (_systemBtn.SystemData.UnlockLevel <= nextLevelId)
                {
                    _creatingTown.Init(CreatingTownType.Creating);
                    IconTitle.SetActive(true);
                }
                else
                {
                    if (_systemBtn.SystemData == earliest)
                    {
                        _creatingTown.Init(CreatingTownType.Lock);
                        NewLevelData nld = DataManager.NewLevelData.GetObject(earliest.UnlockLevel);
                        // Label built as chapter id, a dash, the level index, then the unlock
                        // suffix.
                        _creatingTown.Text.text = nld.ChapterId.ToString() + "-" + nld.LevelIndex.ToString() + "解锁";
                        IconTitle.SetActive(true);
                    }
                    else
                    {
                        _creatingTown.Init(CreatingTownType.Unlock);
                        IconTitle.SetActive(false);
                    }
                }
            }
        }
        UpdateTownDisplay(_unlock);
    }
    private void UpdateTownDisplay(bool unlock)
    {
        //图片灰色化
        foreach (UI2DSprite sprite in TownSprites)
        {
            // Sprites stay white when unlocked or when the HUD may open while locked; otherwise
            // they are blackened.
            if (unlock)
                sprite.color = Color.white;
            else
            {
                if (!Common.CanOpenHudWhenLock(_systemBtn.SystemType))
                    sprite.color = Color.black;
                else
                    sprite.color = Color.white;
            }
        }
        foreach (GameObject g in UnlockObjs)
        {
            // These objects and animators use the field rather than the parameter; both hold the
            // same value in the only call.
            g.SetActive(_unlock);
        }
        foreach (Animator anim in UnlockAnims)
        {
            if (anim != null)
                anim.enabled = _unlock;
        }
    }
    private void PlayUnlockAnim()
    {
        if (_creatingTown != null)
            _creatingTown.gameObject.SetActive(false);
        PlayerUnlockCallback();
    }
    /// <summary>
    /// Saves the unlock flag and broadcasts UnlockSystem for guide listeners.
    /// </summary>
    private void PlayerUnlockCallback()
    {
        _unlock = true;
        SystemUtil.SetSystemUnlock(_systemBtn.SystemType);
        Broadcast.BroadcastMsg.Instance.Broadcast<SystemType>(GuideListenerMsg.UnlockSystem.ToString(), _systemBtn.SystemType);
    }
}
