/*
 * Bit flags, each member taking one power of two from 1 to 1024, so several can be combined with
 * bitwise OR and tested with AND; NONE is -1, not 0.
 */
using UnityEngine;

public enum QYSpecificFunction
{
    NONE		 = -1,
    Pirate		 = 1 << 0,
    TEL			 = 1 << 1,
    Slot		 = 1 << 2,
    Push		 = 1 << 3,
    Active		 = 1 << 4,
    Declaration  = 1 << 5,   //下载声明
    ShowOpenGift = 1 << 6,   //显示获得抽卡礼包按钮（龙女解锁界面）
    GiftBoxClilider = 1 << 7,   //显示获得抽卡礼包按钮（龙女解锁界面）
    SuperGiftBoxClilider = 1 << 8,   //显示获得超级抽卡礼包按钮（龙女解锁界面）
    DHM             = 1 << 9,
    /// <summary>
    /// SPE_10 takes bit 10, value 1024.
    /// </summary>
    SPE_10 = 1 << 10,
};
