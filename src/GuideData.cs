using System;
using System.Globalization;
/// <summary>
/// 引导数据
/// </summary>
public class GuideData : IClassInit<GuideData>
{
	/// <summary>
	/// 主键
	/// </summary>
	private int _Id;
	/// <summary>
	/// 引导Id
	/// </summary>
	private int _GuideId;
	/// <summary>
	/// 下步引导Id
	/// </summary>
	private int _NextGuideId;
	/// <summary>
	/// 提示
	/// </summary>
	private string _Tips;
	/// <summary>
	/// 提示,不吸痕版本
	/// </summary>
	private string _TipsNoIp;
	/// <summary>
	/// 描述
	/// </summary>
	private string _Descript;
	/// <summary>
	/// 角色Id
	/// </summary>
	private int _PlotId;
	/// <summary>
	/// 首次播放剧情
	/// </summary>
	private bool _FirstPlayPlot;
	/// <summary>
	/// 引导到的按钮Id
	/// </summary>
	private int _GuideBtnId;
	/// <summary>
	/// 依据触发时间点的延迟时间
	/// </summary>
	private float _DelayTime;
	/// <summary>
	/// 引导类型
	/// </summary>
	private GuideType _GuideType;
	/// <summary>
	/// 完成主线关卡
	/// </summary>
	private int _MustFinishGuideId;
	/// <summary>
	/// 启动引导时保存
	/// </summary>
	private bool _SaveWhenStartGuide;
	/// <summary>
	/// 强制触发器 在开始引导前procedure set false, 引导完毕后 procedure set true
	/// </summary>
	private bool _ForceTrigger;
	/// <summary>
	/// 提示框相对位置
	/// </summary>
	private string _TipsPos;
	/// <summary>
	/// 引导 G_OpenLevelPanel 是需要关闭的面板
	/// </summary>
	private int _CloseNestPanel;
	/// <summary>
	/// 移动到镇外
	/// </summary>
	private bool _MoveMainTown;


	public GuideData(){}
	
	/// <summary>
	/// 主键
	/// </summary>
	public int Id
	{
		get{return this._Id;}
		set{this._Id = value;}
	}
	
	/// <summary>
	/// 引导Id
	/// </summary>
	public int GuideId
	{
		get{return this._GuideId;}
		set{this._GuideId = value;}
	}
	
	/// <summary>
	/// 下步引导Id
	/// </summary>
	public int NextGuideId
	{
		get{return this._NextGuideId;}
		set{this._NextGuideId = value;}
	}
	
	/// <summary>
	/// 提示
	/// </summary>
	public string Tips
	{
		get{return this._Tips;}
		set{this._Tips = value;}
	}
	
	/// <summary>
	/// 提示,不吸痕版本
	/// </summary>
	public string TipsNoIp
	{
		get{return this._TipsNoIp;}
		set{this._TipsNoIp = value;}
	}
	
	/// <summary>
	/// 描述
	/// </summary>
	public string Descript
	{
		get{return this._Descript;}
		set{this._Descript = value;}
	}
	
	/// <summary>
	/// 角色Id
	/// </summary>
	public int PlotId
	{
		get{return this._PlotId;}
		set{this._PlotId = value;}
	}
	
	/// <summary>
	/// 首次播放剧情
	/// </summary>
	public bool FirstPlayPlot
	{
		get{return this._FirstPlayPlot;}
		set{this._FirstPlayPlot = value;}
	}
	
	/// <summary>
	/// 引导到的按钮Id
	/// </summary>
	public int GuideBtnId
	{
		get{return this._GuideBtnId;}
		set{this._GuideBtnId = value;}
	}
	
	/// <summary>
	/// 依据触发时间点的延迟时间
	/// </summary>
	public float DelayTime
	{
		get{return this._DelayTime;}
		set{this._DelayTime = value;}
	}
	
	/// <summary>
	/// 引导类型
	/// </summary>
	public GuideType GuideType
	{
		get{return this._GuideType;}
		set{this._GuideType = value;}
	}
	
	/// <summary>
	/// 完成主线关卡
	/// </summary>
	public int MustFinishGuideId
	{
		get{return this._MustFinishGuideId;}
		set{this._MustFinishGuideId = value;}
	}
	
	/// <summary>
	/// 启动引导时保存
	/// </summary>
	public bool SaveWhenStartGuide
	{
		get{return this._SaveWhenStartGuide;}
		set{this._SaveWhenStartGuide = value;}
	}
	
