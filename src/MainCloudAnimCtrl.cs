/*
 * Hides its own GameObject when the cloud animation end callback fires.
 */
using UnityEngine;

public class MainCloudAnimCtrl : MonoBehaviour
{
	public void PlayEndCallback()
    {
		gameObject.SetActive(false);
	}
}
