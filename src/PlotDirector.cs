/*
 * Runs a scripted sequence of director entries in which characters in the scene are made to
 * perform AI states. Trigger hides the battle HUD root, swaps HUDs, halts the player role and
 * pauses AI, then PlayNextPlot walks the entries by index. Each entry's state, or an
 * immediate-advance flag, calls back into PlayNextPlot. Every created state is kept in _states and
 * ticked by Update. When the index runs past the last entry, End restores HUDs and AI and either
 * chains to a follow-up plot or fires the end callback.
 */
using System.Collections.Generic;
using PG;
using UnityEngine;
public class PlotDirector : PlotBase
{
	/// <summary>
	/// Entries of the running plot, cast from the base plot data in Trigger and indexed by
	/// _curDirectorIndex.
	/// </summary>
	private List<PlotDirectorData> _directorDatas;

	/// <summary>
	/// -1 means no entry has started; PlayNextPlot increments before use, so the first entry played
	/// is index 0.
	/// </summary>
	private int _curDirectorIndex = -1;

	/// <summary>
	/// States started by this plot, kept so Update can tick them. The list is cleared only in Init,
	/// so states from earlier entries stay in it.
	/// </summary>
	private List<StateBase> _states = new List<StateBase>();

	public PlotDirector()
	{
	}

	public override void Init(string param = "")
	{
		base.Init(param);
		_plotType = PlotType.PlotDirector;
		this._states.Clear();
	}

	public override bool Trigger(int plotId, Callback endCallback)
	{
		if (base.Trigger(plotId, endCallback))
		{
			HudBattleTest hudBattleTest = HudManager.Instance.GetHud(HudType.HudBattleTest) as HudBattleTest;
			if (hudBattleTest != null)
			{
				hudBattleTest.RootOffset.SetActive(false);
			}
			HudManager.Instance.OpenHud(HudType.HudPlotDirector, true, null, true, string.Empty);
			HudManager.Instance.CloseHud(HudType.HudSingle, false, default(Callback), false);
			if (CharacterManager.Instance.Role != null)
			{
				CharacterManager.Instance.Role.MoveCtrl.ChangeMoveState(MoveState.NotMove, true);
				CharacterManager.Instance.Role.MoveCtrl.EndMove(true);
			}
			this.AI(false);
			this._directorDatas = new List<PlotDirectorData>();
			for (int i = 0; i < base._plotDatas.Count; i++)
			{
				this._directorDatas.Add(base._plotDatas[i] as PlotDirectorData);
			}
			// Reset so that each trigger starts again from entry 0.
			this._curDirectorIndex = -1;
			this.PlayNextPlot();
			return true;
		}
		return false;
	}

	public override void Update()
	{
		base.Update();
		if (this._states != null)
		{
			for (int i = 0; i < this._states.Count; i++)
			{
				// Only states still in use are ticked; finished ones stay in the list but are
				// skipped.
				if (this._states[i] != null && this._states[i].Using)
				{
					this._states[i].Update();
				}
			}
		}
	}

	public override void End()
	{
		base.End();
		this.AI(true);
		HudBattleTest hudBattleTest = HudManager.Instance.GetHud(HudType.HudBattleTest) as HudBattleTest;
		if (hudBattleTest != null)
		{
			hudBattleTest.RootOffset.SetActive(true);
		}
		HudManager.Instance.CloseHud(HudType.HudPlotDirector, true, default(Callback), false);
		HudManager.Instance.OpenHud(HudType.HudSingle, true, null, true, string.Empty);
		// If the last entry names a follow-up plot, the end callback is handed to that plot
		// instead of being called here, so the caller is notified only when the whole chain
		// finishes.
		bool endHere = true;
		if (this._plotDatas != null && this._plotDatas.Count > 0 && this._plotDatas[this._plotDatas.Count - 1].NextPlotId > 0)
		{
			endHere = false;
			PlotManager.Instance.TriggerPlot(this._plotDatas[this._plotDatas.Count - 1].NextPlotId, EndCallback, string.Empty);
		}
		if (endHere && EndCallback != null)
		{
			EndCallback();
			// Cleared so the callback fires at most once.
			EndCallback = null;
		}
	}

	public void PlayNextPlot()
	{
		this._curDirectorIndex++;
		// Example: with three entries, the fourth call moves the index to 3, which is past 2, so
		// the sequence ends.
		if (this._curDirectorIndex > this._directorDatas.Count - 1)
		{
			this.End();
			return;
		}
		// An entry whose actors cannot be found is skipped by recursing straight on to the next
		// one.
		if (!this.TriggerPlot(this._curDirectorIndex))
		{
			this.PlayNextPlot();
		}
	}

