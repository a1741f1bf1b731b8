/*
 * Per-player room record; its List and Dictionary fields are reference types, so copying this
 * struct shares those collections between the copies.
 */
using System.Collections.Generic;
using UnityEngine;

public struct RoomUserInfo
{
	public int UserId;
	public string NickName;
	public RoomUserState UserState;
	public FightTeam FightTeam;
	public List<int> CharacterId;
	public List<int> WeaponIds;
    public List<int> SkinIds;
    public List<int> CharacterStars;
	public Dictionary<AttrType, float> AttrDic;
	public int Point;
};
