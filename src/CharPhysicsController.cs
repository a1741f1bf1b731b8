/*
 * Declares a class whose constructor and Init both have empty bodies.
 */
using UnityEngine;

/// <summary>
/// 角色物理控制
/// </summary>
public class CharPhysicsController
{
    public CharPhysicsController()
    {

    }
    public void Init()
    {

    }
}
