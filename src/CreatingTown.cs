/*
 * Switches a town marker between a building sign, a locked sign and hidden, according to the given
 * state.
 */
using UnityEngine;

public class CreatingTown : MonoBehaviour {

    public GameObject Root;
    /// <summary>
    /// 建设中的标志
    /// </summary>
	public GameObject CreatingObj;
    /// <summary>
    /// 还未解锁的标志
    /// </summary>
    public GameObject LockObj;

    public UILabel Text;

    /// <summary>
    /// Creating and Lock show the root with exactly one of the two signs. Unlock hides the whole
    /// root. Any other value leaves the objects as they were.
    /// </summary>
    public void Init(CreatingTownType type) {

        if (type == CreatingTownType.Creating) {
            Root.SetActive(true);
            CreatingObj.SetActive(true);
            LockObj.SetActive(false);
        }
        else if (type == CreatingTownType.Lock) {
            Root.SetActive(true);
            CreatingObj.SetActive(false);
            LockObj.SetActive(true);
        }
        else if (type == CreatingTownType.Unlock) {
            Root.SetActive(false);
        }
    }
}
