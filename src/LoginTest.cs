using UnityEngine;

public class LoginTest : MonoBehaviour {

    // Use this for initialization
    void Start () {

    }

    // Update is called once per frame
    void Update () {
        if (Input.GetKeyDown(KeyCode.W))
        {
            RequestLogin();
        }
    }

    public void RequestLogin()
    {
    }
}
