/*
 * Serializable data holder for an item's id, name, icon, unit price, description and count, with
 * virtual accessors that subclasses may override. Among the private fields, only the icon can be
 * changed after initData.
 */
using System;
using UnityEngine;

[System.Serializable]
/// <summary>
/// 道具基类.
/// </summary>
public class ItemBase
{
    private int id;		//道具id
    private string name;		//道具名字
    private int iconID;	//道具图标
    private float price = 0;	//道具价格
    private string comment;		//道具描述
    private int num = 0;		//道具数量
    public ItemType itemtype;
    public QUALITY_EMUM itemquality;
    public COIN_TYPE cointype;

    /// <summary>
    /// Overwrites every private field in one call; until this runs, price and count stay at zero.
    /// </summary>
    public virtual void initData(int _id, string _name, int _iconID, float _price, string _comment, int _num)
    {
        id = _id;
        name = _name;
        iconID = _iconID;
        price = _price;
        comment = _comment;
        num = _num;
    }
    public virtual int getId()
    {
        return id;
    }
    public virtual string getName()
    {
        return name;
    }
    public virtual int getIconID()
    {
        return iconID;
    }
    public virtual float getPrice()
    {
        return price;
    }
    public virtual string getComment()
    {
        return comment;
    }

    public virtual void setIcon(int _icon)
    {
        iconID = _icon;
    }

    public virtual int GetNum()
    {
        return num;
    }

    /// <summary>
    /// The total is unit price times count; for example, 2.5 times 4 gives 10, and with the
    /// defaults it is zero.
    /// </summary>
    public virtual float getTotalPrice()
    {
        return price * num;
    }
}
