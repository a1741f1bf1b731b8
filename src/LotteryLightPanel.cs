/*
 * Dims or brightens a set of sprites by switching their RGB between a darker and a lighter gray,
 * keeping each sprite's own alpha. Init records the alphas once, and SetLightDisplay calls it
 * first, so no separate setup call is needed. The sprite list must keep its count after that,
 * since alphas are read back by the same index.
 */
using System.Collections.Generic;
using UnityEngine;

public class LotteryLightPanel : MonoBehaviour {

    public List<UI2DSprite> LightSprites;

    private List<float> _oldAlphas; 

    private bool _init;

    public void Init()
    {
        if (_init)
        {
            return;
        }
        _oldAlphas = new List<float>();
        for (int _i = 0; _i < LightSprites.Count; _i++)
        {
            _oldAlphas.Add(LightSprites[_i].color.a);
        }
        _init = true;
    }

    public void SetLightDisplay(bool isLighting)
    {
        Init();
        if (isLighting)
        {
            for (int _i = 0; _i < LightSprites.Count; _i++)
            {
                LightSprites[_i].color = new Color(0.3764706f, 0.3764706f, 0.3764706f, _oldAlphas[_i]);
            }
        }
        else
        {
            for (int _i = 0; _i < LightSprites.Count; _i++)
            {
                LightSprites[_i].color = new Color(0.2509804f, 0.2509804f, 0.2509804f, _oldAlphas[_i]);
            }
        }
    }
}
