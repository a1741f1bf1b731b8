/*
 * Prepares room state before a match or character-test scene starts, and reacts to a lost Photon
 * connection. Start fills ProxyRoom's RoomState, creating a one-player CharacterTest room when
 * none exists. It then fills the first player's four parallel lists (character IDs, stars, weapon
 * IDs, skin IDs) from a configured test character, from cards the level appoints, or from the
 * player's own team, depending on login state and level type. Other fight modes then open
 * HudMatchInfo, while CharacterTest makes sure at least one character is set and loads room
 * resources directly. GameRunningData.Init runs last on every path.
 */
using System.Collections.Generic;
using UnityEngine;
using Broadcast;
using PG;

public class StartMatchInfoPanel : MonoBehaviour
{
	/// <summary>
	/// Listening is tied to the enabled state, so a disabled panel ignores disconnects.
	/// </summary>
	void OnEnable()
	{
		BroadcastMsg.Instance.AddListener (MSG_HUD.PHOTON_DISCONNECT.ToString (), OnPhotonDisconect);
	}
	
	void OnDisable()
	{
		BroadcastMsg.Instance.ReleaseListener (MSG_HUD.PHOTON_DISCONNECT.ToString (), OnPhotonDisconect);
	}


    void Start()
    {
        // With no room state, a single local player on TeamA is built in CharacterTest mode with
        // empty lists, so the code below can clear and append to them directly.
        if (ProxyRoom.Instance.RoomState == null)
        {
            int uid = ProxyUser.Instance.UserId;
            ProxyRoom.Instance.RoomState = new RecRoomState();
            ProxyRoom.Instance.RoomState.FightModeType = (byte)FightModeType.CharacterTest;
            ProxyRoom.Instance.RoomState.RoomUserInfos = new RoomUserInfo[1];
            ProxyRoom.Instance.RoomState.RoomUserInfos[0].UserId = uid;
            ProxyRoom.Instance.RoomState.RoomUserInfos[0].UserState = RoomUserState.Playing;
            ProxyRoom.Instance.RoomState.RoomUserInfos[0].FightTeam = FightTeam.TeamA;
            ProxyRoom.Instance.RoomState.RoomUserInfos[0].CharacterId = new List<int>();
            ProxyRoom.Instance.RoomState.RoomUserInfos[0].CharacterStars = new List<int>();
            ProxyRoom.Instance.RoomState.RoomUserInfos[0].WeaponIds = new List<int>();
            ProxyRoom.Instance.RoomState.RoomUserInfos[0].SkinIds = new List<int>();
        }
        else
        {
            // In an existing room, any slot whose UserId is zero or negative is given the local
            // user's ID.
            for (int i = 0; i < ProxyRoom.Instance.RoomState.RoomUserInfos.Length; ++i)
            {
                if (ProxyRoom.Instance.RoomState.RoomUserInfos[i].UserId <= 0)
                {
                    ProxyRoom.Instance.RoomState.RoomUserInfos[i].UserId = ProxyUser.Instance.UserId;
                }
            }
        }

        // With no login record and a non-zero test character configured, the first slot is reset
        // to exactly that one character. Its star count is the length of the card's
        // CardFragmentNumArr.
        if (ProxyUser.Instance.RecLogin == null && ConfigManager.Instance.TestCharacterId != 0)
        {
            ProxyRoom.Instance.RoomState.RoomUserInfos[0].CharacterId.Clear();
            ProxyRoom.Instance.RoomState.RoomUserInfos[0].CharacterStars.Clear();
            ProxyRoom.Instance.RoomState.RoomUserInfos[0].WeaponIds.Clear();
            ProxyRoom.Instance.RoomState.RoomUserInfos[0].SkinIds.Clear();

            CardData cardData = DataManager.CardData.GetObject(ConfigManager.Instance.TestCharacterId);
            ProxyRoom.Instance.RoomState.RoomUserInfos[0].CharacterId.Add(ConfigManager.Instance.TestCharacterId);
            ProxyRoom.Instance.RoomState.RoomUserInfos[0].CharacterStars.Add(cardData.CardFragmentNumArr.Length);
            ProxyRoom.Instance.RoomState.RoomUserInfos[0].WeaponIds.Add(ProxyUser.Instance.GetCurrectFashionId(cardData.Id, ItemType.Weapon));
            ProxyRoom.Instance.RoomState.RoomUserInfos[0].SkinIds.Add(ProxyUser.Instance.GetCurrectFashionId(cardData.Id, ItemType.Skin));
        }
        else
        {
            // Level data comes from the configured TestLevel ID. The lists are rebuilt only in
            // CharacterTest mode, and other modes keep what the room already holds.
            NewLevelData levelinfo = DataManager.NewLevelData.GetObject(ConfigManager.Instance.TestLevel);

            if (ProxyRoom.Instance.RoomState.FightModeType == (byte)FightModeType.CharacterTest)
            {
                ProxyRoom.Instance.RoomState.RoomUserInfos[0].CharacterId.Clear();
                ProxyRoom.Instance.RoomState.RoomUserInfos[0].CharacterStars.Clear();
                ProxyRoom.Instance.RoomState.RoomUserInfos[0].WeaponIds.Clear();
                ProxyRoom.Instance.RoomState.RoomUserInfos[0].SkinIds.Clear();

                //如果是直接指定了卡片，直接使用指定的
                var appointSolider = Common.GetAppointCharacters(levelinfo);
                // Appointed cards replace the player's own choices entirely. Each dictionary entry
                // adds one element to all four lists, which keeps their indices aligned.
                if (appointSolider != null && appointSolider.Count != 0)
                {
                    foreach (var solider in appointSolider)
                    {
                        ProxyRoom.Instance.RoomState.RoomUserInfos[0].CharacterId.Add(solider.Key);
                        ProxyRoom.Instance.RoomState.RoomUserInfos[0].CharacterStars.Add(solider.Value.CardStar);
                        ProxyRoom.Instance.RoomState.RoomUserInfos[0].WeaponIds.Add(solider.Value.WeaponId);
                        ProxyRoom.Instance.RoomState.RoomUserInfos[0].SkinIds.Add(solider.Value.SkinId);
                    }
                }
                else
                {
                    //如果没有配置指定的卡片，则使用自己上阵的卡片
                    var cardIds = ProxyRoom.Instance.RoomState.RoomUserInfos[0].CharacterId;
                    var cardStars = ProxyRoom.Instance.RoomState.RoomUserInfos[0].CharacterStars;
                    var cardWeapons = ProxyRoom.Instance.RoomState.RoomUserInfos[0].WeaponIds;
                    var cardSkins = ProxyRoom.Instance.RoomState.RoomUserInfos[0].SkinIds;
                    // cardNum caps how many cards are added. It takes the level's LevelPersonLimit
                    // when level data exists and is 3 otherwise.
                    int cardNum = 3;
                    if (levelinfo != null)
                        cardNum = levelinfo.LevelPersonLimit;

                    // This evaluates as (CharacterTestLevel and a non-zero TestCharacterId) or
                    // ForceTestCharacter, so the force flag alone selects this branch. The test
                    // character is added with the configured test weapon and skin, without
                    // checking cardNum.
                    if (levelinfo.LevelSystemType == LevelSystemType.CharacterTestLevel && ConfigManager.Instance.TestCharacterId != 0 || ConfigManager.Instance.ForceTestCharacter)
                    {
                        cardIds.Add(ConfigManager.Instance.TestCharacterId);
                        CardData cardData = DataManager.CardData.GetObject(ConfigManager.Instance.TestCharacterId);
                        cardStars.Add(cardData.CardFragmentNumArr.Length);
                        cardWeapons.Add(ConfigManager.Instance.TestWeaponId);
                        cardSkins.Add(ConfigManager.Instance.TestSkinId);

                    }
                    else if (levelinfo.LevelSystemType == LevelSystemType.CaveRush)//如果是尖塔里
                    {
                        // Cave-rush levels take their cards, in order, from the current battle
                        // list in CaveRushInfo.
                        List<int> ids = ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.CurBattleXiaKeIDList;
                        for (int i = 0, count = ids.Count; i < count; i++)
                        {
                            int id = ids[i];
                            // Stars default to 1 for a card the user does not own; otherwise the
                            // Cards entry is cast to int. Weapon and skin come from the user's
                            // current fashion choice in either case.
                            int star = 1;
                            int weaponId = 0;
                            int skinId = 0;
                            if (ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(id))
                            {
                                star = (int)ProxyUser.Instance.RecLogin.UserInfo.Cards[id];
                            }
                            weaponId = ProxyUser.Instance.GetCurrectFashionId(id, ItemType.Weapon);
                            skinId = ProxyUser.Instance.GetCurrectFashionId(id, ItemType.Skin);
                            // Zero or negative IDs are skipped, and adding stops once cardNum
                            // reaches zero. For example, with a limit of 3 and IDs [5, 0, 7, 9,
                            // 11], only 5, 7 and 9 are added.
                            if (id > 0 && cardNum > 0)
                            {
                                cardIds.Add(id);
                                cardStars.Add(star);
                                cardWeapons.Add(weaponId);
                                cardSkins.Add(skinId);
                                cardNum--;
                            }
                        }
                    }
                    else if (levelinfo.LevelSystemType == LevelSystemType.RoyalDuel)
                    {
                        // Royal duel replaces the level's limit with the current fight group's
                        // GoBattleCardNum and reads IDs from the locally saved BattleXiake list.
                        cardNum = Singleton<ProxyRoyalDuel>.Instance.CurFightGroupInfo.GoBattleCardNum;

                        List<int> ids = Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.BattleXiake;
                        for (int i = 0, count = ids.Count; i < count; i++)
                        {
                            int id = ids[i];
                            int star = 1;
                            int weaponId = 0;
                            int skinId = 0;
                            if (ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(id))
                            {
                                star = (int)ProxyUser.Instance.RecLogin.UserInfo.Cards[id];
                            }
                            weaponId = ProxyUser.Instance.GetCurrectFashionId(id, ItemType.Weapon);
                            skinId = ProxyUser.Instance.GetCurrectFashionId(id, ItemType.Skin);
                            if (id > 0 && cardNum > 0)
                            {
                                cardIds.Add(id);
                                cardStars.Add(star);
                                cardWeapons.Add(weaponId);
                                cardSkins.Add(skinId);
                                cardNum--;
                            }
                        }
                    }
                    else
                    {
                        // Any other level type uses the user's BattleCards in order, under the
                        // same ID and cap rules.
                        for (int i = 0; i < ProxyUser.Instance.RecLogin.UserInfo.BattleCards.Count; ++i)
                        {
                            int id = ProxyUser.Instance.RecLogin.UserInfo.BattleCards[i];
                            int star = 1;
                            int weaponId = 0;
                            int skinId = 0;
                            if (ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(id))
                            {
                                star = (int)ProxyUser.Instance.RecLogin.UserInfo.Cards[id];
                            }
                            weaponId = ProxyUser.Instance.GetCurrectFashionId(id, ItemType.Weapon);
                            skinId = ProxyUser.Instance.GetCurrectFashionId(id, ItemType.Skin);
                            if (id > 0 && cardNum > 0)
                            {
                                cardIds.Add(id);
                                cardStars.Add(star);
                                cardWeapons.Add(weaponId);
                                cardSkins.Add(skinId);
                                cardNum--;
                            }
                        }
                    }
                }
            }
        }
        // Without a login record, the local UserId is taken from the room's first slot, which may
        // be the test room built above.
        if (ProxyUser.Instance.RecLogin == null)
        {
            ProxyUser.Instance.UserId = ProxyRoom.Instance.RoomState.RoomUserInfos[0].UserId;
        }

        if (ProxyRoom.Instance.RoomState.FightModeType != (byte)FightModeType.CharacterTest)
        {
            // TeamPVP opens HudMatchInfo with the PVP paragraph type; every other non-test mode
            // uses INTEGRAL.
            if (ProxyRoom.Instance.RoomState.FightModeType == (byte)FightModeType.TeamPVP)
            {
                HudMatchInfo hud = HudManager.Instance.OpenHud(HudType.HudMatchInfo, true) as HudMatchInfo;
                hud.SetData(PARAGRAPH_TYPE.PVP);
            }
            else
            {
                HudMatchInfo hud = HudManager.Instance.OpenHud(HudType.HudMatchInfo, true) as HudMatchInfo;
                hud.SetData(PARAGRAPH_TYPE.INTEGRAL);
            }
        }
        else
        {
            // The pool root is looked up by tag and handed to PoolManager only when it is found.
            GameObject root = GameObject.FindGameObjectWithTag("PoolObjRoot");
            if (root != null)
            {
                Singleton<PoolManager>.Instance.m_PoolObjRoot = root.transform;
            }

            // If the earlier steps left the first slot without characters, it falls back to a
            // fixed card ID, with the same star, weapon and skin lookup. CharacterId is already
            // empty, so only the other three lists are cleared.
            if (ProxyRoom.Instance.RoomState.RoomUserInfos[0].CharacterId.Count == 0)
            {

                ProxyRoom.Instance.RoomState.RoomUserInfos[0].CharacterStars.Clear();
                ProxyRoom.Instance.RoomState.RoomUserInfos[0].WeaponIds.Clear();
                ProxyRoom.Instance.RoomState.RoomUserInfos[0].SkinIds.Clear();

                int cardId = 102;
                int star = 1;
                int weaponId = 0;
                int skinId = 0;
                if (ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(cardId))
                {
                    star = (int)ProxyUser.Instance.RecLogin.UserInfo.Cards[cardId];
                }
                weaponId = ProxyUser.Instance.GetCurrectFashionId(cardId, ItemType.Weapon);
                skinId = ProxyUser.Instance.GetCurrectFashionId(cardId, ItemType.Skin);
                if (cardId > 0)
                {
                    ProxyRoom.Instance.RoomState.RoomUserInfos[0].CharacterId.Add(cardId);
                    ProxyRoom.Instance.RoomState.RoomUserInfos[0].CharacterStars.Add(star);
                    ProxyRoom.Instance.RoomState.RoomUserInfos[0].WeaponIds.Add(weaponId);
                    ProxyRoom.Instance.RoomState.RoomUserInfos[0].SkinIds.Add(skinId);
                }
            }

            // Resources are loaded only in CharacterTest mode, after the character lists are
            // final.
            ProxyRoom.Instance.LoadRoomResources();
        }

        GameRunningData.Instance.Init();
    }

    /// <summary>
    /// On a Photon disconnect the error is logged. Unless the game is already over, the Level scene
    /// is then reloaded through HudLoading.
    /// </summary>
    public void OnPhotonDisconect()
    {
        PGDebug.LogError("与服务器连接断开");
        if (!ProxyRoom.Instance.GameOver)
        {
            HudLoading.Instance.ApplicationLoadLevel(SceneName.Level, false, true);
        }
    }
}
