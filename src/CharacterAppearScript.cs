/*
 * Runs a character's smoke entrance. Init plays the Smoke animation and sound and restarts the
 * timer. Update then calls AppearFinish1 once past AppearTime and AppearFinish2 once past
 * OverTime, which are 0.2 and 0.5 seconds by default.
 */
using UnityEngine;

/// <summary>
/// 角色出现用
/// </summary>
public class CharacterAppearScript : MonoBehaviour {
    public Animator Animator;
    public UIPlaySound SmokeSound;
    private float _timing = 0;
    private CharacterBase _character;

    /// <summary>
    /// 出现时间
    /// </summary>
    public float AppearTime = 0.2f;

    /// <summary>
    /// 完成时间
    /// </summary>
    public float OverTime = 0.5f;


    /// <summary>
    /// Each flag makes its call fire once per Init. Both checks can pass in the same frame, and
    /// AppearFinish1 then runs first.
    /// </summary>
    bool _triggerAppear = false;
    bool _triggerOver = false;

    public FxBase Fx;

    public void Init(CharacterBase character)
    {
        Animator.Play("Smoke");
        SmokeSound.Play();
        _timing = 0;
        _character = character;
        _triggerAppear = false;
        _triggerOver = false;
    }
    void Update()
    {
        _timing += Time.deltaTime;

        if (_timing > AppearTime && !_triggerAppear)
        {
            _character.AppearFinish1();
            _triggerAppear = true;
        }

        if (_timing > OverTime && !_triggerOver)
        {
            _character.AppearFinish2();
            _triggerOver = true;
        }
    }
}
