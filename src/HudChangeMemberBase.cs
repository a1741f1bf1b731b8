/*
 * Base for member-change HUDs, declaring the hooks for freeing a slot and selecting a card; both
 * do nothing here.
 */
using DG.Tweening;
using UnityEngine;

public class HudChangeMemberBase : HudBase
{
    public virtual void AddCanSelectIndex(int index)
    {
    }

    public virtual void SelectItem(CardInfo cardInfo)
    {
    }
}
