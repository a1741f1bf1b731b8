/*
 * Only declares a parameterless void delegate type; the MonoBehaviour itself adds no behaviour.
 */
using UnityEngine;

public class MyEvent : MonoBehaviour
{
    public delegate void MyEventHandler();
}
