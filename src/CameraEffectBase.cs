/*
 * Gives each camera effect subclass a camera to act on, found on first use. It also holds the
 * orthographic size they return to and the local position they reset the camera to.
 */
using UnityEngine;

/// <summary>
/// 战斗相机上镜头效果的共同部分：作用的相机、它的默认镜头大小和效果开始时的位置。
/// </summary>
public abstract class CameraEffectBase : MonoBehaviour
{
    private Camera _camera;
    protected float _defaultSize = 2.4f;
    protected Vector3 _baseLocalPos;

    protected Camera TargetCamera
    {
        get
        {
            if (_camera == null)
            {
                // Uses CameraManager's camera when it has one, otherwise a Camera on this object.
                // The lookup runs again on each read until one is found.
                _camera = CameraManager.Instance != null && CameraManager.Instance.Camera != null ? CameraManager.Instance.Camera : GetComponent<Camera>();
            }
            return _camera;
        }
    }

    public void Init(float orthographicSize)
    {
        _defaultSize = orthographicSize;
    }
}
