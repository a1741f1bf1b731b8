/*
 * Loads the card preview prefab asynchronously on request, puts the loaded object under the
 * scene's UI root, and draws a text loading indicator while progress is reported. OpenCard starts
 * the load, the loader calls back into LoadProgress and LoadSucess, and OnGUI reads the showload
 * and starttime values that LoadProgress sets.
 */
using System;
using UnityEngine;

public class OpenCardTest : MonoBehaviour 
{
    /// <summary>
    /// Set by any positive progress report and cleared only by a zero or negative one; LoadSucess
    /// does not change it.
    /// </summary>
    private bool showload;
    /// <summary>
    /// Seconds the indicator has been shown; it grows in OnGUI and goes back to 0 when progress is
    /// zero or less.
    /// </summary>
    private float starttime;
    /// <summary>
    /// Centred 100x30 rectangle, computed once from the screen size in Awake.
    /// A later resolution change does not move it.
    /// </summary>
    private Rect m_rect;

    void Awake()
    {
        m_rect = new Rect(( Screen.width - 100 )/ 2, ( Screen.height - 30 )/ 2, 100, 30);
    }

    public void OpenCard() 
    {
        // The load starts only when the loader reports no asset info for this path.
        if( !Singleton<ResourceLoader>.Instance.HasAssetInfo( "Hud/CardPreview" ) )
        {
            Singleton<ResourceLoader>.Instance.LoadAsyncInstance( "Hud/CardPreview", LoadSucess, LoadProgress );
        }
    }
    public void LoadSucess( UnityEngine.Object obj )
    {
        GameObject temObj = null;
        temObj = obj as GameObject;
        // Needs an active object named "UI Root", because GameObject.Find returns null otherwise.
        // Position and scale are reset after reparenting so the card sits at the root's origin at
        // unit scale.
        temObj.transform.parent = GameObject.Find( "UI Root" ).transform;
        temObj.transform.localPosition = Vector3.zero;
        temObj.transform.localScale = Vector3.one;
    }
    public void LoadProgress( float progress )
    {
        if( progress > 0 )
        {
            showload = true;
        }
        else 
        {
            showload = false;
            starttime = 0;
        }

    }

    void OnGUI()
    {
        if( showload )
        {
            starttime += Time.deltaTime;
            GUIStyle guiStyle = new GUIStyle();
            guiStyle.fontSize = 60;
            guiStyle.normal.textColor = Color.green;
            // The number of dots is the whole seconds modulo 8, plus one: starttime 9.4 gives 9 %
            // 8 = 1, which draws two dots.
            if( Mathf.FloorToInt( starttime ) % 8 == 0 )
            {
                GUI.Label( m_rect, ".", guiStyle );
            }
            else if( Mathf.FloorToInt( starttime ) % 8 == 1 )
            {
                GUI.Label( m_rect, "..", guiStyle );
            }
            else if( Mathf.FloorToInt( starttime ) % 8 == 2 )
            {
                GUI.Label( m_rect, "...", guiStyle );
            }
            else if( Mathf.FloorToInt( starttime ) % 8 == 3 )
            {
                GUI.Label( m_rect, "....", guiStyle );
            }
            else if( Mathf.FloorToInt( starttime ) % 8 == 4 )
            {
                GUI.Label( m_rect, ".....", guiStyle );
            }
            else if( Mathf.FloorToInt( starttime ) % 8 == 5 )
            {
                GUI.Label( m_rect, "......", guiStyle );
            }
            else if( Mathf.FloorToInt( starttime ) % 8 == 6 )
            {
                GUI.Label( m_rect, ".......", guiStyle );
            }
            else if( Mathf.FloorToInt( starttime ) % 8 == 7 )
            {
                GUI.Label( m_rect, "........", guiStyle );
            }
        }
    }
}
