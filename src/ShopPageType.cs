/*
 * Shop pages numbered explicitly from None 0 to Page7 7.
 */
using UnityEngine;

public enum ShopPageType
{
    None = 0,
    Page1 = 1,
    Page2 = 2,
    Page3 = 3,
    Page4 = 4,
    Page5 = 5,
    Page6 = 6,
    Page7 = 7,
};
