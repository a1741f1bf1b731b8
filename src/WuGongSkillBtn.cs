/*
 * Shows one flag object for each remaining WuGong use, hiding the rest.
 */
using UnityEngine;
using System.Collections.Generic;
public class WuGongSkillBtn : MonoBehaviour {
    public List<GameObject> UseWuGongFlags;

    public void UpdateUI(int curFlag = 0, int wuGongCount = 0)
    {
        for (int i = 0; i < UseWuGongFlags.Count; i++)
        {
            // Flags below count minus used stay on: with 3 total and 1 used, flags 0 and 1 show.
            if (i < (wuGongCount - curFlag))
            {
                UseWuGongFlags[i].SetActive(true);
            }
            else
            {
                UseWuGongFlags[i].SetActive(false);
            }
        }
    }
}
