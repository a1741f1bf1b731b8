/*
 * Scene object component whose only member is an empty virtual BufferZ hook for subclasses.
 */
using UnityEngine;

public class WorldGoods : MonoBehaviour
{
    public WorldGoods()
    {

    }
    public virtual void BufferZ()
    {

    }
}
