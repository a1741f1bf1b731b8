using UnityEngine;

public class RotateAroundScript : MonoBehaviour {

    public Vector3 Axis;
    public float Angle;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Angle is degrees per 0.015 seconds, scaled by frame time. At 60 fps (0.0167 s) an Angle
        // of 1 turns about 1.11 degrees per frame.
        transform.Rotate(Axis, Angle * (Time.deltaTime / 0.015f), Space.Self);
    }
}
