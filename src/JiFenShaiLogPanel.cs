/*
 * Builds a debug text block for the room user at Index. It lists the nickname, a base and a real
 * team fighting capacity, and the first character's base and final attack, defence and health. It
 * also lists each of the three characters' name, star count and current AI id. Card info comes
 * from the integral data when that user is the local player, and from the adversary data
 * otherwise. That card info then feeds the capacity calculation.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class JiFenShaiLogPanel : MonoBehaviour
{
    public UILabel LogLbl;

    private int _userId;
    private int _charId;

    /// <summary>
    /// Index into RoomState.RoomUserInfos; the user there must have at least three character ids.
    /// </summary>
    public int Index;

    /// <summary>
    /// Kept between calls. For the local user these are created lazily and updated in place;
    /// otherwise they are replaced by the adversary's list.
    /// </summary>
    private CardInfo cardInfo1;
    private CardInfo cardInfo2;
    private CardInfo cardInfo3;

    /// <summary>
    /// Reused across calls and emptied with Remove(0, Length) before each build.
    /// </summary>
    private StringBuilder strBuilder=new StringBuilder();

    public void UpdateUI()
    {
        var roomUser = ProxyRoom.Instance.RoomState.RoomUserInfos[Index];
        var userOriginFc = 0;
        var userFc = 0;
        var mycharacter1 = CharacterManager.Instance.GetCharacter(roomUser.UserId, roomUser.CharacterId[0]);
        var mycharacter2 = CharacterManager.Instance.GetCharacter(roomUser.UserId, roomUser.CharacterId[1]);
        var mycharacter3 = CharacterManager.Instance.GetCharacter(roomUser.UserId, roomUser.CharacterId[2]);
        // Whether the user is the local player is decided from the first character only.
        if (mycharacter1.OneCharacterData.UserId == ProxyUser.Instance.UserId)
        {
            var card1Id = 0;
            var card2Id = 0;
            var card3Id = 0;
            // A test team is used only when Test3vs3MyTeams has exactly three entries and the
            // first is nonzero; {0, 5, 7}, for example, falls back to the integral data card ids.
            if (ConfigManager.Instance.Test3vs3MyTeams.Length == 3 && ConfigManager.Instance.Test3vs3MyTeams[0] != 0)
            {
                card1Id = ConfigManager.Instance.Test3vs3MyTeams[0];
                card2Id = ConfigManager.Instance.Test3vs3MyTeams[1];
                card3Id = ConfigManager.Instance.Test3vs3MyTeams[2];
            }
            else
            {
                card1Id = ProxyUser.Instance.RecGetUserIntegralData.info.Card1.CardId;
                card2Id = ProxyUser.Instance.RecGetUserIntegralData.info.Card2.CardId;
                card3Id = ProxyUser.Instance.RecGetUserIntegralData.info.Card3.CardId;
            }
            // Stars, weapons, skins and step levels always come from the integral data, even when
            // the card ids come from the test team.
            var card1Star = ProxyUser.Instance.RecGetUserIntegralData.info.Card1.CardStar;
            var card2Star = ProxyUser.Instance.RecGetUserIntegralData.info.Card2.CardStar;
            var card3Star = ProxyUser.Instance.RecGetUserIntegralData.info.Card3.CardStar;
            if (cardInfo1 == null)
                cardInfo1 = new CardInfo();
            if (cardInfo2 == null)
                cardInfo2 = new CardInfo();
            if (cardInfo3 == null)
                cardInfo3 = new CardInfo();
            cardInfo1.CardId = card1Id;
            cardInfo1.CardStar = card1Star;
            cardInfo1.WeaponId = ProxyUser.Instance.RecGetUserIntegralData.info.Card1.WeaponId;
            cardInfo1.SkinId = ProxyUser.Instance.RecGetUserIntegralData.info.Card1.SkinId;
            cardInfo1.StepLv = ProxyUser.Instance.RecGetUserIntegralData.info.Card1.StepLv;
            cardInfo2.CardId = card2Id;
            cardInfo2.CardStar = card2Star;
            cardInfo2.WeaponId = ProxyUser.Instance.RecGetUserIntegralData.info.Card2.WeaponId;
            cardInfo2.SkinId = ProxyUser.Instance.RecGetUserIntegralData.info.Card2.SkinId;
            cardInfo2.StepLv = ProxyUser.Instance.RecGetUserIntegralData.info.Card2.StepLv;
            cardInfo3.CardId = card3Id;
            cardInfo3.CardStar = card3Star;
            cardInfo3.WeaponId = ProxyUser.Instance.RecGetUserIntegralData.info.Card3.WeaponId;
            cardInfo3.SkinId = ProxyUser.Instance.RecGetUserIntegralData.info.Card3.SkinId;
            cardInfo3.StepLv = ProxyUser.Instance.RecGetUserIntegralData.info.Card3.StepLv;

        }
        else
        {
            // Expects the returned list to hold at least three entries.
            var cardInfos = Common.GetJiFenShaiAdversaryCardIds(ProxyRoom.Instance.JiFenShaiAdversaryData);
            cardInfo1 = cardInfos[0];
            cardInfo2 = cardInfos[1];
            cardInfo3 = cardInfos[2];
        }
        // The base figure uses OldAttack and MaxOldHealth, and the real one uses Attack and
        // MaxHealth. Defence is the same in both, and only the first character's unit stats feed
        // the team total.
        userOriginFc = Common.CalculateTeamFightingCapacity(mycharacter1.CharacterUnit.OldAttack, mycharacter1.CharacterUnit.Defence,
            mycharacter1.CharacterUnit.MaxOldHealth, cardInfo1, cardInfo2, cardInfo3);
        userFc = Common.CalculateTeamFightingCapacity(mycharacter1.CharacterUnit.Attack, mycharacter1.CharacterUnit.Defence,
               mycharacter1.CharacterUnit.MaxHealth, cardInfo1, cardInfo2, cardInfo3);
        var star1 = cardInfo1.CardStar;
        var star2 = cardInfo2.CardStar;
        var star3 = cardInfo3.CardStar;
        strBuilder.Remove(0, strBuilder.Length);
        strBuilder.AppendLine("昵称:" + roomUser.NickName);
        strBuilder.AppendLine("原始战斗力:" + userOriginFc);
        strBuilder.AppendLine("真实战斗力:" + userFc);
        // Stat values are separated by two spaces and a tab.
        strBuilder.AppendLine("角色原始攻防血:" + mycharacter1.CharacterUnit.OldAttack + "  \t" +
            mycharacter1.CharacterUnit.Defence + "  \t" +
            mycharacter1.CharacterUnit.MaxOldHealth);
        strBuilder.AppendLine("角色最终攻防血:" + mycharacter1.CharacterUnit.Attack + "  \t" +
         mycharacter1.CharacterUnit.Defence + "  \t" +
         mycharacter1.CharacterUnit.MaxHealth);
        strBuilder.AppendLine("角色1:" + mycharacter1.CharacterData.Name + "(" + star1 + "星)");
        strBuilder.AppendLine("角色1AI:" + mycharacter1.CharAICtrl.CurAIId);
        strBuilder.AppendLine("角色2:" + mycharacter2.CharacterData.Name + "(" + star2 + "星)");
        strBuilder.AppendLine("角色2AI:" + mycharacter2.CharAICtrl.CurAIId);
        strBuilder.AppendLine("角色3:" + mycharacter3.CharacterData.Name + "(" + star3 + "星)");
        strBuilder.AppendLine("角色3AI:" + mycharacter3.CharAICtrl.CurAIId);
        LogLbl.text = strBuilder.ToString();
    }
}
