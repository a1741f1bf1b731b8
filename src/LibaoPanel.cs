/*
 * Shows the gift-bag tab. Init activates it and then initializes each item in Items in list order;
 * UpdateUI does nothing.
 */
using System.Collections.Generic;
using Broadcast;
using UnityEngine;

public class LibaoPanel : MonoBehaviour
{
    public List<LiBaoBigPicItem> Items;
    public void Init()
    {
        gameObject.SetActive(true);
        for (int i = 0; i < Items.Count; i++)
        {
            Items[i].Init();
        }
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void UpdateUI()
    {

    }
}
