using UnityEngine;
using PG;

//移动操作
public class MoveOperate
{

}
