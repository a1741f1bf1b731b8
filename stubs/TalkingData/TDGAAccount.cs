// Stand-in for the TalkingData game analytics SDK: the player account, whose settings are written to the log.
using System;

public class TDGAAccount
{
	readonly string _accountId;

	TDGAAccount(string accountId)
	{
		_accountId = accountId;
	}

	public static TDGAAccount SetAccount(string accountId)
	{
		TalkingDataGA.Log("SetAccount " + accountId);
		return new TDGAAccount(accountId);
	}

	// The account-type enum lives in the game (AccountType), so any enum value is taken.
	public void SetAccountType(Enum accountType)
	{
		TalkingDataGA.Log("SetAccountType " + _accountId + " " + accountType);
	}

	public void SetAccountName(string accountName)
	{
		TalkingDataGA.Log("SetAccountName " + _accountId + " " + accountName);
	}

	public void SetLevel(int level)
	{
		TalkingDataGA.Log("SetLevel " + _accountId + " " + level);
	}

	public void SetGameServer(string gameServer)
	{
		TalkingDataGA.Log("SetGameServer " + _accountId + " " + gameServer);
	}
}