	private bool TriggerPlot(int index)
	{
		PlotDirectorData plotDirectorData = this._directorDatas[index];
		List<CharacterBase> actors = new List<CharacterBase>();
		// A nonzero AvatarId wins. Otherwise Actor -2 or 0 picks the player role, -3 and -4 pick
		// partner slots 0 and 1, and any other value is matched against spawner ids in the current
		// wave.
		if (plotDirectorData.AvatarId != 0)
		{
			List<CharacterBase> avatars = PlotManager.Instance.FindAvatars(plotDirectorData.AvatarId);
			if (avatars != null && avatars.Count != 0)
			{
				actors.AddRange(avatars);
			}
		}
		else if (plotDirectorData.Actor == -2 || plotDirectorData.Actor == 0)
		{
			actors.Add(CharacterManager.Instance.Role);
		}
		else if (plotDirectorData.Actor == -3)
		{
			CharacterBase partner = CharacterManager.Instance.GetPartnerCharacter(0);
			if (partner != null)
			{
				actors.Add(partner);
			}
		}
		else if (plotDirectorData.Actor == -4)
		{
			CharacterBase partner = CharacterManager.Instance.GetPartnerCharacter(1);
			if (partner != null)
			{
				actors.Add(partner);
			}
		}
		else if (plotDirectorData.Actor != 0)
		{
			FightModeSingleTest fightModeSingleTest = FightManager.Instance.CurFightMode as FightModeSingleTest;
			if (fightModeSingleTest != null && fightModeSingleTest.LevelManager.LevelMode.CurWave != null)
			{
				List<LevelCharSpawner> charSpawnerLst = fightModeSingleTest.LevelManager.LevelMode.CurWave.CharSpawnerLst;
				int i = 0;
				int count = charSpawnerLst.Count;
				while (i < count)
				{
					LevelCharSpawner levelCharSpawner = charSpawnerLst[i];
					// Every spawner with a matching id contributes its active characters, so one
					// entry can drive several characters.
					if (levelCharSpawner.Data.Id == plotDirectorData.Actor)
					{
						int j = 0;
						int charCount = levelCharSpawner.Characters.Count;
						while (j < charCount)
						{
							if (levelCharSpawner.Characters[j].gameObject.activeSelf)
							{
								actors.Add(levelCharSpawner.Characters[j]);
							}
							j++;
						}
					}
					i++;
				}
			}
		}
		// Returning false lets PlayNextPlot skip this entry.
		if (actors == null || actors.Count == 0)
		{
			PGDebug.LogError("没有找到对应角色 : " + plotDirectorData.Actor);
			return false;
		}
		// All actors of the entry share one state description built from the entry's event type
		// and parameter.
		AIStateData aIStateData = new AIStateData();
		aIStateData.StateType = (int)plotDirectorData.EventType;
		aIStateData.StateParam = plotDirectorData.EventParam;
		for (int k = 0; k < actors.Count; k++)
		{
			// Only the first actor's state controls when the sequence advances; the other actors
			// run alongside it without a callback.
			if (k == 0)
			{
				StateBase stateBase = StateFactory.Instance.CreateState(aIStateData, actors[k], null);
				// With RightNowToNext set, the next entry is started before this state is even
				// triggered, so the sequence does not wait for it. Otherwise the state's end
				// callback advances the sequence.
				if (plotDirectorData.RightNowToNext > 0)
				{
					this.StateEndCallback();
					stateBase.Trigger(null, false);
				}
				else
				{
					stateBase.Trigger(new Callback(this.StateEndCallback), false);
				}
				this._states.Add(stateBase);
			}
			else
			{
				StateBase stateBase = StateFactory.Instance.CreateState(aIStateData, actors[k], null);
				stateBase.Trigger(null, false);
				this._states.Add(stateBase);
			}
		}
		return true;
	}

	public void StateEndCallback()
	{
		this.PlayNextPlot();
	}

	public void AI(bool active)
	{
		// Outside the single test fight mode there is no AI to pause or resume.
		FightModeSingleTest fightModeSingleTest = FightManager.Instance.CurFightMode as FightModeSingleTest;
		if (fightModeSingleTest == null)
		{
			return;
		}
		LevelWave curWave = fightModeSingleTest.LevelManager.LevelMode.CurWave;
		if (curWave != null)
		{
			int i = 0;
			int count = curWave.CharSpawnerLst.Count;
			while (i < count)
			{
				LevelCharSpawner levelCharSpawner = curWave.CharSpawnerLst[i];
				int j = 0;
				int charCount = levelCharSpawner.Alivecharacters.Count;
				while (j < charCount)
				{
					if (levelCharSpawner.Alivecharacters[j] != null)
					{
						// True resets each alive wave character's state AI and false stops it.
						// Both partners below get the same treatment.
						if (active)
						{
							levelCharSpawner.Alivecharacters[j].CharAICtrl.ResetStateAI();
						}
						else
						{
							levelCharSpawner.Alivecharacters[j].CharAICtrl.StopAI();
						}
					}
					j++;
				}
				i++;
			}
		}
		CharacterBase partnerCharacter = CharacterManager.Instance.GetPartnerCharacter(0);
		CharacterBase partnerCharacter2 = CharacterManager.Instance.GetPartnerCharacter(1);
		if (active)
		{
			if (partnerCharacter != null)
			{
				partnerCharacter.CharAICtrl.ResetStateAI();
			}
			if (partnerCharacter2 != null)
			{
				partnerCharacter2.CharAICtrl.ResetStateAI();
			}
		}
		else
		{
			if (partnerCharacter != null)
			{
				partnerCharacter.CharAICtrl.StopAI();
			}
			if (partnerCharacter2 != null)
			{
				partnerCharacter2.CharAICtrl.StopAI();
			}
		}
	}
}
