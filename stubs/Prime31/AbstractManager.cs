// Stand-in for Prime31 StoreKit: AbstractManager, the base of the store's event manager. The project's subclass calls nothing on it, and no purchase is ever reported (so none completes as paid).
using UnityEngine;

namespace Prime31
{
	public class AbstractManager : MonoBehaviour
	{
	}
}
