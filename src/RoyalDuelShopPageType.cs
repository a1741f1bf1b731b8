/*
 * Several names share numbers: Gold and SuppliesShop equal Page1 (1), AdvancePropsShop equals
 * Page2, and Skill equals Page4.
 */
using UnityEngine;

public enum RoyalDuelShopPageType
{
    None        = 0,
    Page1       = 1,
    Page2       = 2,
    Page3       = 3,
    Page4       = 4,
    Task          = 5,
    Gold = 1,
    Skill = 4,
    SuppliesShop = 1,
    AdvancePropsShop = 2,
};
