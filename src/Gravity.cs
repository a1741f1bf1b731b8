/*
 * Simulates a fall along y with bounces on a horizontal plane, plus horizontal drift and spin
 * about z, with vertical speed positive downward. Play or PlayRandom set the speeds, plane height
 * and two callbacks and enable the component. Update then integrates each frame; when the next
 * step would cross the plane it calls TouchPlane, snaps the object onto the plane and damps every
 * speed. TouchPlane raises the first callback on first contact; once a bounce is too weak to lift
 * the object off the plane, it raises the second callback and disables the component. Static
 * helpers turn a prime-coded direction enum into a randomized launch vector.
 */
using DG.Tweening;
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 往下掉落的重力
/// </summary>
public class Gravity : MonoBehaviour {
    //Y速度
    public float _veticalSpeed;
    //X速度
    public float _horizontalSpeed;
    //旋转速度
    public float _rotateSpeed;

    //缩放速率
    public float _acceleration;
    //总加速度
    public float SpeedScale = 1;
    //重力常量
    public float GravityUnit = 9.8f;
    //质量常量
    public float Mass = 1;
    //垂直方向阻力
    public float VeticalDrag = 1.5f;
    //X速度平地衰减比 (0,1)
    public float PlaneHorizontalSpeedAttenuRate = 0.5f;
    //平地垂直阻力
    public float PlaneDrag = 1.5f;
    //平地弹力(速度衰减比)
    public float PlaneVeticleSpeedAttenuRate = 0.5f;

    /// <summary>
    /// Floor height; Update never moves the object below it and snaps it back onto this value on
    /// contact.
    /// </summary>
    public float _planePosY;
    /// <summary>
    /// Planned vertical step for this frame; positive moves the object down and negative moves it
    /// up.
    /// </summary>
    private float _deltaPosY;

    /// <summary>
    /// Position at the start of the frame; TouchPlane compares its y with the plane to tell an
    /// object already resting there from one that has just fallen onto it.
    /// </summary>
    private Vector3 _oldPos;
    /// <summary>
    /// Frame time scaled by SpeedScale, used for position and vertical speed.
    /// </summary>
    private float _deltaTime;
    //是否回到地面至少一次
    private bool _hasFirstTouchPlane;
    //第一次回到地面
    private GravityCallBack _firstTouchPlaneCallBack;

    //是否最后一次经过Y等于0
    private bool _hasEndTouchPlane;
    //最后一次经过Y等于0
    private GravityCallBack _endTouchScreenCallBack;

    public delegate void GravityCallBack();

    /// <summary>
    /// Integrates a constant downward acceleration of GravityUnit minus VeticalDrag. With speed 0,
    /// the defaults and a 0.02 s frame, the step is 0.5 × 8.3 × 0.0004 = 0.00166 down and the speed
    /// rises to 0.166.
    /// </summary>
    private void Update()
    {
        _deltaTime = SpeedScale * Time.deltaTime;
        _oldPos = transform.position;
        _deltaPosY = _veticalSpeed * _deltaTime + 0.5f * (GravityUnit - VeticalDrag) * _deltaTime * _deltaTime;
        // The test uses the predicted position, so the object never goes below the plane; on
        // contact it is placed on the plane instead of taking the step.
        if (transform.position.y - _deltaPosY < _planePosY)
        {
            TouchPlane();

            transform.position = new Vector3(transform.position.x, _planePosY, transform.position.z);
            // Reverse, then damp. Hitting at speed 10 with defaults and dt 0.02 gives -10 + 6.8 ×
            // 0.02 = -9.864, halved to -4.932, an upward speed. A result small enough that the
            // next step is still downward counts as coming to rest in TouchPlane.
            _veticalSpeed = - _veticalSpeed;
            _veticalSpeed = (_veticalSpeed + (GravityUnit - VeticalDrag - PlaneDrag) * _deltaTime) * (1 - PlaneVeticleSpeedAttenuRate);
            // Horizontal speed keeps (1 - rate) per contact and spin keeps rate times itself; at
            // the default 0.5 both are halved.
            _horizontalSpeed = _horizontalSpeed * (1 - PlaneHorizontalSpeedAttenuRate);
            _rotateSpeed -= _rotateSpeed * (1 - PlaneHorizontalSpeedAttenuRate);
        }
        else
        {
            transform.position -= new Vector3(0f, _deltaPosY, 0);
            _veticalSpeed = _veticalSpeed + (GravityUnit - VeticalDrag) * _deltaTime;
        }
        // Drift applies on both branches, including the frame of contact.
        transform.position += new Vector3(_horizontalSpeed * _deltaTime, 0f, 0);
        // Spin uses raw Time.deltaTime, so SpeedScale does not affect it.
        transform.localEulerAngles += new Vector3(0f, 0f, _rotateSpeed * Time.deltaTime);
    }

