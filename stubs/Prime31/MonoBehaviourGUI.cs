// Stand-in for Prime31 StoreKit: MonoBehaviourGUI, the base of the store's test GUI. The project's subclass calls none of its helpers.
using UnityEngine;

namespace Prime31
{
	public class MonoBehaviourGUI : MonoBehaviour
	{
	}
}
