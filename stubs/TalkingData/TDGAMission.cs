// Stand-in for the TalkingData game analytics SDK: mission records, written to the log.
public static class TDGAMission
{
	public static void OnBegin(string missionId)
	{
		TalkingDataGA.Log("Mission.OnBegin " + missionId);
	}

	public static void OnCompleted(string missionId)
	{
		TalkingDataGA.Log("Mission.OnCompleted " + missionId);
	}

	public static void OnFailed(string missionId, string cause)
	{
		TalkingDataGA.Log("Mission.OnFailed " + missionId + " " + cause);
	}
}