    /// <summary>
    /// An upward force (positive forceVec.y) becomes a negative, upward, speed in this
    /// down-positive model. Clearing both flags and enabling the component restarts Update and lets
    /// both callbacks fire again.
    /// </summary>
    public void Play(float planePosY, Vector2 forceVec, float initRotateSpeed, float timeScale, GravityCallBack firstTouchPlaneCallBack, GravityCallBack overCallback)
    {
        _planePosY = planePosY;
        _veticalSpeed = - forceVec.y;
        _horizontalSpeed = forceVec.x;
        _rotateSpeed = initRotateSpeed;

        _firstTouchPlaneCallBack = firstTouchPlaneCallBack;
        _endTouchScreenCallBack = overCallback;

        _hasFirstTouchPlane = false;
        _hasEndTouchPlane = false;
        enabled = true;
    }

    /// <summary>
    /// 随机玩法
    /// </summary>
    /// <param name="planePosY">位置</param>
    /// <param name="dir">方向</param>
    /// <param name="firstTouchPlaneCallBack"></param>
    /// <param name="overCallback"></param>
    /// <param name="flipped"></param>
    /// <param name="breakRate">碎片分裂的水平速度受力系数，与原来的水平速度有关</param>
    public void PlayRandom(float planePosY, GravityForceDirection dir, GravityCallBack firstTouchPlaneCallBack, GravityCallBack overCallback, bool flipped, float breakRate=1f)
    {
        // The first roll picks a spin level from 0..20: 0-8 gives 1, 9-12 gives 2, 13-15 gives 3,
        // 16-17 gives 4, 18-19 gives 5 and 20 gives 6, so higher levels are rarer.
        _forceLv = 0;
        var randomLv = UnityEngine.Random.Range(0, 21);
        if (randomLv <= 8)
        {
            _forceLv = 1;
        }
        else if (randomLv <= 12)
        {
            _forceLv = 2;
        }
        else if (randomLv <= 15)
        {
            _forceLv = 3;
        }
        else if (randomLv <= 17)
        {
            _forceLv = 4;
        }
        else if (randomLv <= 19)
        {
            _forceLv = 5;
        }
        else if (randomLv <= 20)
        {
            _forceLv = 6;
        }
        // Spin falls in a 200-wide band set by the level, negative or positive with even odds.
        // Level 3 gives -600 to -400 or 400 to 600, in degrees per second because Update adds it
        // to the z angle.
        var randomInit = UnityEngine.Random.Range(0, 2) == 0 ? UnityEngine.Random.Range(_forceLv * -200f, _forceLv * -200f + 200) : UnityEngine.Random.Range(_forceLv * 200 - 200, _forceLv * 200);

        // In 15 of 100 draws the requested direction is replaced by Up, Left or Right.
        if(UnityEngine.Random.Range(0, 100) < 15)
        {
            dir = RandomDirection();
        }


        // The second roll reuses _forceLv for launch strength: 0-10 gives 1, 11-14 gives 2, 15-16
        // gives 3, 17-18 gives 4 and 19-20 gives 5.
        _forceLv = 0;
        randomLv = UnityEngine.Random.Range(0, 21);
        if (randomLv <= 10)
        {
            _forceLv = 1;
        }
        else if (randomLv <= 14)
        {
            _forceLv = 2;
        }
        else if (randomLv <= 16)
        {
            _forceLv = 3;
        }
        else if (randomLv <= 18)
        {
            _forceLv = 4;
        }
        else if (randomLv <= 20)
        {
            _forceLv = 5;
        }
        // The speed band is 2 wide and starts at 6 + 1.5 × level, so level 1 gives 7.5 to 9.5 and
        // level 5 gives 13.5 to 15.5, before breakRate scales it.
        var v = UnityEngine.Random.Range(6 + (_forceLv * 1.5f), 8 + (_forceLv * 1.5f)) * breakRate;

        // The integer overload excludes 25, so gravity becomes a whole number from 18 to 24 and
        // stays in the field for later Play calls.
        GravityUnit = UnityEngine.Random.Range(18,25);


        //依据遗玩设计初始跳动力度6-8
        Play(planePosY, GetDirection(dir, flipped) * v, randomInit, 0f, firstTouchPlaneCallBack, overCallback);
    }
    private float _forceLv;
    private float _random;