	/// <summary>
	/// 强制触发器 在开始引导前procedure set false, 引导完毕后 procedure set true
	/// </summary>
	public bool ForceTrigger
	{
		get{return this._ForceTrigger;}
		set{this._ForceTrigger = value;}
	}
	
	/// <summary>
	/// 提示框相对位置
	/// </summary>
	public string TipsPos
	{
		get{return this._TipsPos;}
		set{this._TipsPos = value;}
	}
	
	/// <summary>
	/// 引导 G_OpenLevelPanel 是需要关闭的面板
	/// </summary>
	public int CloseNestPanel
	{
		get{return this._CloseNestPanel;}
		set{this._CloseNestPanel = value;}
	}
	
	/// <summary>
	/// 移动到镇外
	/// </summary>
	public bool MoveMainTown
	{
		get{return this._MoveMainTown;}
		set{this._MoveMainTown = value;}
	}
	
	/// <summary>
	/// 初始化, 格式:char[]{','}
	/// </summary>
	public GuideData Init(string _param)
	{
		// The row must hold at least 17 columns in this order. Tip and description texts cannot
		// contain commas.
		string[] param = _param.Split(',');
	  	
		// An empty column leaves the field at 0, or at its earlier value if this object is being
		// filled again.
		if (!string.IsNullOrEmpty(param[0])) _Id = int.Parse(param[0]);
	  	
		if (!string.IsNullOrEmpty(param[1])) _GuideId = int.Parse(param[1]);
	  	
		if (!string.IsNullOrEmpty(param[2])) _NextGuideId = int.Parse(param[2]);
	  	
		_Tips = param[3];
	  	
		_TipsNoIp = param[4];
	  	
		_Descript = param[5];
	  	
		if (!string.IsNullOrEmpty(param[6])) _PlotId = int.Parse(param[6]);
	  	
		// The bool columns accept only "True" or "False" in any letter case. Anything else throws
		// a FormatException.
		if (!string.IsNullOrEmpty(param[7])) _FirstPlayPlot = bool.Parse(param[7]);
	  	
		if (!string.IsNullOrEmpty(param[8])) _GuideBtnId = int.Parse(param[8]);
	  	
		// DelayTime is parsed with the invariant culture, so the decimal separator is a dot on
		// every device.
		if (!string.IsNullOrEmpty(param[9])) _DelayTime = float.Parse(param[9], CultureInfo.InvariantCulture);
	  	
		// The guide type goes through Convert2EnumType. An empty column keeps the default enum
		// value.
		if (!string.IsNullOrEmpty(param[10])) _GuideType = param[10].Convert2EnumType<GuideType>();
	  	
		if (!string.IsNullOrEmpty(param[11])) _MustFinishGuideId = int.Parse(param[11]);
	  	
		if (!string.IsNullOrEmpty(param[12])) _SaveWhenStartGuide = bool.Parse(param[12]);
	  	
		if (!string.IsNullOrEmpty(param[13])) _ForceTrigger = bool.Parse(param[13]);
	  	
		// TipsPos is stored as raw text, so any coordinate separator inside it must not be a
		// comma.
		_TipsPos = param[14];
	  	
		if (!string.IsNullOrEmpty(param[15])) _CloseNestPanel = int.Parse(param[15]);
	  	
		if (!string.IsNullOrEmpty(param[16])) _MoveMainTown = bool.Parse(param[16]);
	  	
	  	return this;
	}
	
	/// <summary>
	/// 以特定格式输出类成员值, 通过Init函数可直接转为此类
	/// </summary>
	public override string ToString()
	{
		// The output has the same column order as Init. The guide type prints by enum name.
		return  Id+","+GuideId+","+NextGuideId+","+Tips+","+TipsNoIp+","+Descript+","+PlotId+","+FirstPlayPlot+","+GuideBtnId+","+DelayTime+","+GuideType+","+MustFinishGuideId+","+SaveWhenStartGuide+","+ForceTrigger+","+TipsPos+","+CloseNestPanel+","+MoveMainTown;
	}
	
	/// <summary>
	/// 以可读格式输出类成员值
	/// </summary>
	public string GetString()
	{
		return Id + "\t" + GuideId + "\t" + NextGuideId + "\t" + Tips + "\t" + TipsNoIp + "\t" + Descript + "\t" + PlotId + "\t" + FirstPlayPlot + "\t" + GuideBtnId + "\t" + DelayTime + "\t" + GuideType + "\t" + MustFinishGuideId + "\t" + SaveWhenStartGuide + "\t" + ForceTrigger + "\t" + TipsPos + "\t" + CloseNestPanel + "\t" + MoveMainTown;
	}
}
