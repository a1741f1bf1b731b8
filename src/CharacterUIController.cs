/*
 * Owns a character's overhead UI: a health bar, a head text display for buff fonts, and a talk
 * bubble. Init must run first, because every lazy creation below parents the new prefab instance
 * under the stored character's OffsetRoot parent. Each widget is loaded from its prefab under the
 * model resources only on first use and then reused. The health bar and head text sit 0.6 above
 * the default character height, and the bubble sits at that height.
 */
using UnityEngine;

public class CharacterUIController
{
    public HealthBarController CharHeadUIController;
    public HeadTextController CharHeadTextController;
    public HeadTalkPaoPaoController HeadTalkPaoPaoController;
    /// <summary>
    /// Set by Init and read by every lazy creation below.
    /// </summary>
    private CharacterBase _character;

    public CharacterUIController()
    {
    }

    public CharacterBase Character
    {
        get { return _character; }
    }

    public void Init(CharacterBase character)
    {
        _character = character;

        // Hides any existing head text and talk bubble, so a re-initialised character starts
        // without leftover text; the health bar is only refreshed.
        if (CharHeadTextController != null)
        {
            CharHeadTextController.gameObject.SetActive(false);
        }
        if (HeadTalkPaoPaoController != null)
        {
            HeadTalkPaoPaoController.gameObject.SetActive(false);
        }

        UpdateUI();
    }


    public void UpdateUI()
    {
        if (CharHeadUIController != null)
        {
            CharHeadUIController.UpdateUI();
        }
    }

    public void ShowHealthBar(Color color)
    {
        if (CharHeadUIController == null)
        {
            // Created once; later calls reuse the same instance.
            GameObject ctrl = GameRunningData.Instance.Load(ResourceType.Model + "/$Other/HealthBarCtrl", CacheResType.None) as GameObject;
            CharHeadUIController = GameObject.Instantiate(ctrl).GetComponent<HealthBarController>();
            CharHeadUIController.transform.parent = _character.OffsetRoot.parent.transform;
            CharHeadUIController.transform.localPosition = new Vector3(0, Common.CharacterDefaultHeight + 0.6f, 0);

        }

        // Init runs on every show and itself deactivates the bar when health is at or below zero,
        // but the SetActive after it shows the bar anyway. SetHealthColor runs last, so the given
        // colour overrides the type colour that Init picked.
        CharHeadUIController.Init(this);
        CharHeadUIController.gameObject.SetActive(true);

        CharHeadUIController.SetHealthColor(color);
    }

    public void HideHealthBar()
    {
        if (CharHeadUIController != null)
        {
            CharHeadUIController.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// With the default false this hides the head text; true creates it if needed, re-inits it and
    /// shows it.
    /// </summary>
    public void SetHeadTextActive(bool active = false)
    {
        if(active)
        {
            if (CharHeadTextController == null)
            {
                GameObject ctrl = GameRunningData.Instance.Load(ResourceType.Model + "/$Other/HeadTextCtrl", CacheResType.None) as GameObject;
                CharHeadTextController = GameObject.Instantiate(ctrl).GetComponent<HeadTextController>();
                CharHeadTextController.transform.parent = _character.OffsetRoot.parent.transform;
                CharHeadTextController.transform.localPosition = new Vector3(0, Common.CharacterDefaultHeight + 0.6f, 0);
            }

            CharHeadTextController.Init(this);
            CharHeadTextController.gameObject.SetActive(true);
        }
        else if (CharHeadTextController != null)
        {
            CharHeadTextController.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Creates and inits the head text on first use only; later calls go straight to playing the
    /// buff font.
    /// </summary>
    public void PlayBuffFont(BuffType buffType)
    {
        if (CharHeadTextController == null)
        {
            GameObject ctrl = GameRunningData.Instance.Load(ResourceType.Model + "/$Other/HeadTextCtrl", CacheResType.None) as GameObject;
            CharHeadTextController = GameObject.Instantiate(ctrl).GetComponent<HeadTextController>();
            CharHeadTextController.transform.parent = _character.OffsetRoot.parent.transform;
            CharHeadTextController.transform.localPosition = new Vector3(0, Common.CharacterDefaultHeight + 0.6f, 0);

            CharHeadTextController.Init(this);
        }

        CharHeadTextController.PlayBuffFont(buffType);
    }

    public void TriggerTalkPaoPao(string content, float duration, float scale = 1, string audio = "")
    {
        if (HeadTalkPaoPaoController == null)
        {            
            GameObject ctrl = GameRunningData.Instance.Load(ResourceType.Model + "/$Other/HeadTalkPaoPao", CacheResType.None) as GameObject;
            HeadTalkPaoPaoController = GameObject.Instantiate(ctrl).GetComponent<HeadTalkPaoPaoController>();
            HeadTalkPaoPaoController.transform.parent = _character.OffsetRoot.parent.transform;
            HeadTalkPaoPaoController.transform.localPosition = new Vector3(0, Common.CharacterDefaultHeight, 0);
            // Inverts the character's scale so the bubble keeps its own size: a character scaled 2
            // gives the bubble a scale of 0.5.
            HeadTalkPaoPaoController.transform.localScale = new Vector3(1 / Character.transform.localScale.x, 1 / Character.transform.localScale.y, 1 / Character.transform.localScale.z);
        }
        
        // The bubble's Init returns early when it gets the same character as last time, so a
        // bubble already showing for this character keeps running and its Trigger then ignores the
        // new text.
        HeadTalkPaoPaoController.Init(Character);
        HeadTalkPaoPaoController.Trigger(content, duration, true, scale, audio);
    }


}
