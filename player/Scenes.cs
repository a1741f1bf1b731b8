// The objects each scene of the game starts with (the part of Unity's scenes that the code needs).
using UnityEngine;

public static class Scenes
{
	// registered in the order of the SceneName enum, so that Application.LoadLevel(int) finds them
	public static void Register()
	{
		EngineHost.RegisterScene(SceneName.MainMenu.ToString(), MainMenu);
		EngineHost.RegisterScene(SceneName.Level.ToString(), Level);
		EngineHost.RegisterScene(SceneName.Test.ToString(), Test);
	}

	static void MainMenu()
	{
		ConfigManager config = EngineHost.CreateObject("ConfigManager___", typeof(ConfigManager)).GetComponent<ConfigManager>();
		// the screens that finish opening in a coroutine (InitByCoroutine) behind the waiting panel
		config.NeedOpenWaitingPanelHuds = new System.Collections.Generic.List<HudType>();
		foreach (System.Type t in typeof(HudBase).Assembly.GetTypes())
			if (t.IsSubclassOf(typeof(HudBase)) && t.GetMethod("InitByCoroutine").DeclaringType != typeof(HudBase) && System.Enum.TryParse(t.Name, out HudType hud))
				config.NeedOpenWaitingPanelHuds.Add(hud);
		Huds(typeof(HudMainMenu));
		const string menuPath = "HudRoot/AllHuds/ShowHudRoot/HudMainMenu";
		HudMainMenu menu = GameObject.Find(menuPath).GetComponent<HudMainMenu>();
		menu.HudLevelType = HudLevelType.Main;
		// a copyright label for each game name, and the three title animations (plain, traditional, JP)
		menu.m_FuckInfoArr = Row<UILabel>(menuPath + "/m_FuckInfoArr", System.Enum.GetValues(typeof(GameNameType)).Length);
		menu.m_AnimObjArr = System.Array.ConvertAll(Row<Transform>(menuPath + "/m_AnimObjArr", 3), t => t.gameObject);
		EngineHost.CreateObject(menuPath + "/DefaultServer", typeof(DefaultServer));
		Start(SceneName.MainMenu);
	}

	static void Level()
	{
		Huds(typeof(HudMain));
		const string mainPath = "HudRoot/AllHuds/ShowHudRoot/HudMain";
		HudMain main = GameObject.Find(mainPath).GetComponent<HudMain>();
		// the town stays under the screens it opens (they close what shares their level)
		main.HudLevelType = HudLevelType.Main;
		// the clouds of the town as the first effect of a Nest screen's opening (HudMain.OnStartOpenNestPanel needs one);
		// no tween of their own, so PanelEffect.Do calls back at once (a delay here would outlast the close that
		// FailGuide begins while the map reopens after a defeat, and the opening would go on over it)
		main.OpenNestPanelEffects.Add(new PanelEffect { Trans = main.MainMiddlePanel.CloudRoot.transform });
		// and the common top bar of Nest screens sliding in (NestCommonPanel.DoTween calls back through the first)
		main.NestCommonPanel.PanelEffectEnters.Add(new PanelEffect { Trans = main.NestCommonPanel.transform, StartPosition = new Vector3(0f, 200f, 0f), EndPosition = Vector3.zero, PositionDuration = 0.3f });
		// the town's six places for the Q figures (TownPopAwardPanel._maxNum)
		main.TownPopAwardPanel._townPopAwardItemsPoss = new System.Collections.Generic.List<GameObject>(
			System.Array.ConvertAll(Row<Transform>(mainPath + "/TownPopAwardPanel/Pos", 6), t => t.gameObject));
		// the resource levels' button of the middle panel (Invoke_OpenResources), the guides' button 5
		EngineHost.CreateObject(mainPath + "/MainMiddlePanel/ResourcesBtn", typeof(GuideBtn)).GetComponent<GuideBtn>().GuideBtnId = 5;
		// the mail's icon in the town's right column (MainRightPanel sorts its icons into its grids)
		HudButton mail = EngineHost.CreateObject(mainPath + "/MainRightPanel/MailIcon", typeof(HudButton)).GetComponent<HudButton>();
		mail.hudType = HudType.HudMail;
		main.MainRightPanel.AllIcons.Add(mail.gameObject);
		// the red points of the town's buttons: the mail's count of unread mails, the tasks' point
		EngineHost.CreateObject(mainPath + "/MainRightPanel/MailIcon/RedPointMail", typeof(RedPointMail));
		RedPoint task = EngineHost.CreateObject(mainPath + "/MainBottomPanel/TaskRedPoint", typeof(RedPoint)).GetComponent<RedPoint>();
		task.RedPointType = RedPointType.主界面_任务;
		task.UpdateUI();
		// the money tree's point in the top bar: a free shake waits, or a reward of the tree
		main.MainTopPanel.RedPoint_YaoQianShu.RedPointType = RedPointType.主界面_摇钱树;
		main.MainTopPanel.RedPoint_YaoQianShu.UpdateUI();
		// the map button's system (a SystemBtn on the button, named after its system): opened in the town once its stage is passed
		EngineHost.CreateObject(mainPath + "/MainBottomPanel/Level_FuBen", typeof(SystemTownUIBtn), typeof(SystemBtn))
			.GetComponent<SystemBtn>().SystemBtnType = SystemBtnType.SystemTownUIBtn;
		// the ranking's building (Invoke_OpenHudPaiHangBang), opened in the town once its stage is passed; the guides' button 12
		GameObject rank = EngineHost.CreateObject(mainPath + "/MainMiddlePanel/PaiHangBangSystem", typeof(SystemTownUIBtn), typeof(SystemBtn), typeof(GuideBtn));
		rank.GetComponent<SystemBtn>().SystemBtnType = SystemBtnType.SystemTownUIBtn;
		rank.GetComponent<SystemBtn>().SystemType = SystemType.PaiHangBangSystem;
		rank.GetComponent<GuideBtn>().GuideBtnId = 12;
		EngineHost.CreateObject("TownWeatherManager", typeof(TownWeatherManager));
		Start(SceneName.Level);
	}

	static void Test()
	{
		Huds(null);
		EngineHost.CreateObject("CameraManager", typeof(CameraManager));
		EngineHost.CreateObject("StreetControl", typeof(StreetControl));
		EngineHost.CreateObject("WuGongPlayEffectManager", typeof(WuGongPlayEffectManager));
		EngineHost.CreateObject("StartMatchInfoPanel", typeof(StartMatchInfoPanel));
		Start(SceneName.Test);
	}

	// the UI root with its camera and the screens the scene shows from the start
	static void Huds(System.Type shown)
	{
		EngineHost.CreateObject("HudRoot", typeof(HudRoot));
		if (shown != null)
			EngineHost.CreateObject("HudRoot/AllHuds/ShowHudRoot/" + shown.Name, shown);
	}

	// the elements of an array field that the scene wires: children path0, path1 ...
	static T[] Row<T>(string path, int count) where T : Component
	{
		T[] row = new T[count];
		for (int i = 0; i < count; i++)
			row[i] = EngineHost.CreateObject(path + i, typeof(T)).GetComponent<T>();
		return row;
	}

	static void Start(SceneName scene)
	{
		EngineHost.CreateObject("InitScene", typeof(InitScene)).GetComponent<InitScene>().sceneName = scene.ToString();
		EngineHost.CreateObject("InitSceneLate", typeof(InitSceneLate));
		EngineHost.CreateObject("InitGame", typeof(InitGame));
	}
}
