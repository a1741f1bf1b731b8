/*
 * Hides this panel's game object when its Ok action is invoked.
 */
using UnityEngine;
using Newtonsoft.Json;

public class DialogServerState : MonoBehaviour {
	/// <summary>
	/// 关闭面板
	/// </summary>
	public void Invoke_Ok()
	{
		gameObject.SetActive (false);
	}
}
