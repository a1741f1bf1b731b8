/*
 * Fills the loading screen with a character portrait and a tip. LoadPic chooses the tip entry and
 * character from HudLoading's appointed CG id, from a random pick, or from a server-forced pool.
 * It then requests the portrait image and assigns it to the background in the load callback.
 * Update unloads unused assets once, 0.2 s after Init.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoadingScenePanel : MonoBehaviour
{
    public LoadImageController LoadImageCtrl;
    public UILabel TipsLbl;
    public UITexture mainBg;
    float _timing = 0f;
    private CharacterData _characterData;
    private HudLoading _manager;
    private LoadingSceneTipsData _data;

    private bool _collect;
    public void Init(HudLoading manager)
    {
        _manager = manager;
        mainBg.height = 481;
        mainBg.width = UIAdjustResolution.s_width + 2;

        _timing = 0f;
        _collect = false;
    }

    public void LoadPic()
    {
        _characterData = null;
        // A value of 0 means no character is appointed: a random tip is drawn, and a CardId of -1
        // means its portrait comes from a random card.
        if (_manager.AppointCGId == 0)
        {
            // Random.Range with int bounds excludes the maximum, so every list used here must be
            // non-empty; with Count 0 it returns 0 and the indexing throws.
            _data = DataManager.LoadingSceneTipsData[UnityEngine.Random.Range(0, DataManager.LoadingSceneTipsData.Count)];
            if (_data.CardId == -1)
            {
                _characterData = DataManager.CharacterData.GetObject(DataManager.CardData[UnityEngine.Random.Range(0, DataManager.CardData.Count)].Id);
            }
            else
            {
                _characterData = DataManager.CharacterData.GetObject(_data.CardId);
            }
            
        }
        else
        {
            _characterData = DataManager.CharacterData.GetObject(_manager.AppointCGId);
            List<LoadingSceneTipsData> l = DataManager.GetLoadingSceneTipsData(_manager.AppointCGId);
            _data = l[Random.Range(0, l.Count)];
        }

        // A CG switch of 0 overrides both choices with a random id from Common.ManCardIds and one
        // of its tips.
        if(ProxyUser.Instance.RecServerControl.SwitchControl.CG == 0)
        {
            int rndId = Common.ManCardIds[Random.Range(0, Common.ManCardIds.Count)];
            List<LoadingSceneTipsData> l = DataManager.GetLoadingSceneTipsData(rndId);
            _data = l[Random.Range(0, l.Count)];
            _characterData = DataManager.CharacterData.GetObject(rndId);
        }

        SkinData skinData = DataManager.GetDefaultSkinData(_characterData);
        LoadImageCtrl.LoadImage(ResourceType.CG + "/Loading/" + skinData.ShortModelName, DownLoadSmallCardFinished);
        // Any card-name switch other than None shows Tips; otherwise TipsNoIp is preferred when it
        // is non-empty.
        if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName != (int)CardNameSwitchType.None)
        {
            TipsLbl.text = _data.Tips;
        }
        else if (string.IsNullOrEmpty(_data.TipsNoIp))
        {
            TipsLbl.text = _data.Tips;
        }
        else
        {
            TipsLbl.text = _data.TipsNoIp;
        }
    }

    void Update()
    {
        _timing += Time.deltaTime;
        if(_timing >= 0.2f && !_collect)
        {
            Resources.UnloadUnusedAssets();
            _collect = true;
        }
    }

    private void DownLoadSmallCardFinished()
    {
        mainBg.mainTexture = LoadImageCtrl.Texture;
    }

    public void OnClose()
    {
        LoadImageCtrl.Texture = null;
        mainBg.mainTexture = null;
    }
}
