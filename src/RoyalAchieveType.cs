/*
 * Achievement ids 1 to 12 declared out of numeric order; for example, SaoDang200 is 9 while
 * SaoDang25 is 10.
 */
using UnityEngine;

public enum RoyalAchieveType
{
    Default = 1,
    SaoDang50 = 4,
    SaoDang75 = 6,
    FastGo = 2,
    Default2 = 3,
    Default3 = 5,
    SaoDang100 = 7,
    SaoDang150 = 8,
    SaoDang175 = 12,
    SaoDang25 = 10,
    SaoDang125 = 11,
    SaoDang200 = 9,
};
