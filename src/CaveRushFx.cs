/*
 * Destroys its own GameObject once it has been active for m_LifeTime seconds; PlayFx restarts that
 * countdown from zero.
 */
using UnityEngine;


public class CaveRushFx : MonoBehaviour
{
    public float m_LifeTime = 2f;
	private float m_LifeTimeCounter = 0;
	
   
    public void PlayFx()
    {
        m_LifeTimeCounter = 0;
    }


    void Update()
    {
        m_LifeTimeCounter += Time.deltaTime;

        if (m_LifeTimeCounter >= m_LifeTime && this.gameObject != null)
        {
            Destroy(this.gameObject);
        }
    }
}
