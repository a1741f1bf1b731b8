using UnityEngine;

/// <summary>
/// Base for every AI value source; the factory picks a subclass, and Init stores the ids before
/// Parse so subclasses can use them while parsing.
/// </summary>
public class AIGetValueBase : IGetValue {
	
	protected int _aiID;
	protected int _id;
	protected int _uniqueId;
	
	public AIGetValueBase() {
	}
	
	/// <summary>
	/// 初始化传进的数据
	/// </summary>
	/// <param name="datas">Datas.</param>
	public virtual void Init(int aiid, int id, string datas, int uid = -1) {
		this._aiID = aiid;
		this._id = id;
		// Parse runs last, so _aiID and _id are already set for subclasses that build child
		// values.
		Parse(datas);
	}
	
	/// <summary>
	/// 得到结果
	/// </summary>
	/// <returns>The result with string.</returns>
	public virtual string GetResultWithString(object[] methodParams) {
		return string.Empty;
	}
	
	/// <summary>
	/// -1 is only the default for subclasses that do not override this.
	/// </summary>
	public virtual float GetResultWithFloat(object[] methodParams) {
		return -1.0f;
	}
	
	/// <summary>
	/// 解析数据大的可以写在子类
	/// </summary>
	/// <param name="datats">Datats.</param>
	public virtual void Parse(string datats) {
	}	
	
}
