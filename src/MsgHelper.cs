/*
 * Holds one shared static setting: a message head length of 4.
 */
using UnityEngine;

public class MsgHelper  {

    public static int MsgHeadLength = 4;


}
