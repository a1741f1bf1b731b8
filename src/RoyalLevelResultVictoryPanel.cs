/*
 * Shows the victory result for a royal duel level. Init1 stores the fight result, hides the title,
 * multiplier animator and Fx, resets the timer and calls UpdateUI. UpdateUI picks a star reveal
 * sequence from the earned conditions, shows every empty star slot, sets the difficulty sprite on
 * both multiplier images and fills two layer countdown labels. Each later StarContrl call runs one
 * step of that sequence, and the step after the last one shows the multiplier animator. Update
 * shows the title animation once more than 0.1 seconds have passed since Init1.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class RoyalLevelResultVictoryPanel : MonoBehaviour
{
    public GameObject Fx;
    public List<GameObject> StarList;
    public List<UI2DSprite> StarEmptyList;
    public UILabel Tips1;
    public UILabel Tips2;
    public UI2DSprite BeiShuPic;
    public UI2DSprite BeiShuPic1;
    public Animator TitleAnim;
    public Animator BeiShuAnim;
    private HudRoyalDuelLevelResult _manager;
    private float _timing = 0f;
    private int _star;
    private RoyalDuelFightParam _result;
    /// <summary>
    /// Step counter within the current reveal sequence; StarViewCheck resets it to 0.
    /// </summary>
    private int index = 0;
    //星星播放控制类型
    private int viewType;

    public void Init1(RoyalDuelFightParam _resultData)
    {
        TitleAnim.gameObject.SetActive(false);
        BeiShuAnim.gameObject.SetActive(false);
        this.Fx.SetActive(false);
        this._timing = 0f;
        this._result = _resultData;

        UpdateUI();
    }

    public void OpenPanel()
    {
        this.gameObject.SetActive(true);
        AudioManager.Instance.PauseMusic(true);
        AudioManager.PlaySound(AudioManager.VictoryPath, 0.1f);
    }

    /// <summary>
    /// Each call performs one step. Sequences are: 1 reveals slot 0; 2 reveals slots 0 and 1; 3
    /// reveals slots 0 and 2; 4 reveals all three. Every call after the final step calls
    /// OnResultAni again. Any other viewType does nothing.
    /// </summary>
    public void StarContrl()
    {
        switch (viewType)
        {
            case 1:
                if (index==0)
                {
                    StarContrl1();
                    index++;
                }else
                {
                    OnResultAni();
                }
                break;
            case 2:
                if (index==0)
                {
                    StarContrl1();
                    index++;
                }else if (index==1)
                {
                    StarContrl2();
                    index++;
                }else
                {
                    OnResultAni();
                }
                break;
            case 3:
                if (index==0)
                {
                    StarContrl1();
                    index++;
                }else if (index==1)
                {
                    StarContrl3();
                    index++;
                }else
                {
                    OnResultAni();
                }
                break;
            case 4:
                if (index == 0)
                {
                    StarContrl1();
                    index++;
                } else if (index == 1)
                {
                    StarContrl2();
                    index++;
                }else if (index==2)
                {
                    StarContrl3();
                    index++;
                }else
                {
                    OnResultAni();
                }
                break;
        }
    }

    /// <summary>
    /// Slot 0 is filled only if BeatEnemy was earned; otherwise its empty sprite stays visible.
    /// </summary>
    public void StarContrl1()
    {
        if (_result.Conditions.Contains(LevelStarConditionType.BeatEnemy))
        {
            StarList[0].SetActive(true);
            StarEmptyList[0].gameObject.SetActive(false);
        }
        else
        {
            StarList[0].SetActive(false);
            StarEmptyList[0].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Slot 1 is tied to NoXiaKeDead, in the same way as slot 0.
    /// </summary>
    public void StarContrl2()
    {
        if (_result.Conditions.Contains(LevelStarConditionType.NoXiaKeDead))
        {
            StarList[1].SetActive(true);
            StarEmptyList[1].gameObject.SetActive(false);
        }
        else
        {
            StarList[1].SetActive(false);
            StarEmptyList[1].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Slot 2 is tied to SixtyPctBloodRemain, in the same way as slot 0.
    /// </summary>
    public void StarContrl3()
    {
        if (_result.Conditions.Contains(LevelStarConditionType.SixtyPctBloodRemain))
        {
            StarList[2].SetActive(true);
            StarEmptyList[2].gameObject.SetActive(false);
        }
        else
        {
            StarList[2].SetActive(false);
            StarEmptyList[2].gameObject.SetActive(true);
        }
    }

    public void OnResultAni()
    {
        BeiShuAnim.gameObject.SetActive(true);
    }

    /// <summary>
    /// Maps the earned conditions to a sequence. Three conditions give 4. One condition gives 1,
    /// which reveals only slot 0 whichever condition it is. BeatEnemy together with NoXiaKeDead
    /// gives 2. Anything else gives 3, including an empty list.
    /// </summary>
    private void StarViewCheck()
    {
        index = 0;//刷新星星标记
        if (_result.Conditions.Count == 3)
        {
            viewType = 4;
        }else if (_result.Conditions.Count == 1)
        {
            viewType = 1;
        }else if (_result.Conditions.Contains(LevelStarConditionType.BeatEnemy) && _result.Conditions.Contains(LevelStarConditionType.NoXiaKeDead))
        {
            viewType = 2;
        }
        else
        {
            viewType = 3;
        }
    }
    
    public void UpdateUI()
    {

        StarViewCheck();
        for(int i = 0; i < StarEmptyList.Count; i++)
            this.StarEmptyList[i].gameObject.SetActive(true);

        // The saved passed layer, cast to int, drives both countdown labels below.
        int LayerIndex = (int)Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.PassedLayer;
        RoyalDuelGroupInfo Info = Singleton<ProxyRoyalDuel>.Instance.CurFightGroupInfo;
        // The multiplier sprite is loaded by the difficulty value's name.
        Sprite sprite2D = Common.GetSpriteFromResources(ResourceType.Hud + "/$HudRoyalDuel/" + Info.Diffcilty.ToString());
        
        BeiShuPic.sprite2D = sprite2D;
        BeiShuPic1.sprite2D = sprite2D;
        string colorPreString = Common.GetStandardUIColorPrefix(ColorUseType.RED_TEXT);
        
        // Layers left until the next multiple of 3. For example, layer 7 gives 7 % 3 = 1, so the
        // label shows 2. Layer 9 gives 0, which is treated as 3, so the label shows 0.
        Tips1.text = ( 3 - (LayerIndex % 3 == 0 ? 3 : LayerIndex % 3)).ToString();
        // Same rule with 5. For example, layer 7 gives 7 % 5 = 2, so the label shows 3.
        Tips2.text = ( 5 - (LayerIndex % 5 == 0 ? 5 : LayerIndex % 5)).ToString();
    }

    public void ClosePanel()
    {
        this.gameObject.SetActive(false);
    }

    private void Update()
    {
        // The timer restarts only in Init1, so once it passes 0.1 every later frame activates the
        // title and calls Play on it.
        _timing += Time.deltaTime;
        if (_timing> 0.1f)
        {
            TitleAnim.gameObject.SetActive(true);
            TitleAnim.Play("Title");
        }
    }
}
