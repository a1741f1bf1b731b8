/*
 * Shows a player info tile for two system types whose data comes from a server. Init clears the
 * flags. If the system is unlocked and UserId is at least 0, it shows the waiting flag and sends
 * either the integral or the PVP request. ReqSuccessCallback swaps the waiting flag for the
 * content flag and calls UpdateUI. On the first Init only, guarded by _initOnce, it builds three
 * Card instances under ItemsRootTrans and sets the title. UpdateUI fills those cards and the rank
 * and points labels from the response cached on ProxyUser.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerInfoNetworkItem : PlayerInfoItem
{
	public GameObject WaitingNetworkFlag;

	private bool _initOnce;

	public void ReqSuccessCallback()
	{
		// Runs when a request succeeds and reveals the content that UpdateUI then fills.
		WaitingNetworkFlag.SetActive(false);
		ContentFlag.SetActive(true);
		LockFlag.SetActive(false);
		UpdateUI();
	}

	public override void Init()
	{
		base.Init();
		WaitingNetworkFlag.SetActive(false);
		ContentFlag.SetActive(false);
		LockFlag.SetActive(false);
		// A locked system, or one unlocked while UserId is negative, shows only the lock flag, and
		// no request is sent.
		if (SystemUtil.IsUnlockSystem(Type))
		{
			if (ProxyUser.Instance.UserId >= 0)
			{
				WaitingNetworkFlag.SetActive(true);
				if (Type == SystemType.JiFenShai)
				{
					ReqGetUserIntegralData reqGetUserIntegralData = new ReqGetUserIntegralData();
					reqGetUserIntegralData.DeviceId = Common.GetReallyDeviceId();
					reqGetUserIntegralData.Channel = CallJavaManager.Instance.GetTDAppChannel();
					// ForceReq is set on both requests, and each points its success back to
					// ReqSuccessCallback.
					reqGetUserIntegralData.ForceReq = true;
					reqGetUserIntegralData.ReqSuccessCallback = ReqSuccessCallback;
					reqGetUserIntegralData.HttpRequest();
				}
				else if (Type == SystemType.JueDouChang)
				{
					ProxyUser.Instance.ReqingPVPInfoErrorTip = false;
					ReqPVPInfo reqPVPInfo = new ReqPVPInfo();
					reqPVPInfo.DeviceId = Common.GetReallyDeviceId();
					reqPVPInfo.Channel = CallJavaManager.Instance.GetTDAppChannel();
					reqPVPInfo.ForceReq = true;
					reqPVPInfo.ReqSuccessCallback = ReqSuccessCallback;
					reqPVPInfo.HttpRequest();
				}
			}
			else
			{
				WaitingNetworkFlag.SetActive(false);
				LockFlag.SetActive(true);
			}
		}
		else
		{
			LockFlag.SetActive(true);
		}
		// The flags and the request repeat on every Init, but the cards and title are built only
		// once.
		if (_initOnce)
		{
			return;
		}
		_childItems = new List<GameObject>();
		if (Type == SystemType.JiFenShai)
		{
			_distance = 60f;
			_clildItemMaxNum = 3;
			ItemsRootTrans.localPosition = new Vector3(137f, -50.6f, 0f);
			if (_childItems == null || _childItems.Count == 0)
			{
				for (int i = 0; i < _clildItemMaxNum; i++)
				{
					GameObject card = Object.Instantiate(GameRunningData.Instance.Load<GameObject>("Hud/$Items/Card"));
					card.transform.parent = ItemsRootTrans;
					// The cards sit 75 units apart: x is 0, 75 and 150 relative to a root at (137,
					// -50.6).
					card.transform.localPosition = new Vector3(75 * i, 0f, 0f);
					card.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
					_childItems.Add(card.gameObject);
				}
			}
			Title.text = "英雄大会";
		}
		if (Type == SystemType.JueDouChang)
		{
			_distance = 60f;
			_clildItemMaxNum = 3;
			ItemsRootTrans.localPosition = new Vector3(137f, -50.6f, 0f);
			if (_childItems == null || _childItems.Count == 0)
			{
				for (int j = 0; j < _clildItemMaxNum; j++)
				{
					GameObject card = Object.Instantiate(GameRunningData.Instance.Load<GameObject>("Hud/$Items/Card"));
					card.transform.parent = ItemsRootTrans;
					card.transform.localPosition = new Vector3(75 * j, 0f, 0f);
					card.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
					_childItems.Add(card);
				}
			}
			Title.text = "生死论剑";
		}
		_initOnce = true;
	}

	public override void UpdateUI()
	{
		base.UpdateUI();
		// Does nothing for a type until its response is cached on ProxyUser.
		if (Type == SystemType.JiFenShai && ProxyUser.Instance.RecGetUserIntegralData != null)
		{
			List<CardInfo> cardInfos = new List<CardInfo>();
			cardInfos.Add(ProxyUser.Instance.RecGetUserIntegralData.info.Card1);
			cardInfos.Add(ProxyUser.Instance.RecGetUserIntegralData.info.Card2);
			cardInfos.Add(ProxyUser.Instance.RecGetUserIntegralData.info.Card3);
			for (int i = 0; i < _clildItemMaxNum; i++)
			{
				Card card = _childItems[i].GetComponent<Card>();
				// Each card is filled from the character table by the card id, with its star
				// count. Its collider is disabled, so the card does not take input.
				card.Init(Ex.GetObject(DataManager.CharacterData, cardInfos[i].CardId), cardInfos[i].CardStar);
				card.BoxCollider2d.enabled = false;
				card.gameObject.SetActive(true);
			}
			Tip1.text = ProxyUser.Instance.RecGetUserIntegralData.info.rank.ToString();
			Tip2.text = ProxyUser.Instance.RecGetUserIntegralData.info.point.ToString();
		}
		if (Type == SystemType.JueDouChang && ProxyUser.Instance.RecPVPInfo != null)
		{
			List<CardInfo> cardInfos = new List<CardInfo>();
			cardInfos.Add(ProxyUser.Instance.RecPVPInfo.pvpinfo.card1);
			cardInfos.Add(ProxyUser.Instance.RecPVPInfo.pvpinfo.card2);
			cardInfos.Add(ProxyUser.Instance.RecPVPInfo.pvpinfo.card3);
			for (int j = 0; j < _clildItemMaxNum; j++)
			{
				Card card = _childItems[j].GetComponent<Card>();
				card.Init(Ex.GetObject(DataManager.CharacterData, cardInfos[j].CardId), cardInfos[j].CardStar);
				card.BoxCollider2d.enabled = false;
				card.gameObject.SetActive(true);
			}
			// Tip1 shows the rank and Tip2 the points, for both system types.
			Tip1.text = ProxyUser.Instance.RecPVPInfo.pvpinfo.rank.ToString();
			Tip2.text = ProxyUser.Instance.RecPVPInfo.pvpinfo.pvppoint.ToString();
		}
	}
}
