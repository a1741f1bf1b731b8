/*
 * Pairs an item ID with a count, both stored as EncryptInt values.
 */
using UnityEngine;

public class NewItemStruct  
{
	public EncryptInt id;			//ID
	public EncryptInt num;			//数量

	public NewItemStruct(int _id,int _num)
	{
		id = _id;
		num = _num;
	}
}
