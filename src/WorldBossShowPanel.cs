/*
 * Displays world-boss status: the boss card from the activity's level, the day's affix text, a
 * boss-killed tip, and the top three damage dealers from a server broadcast. AddListener and
 * RemoveListener must be called in pairs around the panel's lifetime, and Close exits every damage
 * slot.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

public class WorldBossShowPanel : MonoBehaviour 
{
	public List<WorldBossDamageShowLb> m_No123DpsLst;
	public UISlider m_BossBlood;
	public HeroCard m_WorldBossCard;
	public UILabel m_CurrDayBuffLb;


	public GameObject m_BossKilledTips;

	public void AddListener()
	{
		Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>( WEB_MSG_TYPE.REQ_WORLDBOSS_LASTESTONEMINDAMAGELST.ToString(), _getWorldBossDamageLst );
	}

	public void ShowBossSkilledTips(bool active)
	{
		m_BossKilledTips.SetActive(active);
	}

	public void RemoveListener()
	{
		Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>( WEB_MSG_TYPE.REQ_WORLDBOSS_LASTESTONEMINDAMAGELST.ToString(), _getWorldBossDamageLst );

	}

	///--===== rev msg=====
	private void _getWorldBossDamageLst(RecWebBase rec)
	{
		RecWorldBossLastestOneMinDamageLst recLst = rec as RecWorldBossLastestOneMinDamageLst;
		if(recLst!=null && recLst.m_DamageLst!=null)
		{
			// Sorts the received list itself, in descending order of damage.
			recLst.m_DamageLst.Sort((o1, o2)=>
			{
			   return o2.m_PlayerDamage.CompareTo(o1.m_PlayerDamage);
			});

			List<PlayerDamageInfo> infoLst = new List<PlayerDamageInfo>();
			// Takes at most the first three entries, so fewer results give a shorter list.
			for(int i=0; i<3; i++)
			{
				if(i < recLst.m_DamageLst.Count)
				{
					infoLst.Add(recLst.m_DamageLst[i]);
				}
			}

			_show3HighestDps(infoLst);
		}
	}

	public void RefeshBoss()
	{
		// Walks the level's spawn ids in order and shows only the first spawner flagged as boss.
		NewLevelData levelData = DataManager.NewLevelData.GetObject( ProxyWorldBoss.Instance.WorldBossActivity.m_LevelId );

		List<int> lst= levelData.GetSpawnIDLst();
		for(int i=0; i<lst.Count; i++)
		{
			var spawnerData = DataManager.CharacterSpawnerData.GetObject( lst[i] );
			if(spawnerData.IsBoss)
			{
				CardInfo info = new CardInfo();
				SceneCharacterData sceneData = DataManager.SceneCharacterData.GetObject( spawnerData.SceneCharacterId );
				info.CardId = sceneData.CharacterId;
				info.SkinId = sceneData.SkinID;
				m_WorldBossCard.UpdateUI(info, false, 24, "UI", true, true, false, true);
				break;
			}
		}
	}

	private void _show3HighestDps(List<PlayerDamageInfo> damageInfoLst)
	{
		for(int i=0; i<damageInfoLst.Count; i++)
		{
			// The third argument falls with rank: 1.5, 1.0 and 0.5 for ranks one to three.
			m_No123DpsLst[i].SetData( damageInfoLst[i].m_PlayerName, damageInfoLst[i].m_PlayerDamage, (3-i)/2f );
        }

		// Slots without data are hidden.
		for(int i=damageInfoLst.Count; i<m_No123DpsLst.Count; i++)
		{
			m_No123DpsLst[i].DisShow();
		}
	}


	private void _show()
	{

	}

	public void ShowAffix()
	{
		m_CurrDayBuffLb.text = ProxyWorldBoss.Instance.WorldBossActivity.GetCurrDayAffixData().Descript;
	}

	public void Close()
	{
		for(int i=0; i<m_No123DpsLst.Count; i++)
		{
			m_No123DpsLst[i].OnExit();
		}
	}
}