    /// <summary>
    /// First contact only raises the first callback. A later contact raises the end callback only
    /// if the object began the frame exactly on the plane, meaning the previous bounce could not
    /// lift it; disabling the component then stops Update.
    /// </summary>
    private void TouchPlane()
    {
        if (!_hasFirstTouchPlane)
        {
            if (_firstTouchPlaneCallBack != null)
            {
                _firstTouchPlaneCallBack();
            }
            _hasFirstTouchPlane = true;
        }
        else if(!_hasEndTouchPlane && _oldPos.y  == _planePosY)
        {
            if (_endTouchScreenCallBack != null)
            {
                _endTouchScreenCallBack();
            }
            enabled = false;
            _hasEndTouchPlane = true;
        }
    }

    /// <summary>
    /// Single directions carry distinct primes and diagonals carry their products, so GetDirection
    /// recovers the parts by divisibility; Dir_Left_Up is 15, which 3 and 5 divide.
    /// </summary>
    public enum GravityForceDirection
    {
        Dir_Up = 3,
        Dir_Left = 5,
        Dir_Down = 2,
        Dir_Right = 7,
        None = 0,

        Dir_Left_Up = Dir_Left * Dir_Up,
        Dir_Right_Up = Dir_Right * Dir_Up,
        Dir_Right_Down = Dir_Right * Dir_Down,
        Dir_Left_Down = Dir_Left * Dir_Down,
    }

    /// <summary>
    /// Pool for RandomDirection; Down is never drawn.
    /// </summary>
    private static List<GravityForceDirection> RandomDirs = new List<GravityForceDirection>()
    {
        GravityForceDirection.Dir_Up,
        GravityForceDirection.Dir_Left,
        GravityForceDirection.Dir_Right,
    };

    public static GravityForceDirection RandomDirection()
    {
        // The int Range upper bound is exclusive, so passing Count lets every entry be returned.
        var rtn = RandomDirs[UnityEngine.Random.Range(0, RandomDirs.Count)];
        
        return rtn;
    }

    /// <summary>
    /// Unit vectors for the four prime directions; GetDirection sums the ones that divide the
    /// requested value.
    /// </summary>
    private static Dictionary<GravityForceDirection, Vector2> FourDirection = new Dictionary<GravityForceDirection, Vector2>()
    {
        {GravityForceDirection.Dir_Up, new Vector2(0, 1) },
        {GravityForceDirection.Dir_Left, new Vector2(-1, 0) },
        {GravityForceDirection.Dir_Down, new Vector2(0, -1) },
        {GravityForceDirection.Dir_Right, new Vector2(1, 0) },
    };

    /// <summary>
    /// Vertical parts count fully and horizontal parts count half. None is 0, which every key
    /// divides, so all four parts cancel to zero.
    /// </summary>
    public static Vector2 GetDirection(GravityForceDirection dir, bool fliped)
    {
        var list = new List<GravityForceDirection>();
        foreach (var item in FourDirection.Keys)
        {
            if ((int)dir % (int)item == 0)
            {
                list.Add(item);
            }
        }

        Vector2 v = new Vector2(0, 0);
        foreach (var vv in list)
        {
            v = new Vector2(v.x + FourDirection[vv].x * 0.5f, v.y + FourDirection[vv].y);
        }

        var r = new Vector2(1, 1);
        // Each axis is drawn between its summed component and a small overshoot past zero, and a
        // zero component gives ±0.25. For Dir_Left_Up the sum is (-0.5, 1), giving x in -0.5..0.1
        // and y in 0.1..1.
        if (v.x > 0)
        {
            r = new Vector2(UnityEngine.Random.Range(-0.1f, v.x), r.y);
        }
        else if (v.x < 0)
        {
            r = new Vector2(UnityEngine.Random.Range(v.x, 0.1f), r.y);
        }
        else
        {
            r = new Vector2(UnityEngine.Random.Range(-0.25f, 0.25f), r.y);
        }

        if (v.y > 0)
        {
            r = new Vector2(r.x, UnityEngine.Random.Range(0.1f, v.y));
        }
        else if (v.y < 0)
        {
            r = new Vector2(r.x, UnityEngine.Random.Range(v.y, 0.1f));
        }
        else
        {
            r = new Vector2(r.x, UnityEngine.Random.Range(-0.25f, 0.25f));
        }

        // Flipping mirrors only x. The result is not normalized, so PlayRandom's v scales it
        // directly.
        r = new Vector2((fliped ? -1 : 1) * r.x, r.y);
        return r;
    }
    
}
