/*
 * Shows the money tree model for the current tree level and plays its shake and level-up effects.
 * Init builds the tree once from one of five prefabs chosen by level bands. UpdateLevel, run by
 * the REFRESH_SHAKETREE_ANIM broadcast, swaps the model only when the band changes, and plays the
 * level-up particle for its computed length. Shake animations replay the coin particle and the
 * tree state, either once or ten times on a coroutine.
 */
using Broadcast;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShakeTreeAnim : MonoBehaviour
{
    [SerializeField]
    private GameObject treeRoot;
    [SerializeField]
    private ParticleSystem levelUpParticle;
    [SerializeField]
    private List<GameObject> treeList;

    /// <summary>
    /// The animator and both particles belong to the current tree instance. They are looked up
    /// again whenever a new tree is created.
    /// </summary>
    private Animator anim;
    private ParticleSystem jinbiParticle;
    private ParticleSystem xingGuangParticle;

    private GameObject tree;
    private bool isInit;
    private int treeId = -1;
    private int oldTreeId = -1;
    private float timer = 0f;
    /// <summary>
    /// Cached so the ten-shake coroutine reuses one wait object instead of allocating one per step.
    /// </summary>
    private WaitForSeconds waitSecnds = new WaitForSeconds(0.3f);
    /// <summary>
    /// Read live from ShakeTreeDataManager on every access.
    /// </summary>
    private int treeLevel { get { return Singleton<ShakeTreeDataManager>.Instance.TreeInfo.Level; } }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        if (!isInit)
        {
            levelUpParticle.gameObject.SetActive(false);
            getTreeId();
            tree = createShakeTree(treeId);
            isInit = true;
        }

        // Runs on every Init, even after the first, so a coin effect left on from a previous shake
        // is hidden. It depends on the tree having been created the first time.
        if (jinbiParticle.gameObject.activeSelf)
        {
            jinbiParticle.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 获取对应等级摇钱树id
    /// </summary>
    private void getTreeId()
    {
        // Four levels per model. For example, level 9 gives index 2. Levels above 20 log an error
        // and fall back to the last model.
        if (treeLevel <= 4)
        {
            treeId = 0;
        }
        else if (treeLevel <= 8)
        {
            treeId = 1;
        }
        else if (treeLevel <= 12)
        {
            treeId = 2;
        }
        else if (treeLevel <= 16)
        {
            treeId = 3;
        }
        else if (treeLevel <= 20)
        {
            treeId = 4;
        }
        else
        {
            Debug.LogError("不存在这个等级的摇钱树");
            treeId = 4;
        }
    }

    /// <summary>
    /// 添加监听
    /// </summary>
    public void AddListener()
    {
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_SHAKETREE_ANIM.ToString(), UpdateLevel);
    }
    /// <summary>
    /// 移除监听
    /// </summary>
    public void ReleaseListener()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_SHAKETREE_ANIM.ToString(), UpdateLevel);
    }
    private GameObject createShakeTree(int _treeId)
    {
        // The prefab index must be within treeList, so the list needs five entries for the bands
        // in getTreeId.
        GameObject newTree = GameObject.Instantiate(treeList[_treeId]);

        if (newTree != null)
        {
            newTree.transform.parent = treeRoot.transform;
            newTree.transform.localPosition = Vector3.zero;
            newTree.transform.localScale = Vector3.one;
            // These child paths must exist in every tree prefab, or the lookups fail before the
            // particles are set up.
            anim = newTree.transform.Find("Pivot/Offset/Animation").GetComponent<Animator>();
         
            xingGuangParticle = anim.transform.Find("Effect_Group/XingGuang").GetComponent<ParticleSystem>();
            jinbiParticle = anim.transform.Find("Effect_Group/JinBi").GetComponent<ParticleSystem>();
            // The star effect loops constantly. The coin effect is stopped and hidden until
            // playAnim turns it on for a shake.
            xingGuangParticle.loop = true;
            xingGuangParticle.Play();
            jinbiParticle.playOnAwake = false;
            jinbiParticle.Stop();
            jinbiParticle.gameObject.SetActive(false);
            return newTree;
        }

        Debug.LogError("未加载对应等级摇钱树");
        return null;
    }

    /// <summary>
    /// 更新摇钱树
    /// </summary>
    public void UpdateLevel()
    {
        oldTreeId = treeId;
        getTreeId();
        // Nothing is rebuilt when the level changes within the same band, for example from 5 to 6.
        if (treeId == oldTreeId)
        {
            return;
        }
        GameObject.Destroy(tree);
        tree = null;
        PlayLevelUp();
        tree = createShakeTree(treeId);
    }
    /// <summary>
    /// 播放升级特效
    /// </summary>
    public void PlayLevelUp()
    {
        levelUpParticle.gameObject.SetActive(true);
        // The particle is deactivated again after its computed play length.
        timer = ParticleSystemLength();
        levelUpParticle.Play();
        Invoke("closeLevelUpParticle", timer);
    }

    private float ParticleSystemLength()
    {
        float timer = 0.0f;

        if (levelUpParticle.enableEmission)
        {
            // A looping system has no end, so -1 is returned.
            if (levelUpParticle.loop) return -1f;

            float emittingTime = 0;

            if (levelUpParticle.emissionRate <= 0.0f)
            {
                // Example: startDelay 0.5, duration 2 and startLifetime 1 give 0.5 + max(2, 1) =
                // 2.5 seconds when emitting. With no emission rate, only the delay plus one
                // lifetime counts.
                emittingTime = levelUpParticle.startDelay + levelUpParticle.startLifetime;
            }
            else
            {
                emittingTime = levelUpParticle.startDelay + Mathf.Max(levelUpParticle.duration, levelUpParticle.startLifetime);
            }

            // Emission turned off leaves the length at 0, so the effect is closed with no delay.
            if (emittingTime > timer) timer = emittingTime;
        }

        return timer;
    }

    private void closeLevelUpParticle()
    {
        levelUpParticle.gameObject.SetActive(false);
    }

    /// <summary>
    /// 播放一次抖动动画
    /// </summary>
    public void PlayOneTime()
    {
        playAnim();
    }
    /// <summary>
    /// 播放十次抖动动画
    /// </summary>
    public void PlayTenTimes()
    {
        StartCoroutine(playTenAnim());
    }

    IEnumerator playTenAnim()
    {
        int i = 0;
        // Waits before each shake, so ten shakes spread over about 3 seconds, with the first after
        // 0.3 seconds.
        while (i < 10)
        {
            yield return waitSecnds;
            playAnim();
            i++;
        }
    }
    private void playAnim()
    {
        if (!jinbiParticle.gameObject.activeSelf)
        {
            jinbiParticle.gameObject.SetActive(true);
        }
        jinbiParticle.Play();
        // Restarts the model's state from time 0 on layer 0 so repeated shakes replay fully. With
        // treeId 2, the state name ends in "_03".
        anim.Play("YaoQianShu_Shu_0" + (treeId + 1), 0, 0);
        AudioManager.PlaySound(AudioManager.ShakeTreeOne, 0.1f, 1.0f);
    }
}
