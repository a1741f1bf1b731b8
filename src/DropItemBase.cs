/*
 * Spawns pooled pickup objects that fall to a random ground line, fly to the player's role once it
 * is close, and credit the item on arrival. DropItemManager is a lazily created singleton: it
 * borrows a prefab from PoolManager keyed by item type, calls Drop on its DropItemBase and tracks
 * it in _dropItems. On pickup, DropItemBase.AdsorbOver hands itself to ReturnDropItem, which
 * removes it from the list and returns it to the pool. Each frame, Update keeps z tied to the
 * ground line and rescales by y after landing. Every fifteenth frame it checks pickup range, and
 * while attracted it moves toward the role.
 */
using System;
using System.Collections.Generic;
using PG;
using UnityEngine;

public class DropItemManager
{
    /// <summary>
    /// Live drops that came from CreateDropItem; ReturnDropItem and DestroyItems take entries out
    /// again.
    /// </summary>
    public List<DropItemBase> _dropItems;

    private static DropItemManager _instance;
    public static DropItemManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new DropItemManager();
                // Init runs on first access so _dropItems exists before CreateDropItem adds to it.
                _instance.Init();
            }
            return _instance;
        }
    }

    public void Init()
    {
        _dropItems = new List<DropItemBase>();
    }

    public DropItemBase CreateDropItem(Vector3 initPos, int itemId, int itemNumber)
    {
        ItemType itemType = Common.GetItemType(itemId);

        DropItemBase dropItem = null;

        // The pool key is built from the item type, so every item of one type shares a prefab; the
        // same key goes to Drop and is kept as path, so ReturnDropItem returns the object under
        // the key it was borrowed with.
        GameObject go = Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Model + "/$" + "DropItem" + "/" + itemType, 0, CacheResType.None, true);
        if (go != null) {
            dropItem = go.GetComponent<DropItemBase>();
        }

        // A failed borrow, or a prefab without DropItemBase, gives null and nothing is tracked.
        if (dropItem == null)
        {
            return null;
        }

		dropItem.Drop(ResourceType.Model.ToString() + "/$" + "DropItem" + "/" + itemType, initPos, itemId, itemNumber);

        _dropItems.Add(dropItem);

        return dropItem;
    }

    public void ClearData()
    {
    }

    public void ReturnDropItem(DropItemBase dropItem)
    {
        _dropItems.Remove(dropItem);
        // path is the key stored by Drop, so the object goes back to the pool entry it came from.
        Singleton<PoolManager>.Instance.ReturnResource(dropItem.path, dropItem.gameObject, true);
    }

    public void DestroyItems()
    {
        if (_dropItems != null)
        {
            // Walks backward because ReturnDropItem removes each entry from _dropItems during the
            // loop; null entries are skipped and the final Clear drops them.
            for (int i = _dropItems.Count - 1; i >= 0; i--)
            {
                if (_dropItems[i] != null)
                {
                    ReturnDropItem(_dropItems[i]);
                }
            }
            _dropItems.Clear();
        }
    }
}

/// <summary>
/// Pickup component; Drop sets its item, path and landing line, and Update does the fall, scaling,
/// attraction and collection.
/// </summary>
public class DropItemBase : WorldGoods
{
    public ItemType ItemType;
    public Gravity2 _gravity2;
    /// <summary>
    /// Ground line the drop lands on; BufferZ derives z from it and AdsorbeLogic measures the
    /// role's vertical gap against it.
    /// </summary>
    private float _planePosY;
    private float _timing;
    private int _itemId;
    public int ItemId
    {
        get
        {
            return this._itemId;
        }
    }
    private int _itemNum;
    public int FixedItemId;
    public int FixedItemNum;
    private string _path;
    public string path
    {
        get
        {
            return this._path;
        }
    }
    /// <summary>
    /// Half-width of the random landing band: with a Character PlanePosY of 2, the line is picked
    /// between 1.2 and 2.8 before clamping to MoveRange.
    /// </summary>
    private float _radius = 0.8f;
    private float scaleFactor = 1f;
    public CharacterBase Character;
    private FightModeSingleTest _fightModeSingleTest;
    
    public void DropLogic()
    {
        if (this._drop) 
        {
            return;
        }
        // An item placed with FixedItemId set drops itself on its first Update, keeping its own
        // position and skipping the fall animation.
        if (this.FixedItemId != 0)
        {
            this.Drop(ResourceType.Model + "/" + this.ItemType.ToString(), base.transform.position, this.FixedItemId,this.FixedItemNum,false);
        }
    }
    
    /// <summary>
    /// Pickup ranges; Init resets the current values to these defaults, and a won level in
    /// FightModeSingleTest widens both by 5 (3 to 8 in x, 1 to 6 in ground-line gap).
    /// </summary>
    private float _defaultAdsorbeDistance = 3f;
    private float _defaultAdsorbeDistanceY = 1f;
    private float _adsorbeDistance = 3f;
    private float _adsorbeDistanceY = 1f;
    private Vector2 _adsorbeDir = Vector2.zero;
    public float AdsorbeSpeed = 17f;

    public void Init()
    {
        this._adsorbeDistance = this._defaultAdsorbeDistance;
        this._adsorbeDistanceY = this._defaultAdsorbeDistanceY;
        this._fightModeSingleTest = FightManager.Instance.CurFightMode as FightModeSingleTest;
        this.InitScaleLimit();
        this.InitAdsorbe();
        this._drop = false;
    }
    
    public void Drop(string path, Vector3 initPos, int itemId, int number, bool dropAnim = true)
    {	
        this._path = path;
        this._itemId = itemId;
        this._itemNum = number;
        this._dropAnim = dropAnim;
        // Init runs after the item fields are set and clears _drop, which is set again only at the
        // end of Drop.
        this.Init();
       
        base.transform.position = initPos;

        // Without a Character, _planePosY keeps its previous value, which for a reused pooled
        // object is the last drop's line.
        if (this.Character != null)
        {
            _planePosY = this.Character.PlanePosY;
        }

        if (dropAnim)
        {
            this._planePosY = UnityEngine.Random.Range(this._planePosY - _radius, this._planePosY + _radius);

            // The clamp keeps the landing line inside the scene's movable area.
            if (this._planePosY > SceneManager.Instance.MoveRange.yMax)
            {
                this._planePosY = SceneManager.Instance.MoveRange.yMax;
            }
            else if (this._planePosY < SceneManager.Instance.MoveRange.yMin)
            {
                this._planePosY = SceneManager.Instance.MoveRange.yMin;
            }

            float	vInitY = 0f;
            if(this._gravity2 != null)
            {
                    if(_planePosY>initPos.y){
                            // Upward speed needed to rise from initPos.y to the landing line under
                            // an acceleration of 18, matching the -18 passed to Play: v =
                            // sqrt(2·18·dy), so dy 2 gives 6. When the start is above the line it
                            // stays 0, and the random extra of 0 to 5 sets the launch.
                            vInitY = Mathf.Sqrt(Mathf.Abs(-36 * (_planePosY - initPos.y)));
                    }
                    // Horizontal speed is random in -4 to 4; DropCallback goes to Gravity2 as its
                    // callback and is the only shown place that enables per-frame scaling.
                    this._gravity2.Play(GravityMoveStrategy.DropItem,this._planePosY,new Vector2( UnityEngine.Random.Range(-4f,4f),UnityEngine.Random.Range(vInitY,vInitY + 5)),-18f, null,new EventDelegate.Callback(DropCallback));
            }
            
        }

        // Resetting _timing restarts the 0.8 second delay before AdsorbeLogic may attract the
        // item.
        this._timing = 0;
        this._startAdsorbe = false;
        this._adsorbing = false;
        this._drop = true;
    }

    public void DropCallback()
    {
        NeedLimitScale = true;
    }
    
    protected float _scaleParamA;
    protected float _scaleParamB;
    public bool NeedLimitScale;
    private float _tempValue = 0f;
    private bool _startAdsorbe;
    private bool _adsorbing;

    private bool _drop;
    private bool _init;

    void Update()
    {
        // DropLogic runs first so a fixed item gets its Drop and Init before timing and scaling
        // run.
        this.DropLogic();
        this._timing += Time.deltaTime;
        this.BufferZ();
        this.ScaleLimitLogic(false);
        // Range checks run only on every 15th frame, while the homing movement runs every frame
        // once _adsorbing is set.
        if (Time.frameCount % 15 == 0)
        {
            this.AdsorbeLogic();
            if (this._fightModeSingleTest != null && this._fightModeSingleTest.LevelManager.LevelMode.Win)
            {
                // The widened ranges last until the next Init, which the next Drop calls.
                if (this._adsorbeDistance != this._defaultAdsorbeDistance + 5f)
                {
                    this._adsorbeDistance = this._defaultAdsorbeDistance + 5f;
                }
                if (this._adsorbeDistanceY != this._defaultAdsorbeDistanceY + 5f)
                {
                    this._adsorbeDistanceY = this._defaultAdsorbeDistanceY + 5f;
                }
            }
        }
        if (this._adsorbing)
        {
            this.Adsorbing();
        }
    }

    private bool _dropAnim;

    public override void BufferZ()
    {
        if (!this._dropAnim)
        {
            return;
        }
        Vector3 position = base.transform.position;
        position.z = this._planePosY * 100f;
        base.transform.position = position;
    }

    protected void InitScaleLimit()
    {
        // Scale is linear in y between the two Common limit points: A is the slope and B the
        // intercept, both multiplied by scaleFactor, which is applied once more in
        // ScaleLimitLogic.
        this._scaleParamA = (Common.MoveLimitY2 * this.scaleFactor - Common.MoveLimitY1 * this.scaleFactor) / (Common.MoveLimitX2 - Common.MoveLimitX1);
        this._scaleParamB = Common.MoveLimitY1 * this.scaleFactor - this._scaleParamA * Common.MoveLimitX1;
        // Forcing applies the scale once at init whatever NeedLimitScale is; later frames rescale
        // only after DropCallback sets the flag.
        this.ScaleLimitLogic(true);
    }

    protected void ScaleLimitLogic(bool force = false)
    {
        if (!this.NeedLimitScale && !force)
        {
            return;
        }
        // Example with scaleFactor 1, X1 0, X2 10, Y1 1 and Y2 0.5: A is -0.05 and B is 1, so y 4
        // gives a uniform scale of 0.8.
        this._tempValue = ((this._scaleParamA * base.transform.position.y) + this._scaleParamB) * this.scaleFactor;
        base.transform.localScale = new Vector3(this._tempValue, this._tempValue, this._tempValue);
    }

    public void InitAdsorbe()
    {
        this._startAdsorbe = false;
        this._adsorbing = false;
    }

    public void AdsorbeLogic()
    {
        if (this._timing <= 0.8f)
        {
            return;
        }
        if (CharacterManager.Instance.Role == null)
        {
            return;
        }
        if (!this._startAdsorbe)
        {
            // Both gates must pass: the ground-line gap within _adsorbeDistanceY and the x gap to
            // the role's middle within _adsorbeDistance. Once started, attraction is not
            // rechecked.
            if (Mathf.Abs(CharacterManager.Instance.Role.PlanePosY - this._planePosY) <= this._adsorbeDistanceY)
            {
                if (Mathf.Abs(CharacterManager.Instance.Role.GetMiddlePosition2D().x - base.transform.position.x) <= this._adsorbeDistance)
                {
                    this.Adsorbe();
                }
            }
        }
    }

    public void Adsorbe()
    {
        this._startAdsorbe = true;
        this._adsorbing = true;
    }

    public void Adsorbing()
    {
        // The direction is recomputed each frame so the item follows a moving role.
        this._adsorbeDir = (CharacterManager.Instance.Role.GetMiddlePosition2D() - (Vector2)base.transform.position).normalized;
        base.transform.Translate(this._adsorbeDir * this.AdsorbeSpeed * Time.deltaTime);
        // Distance is measured in x and y only, ignoring the z set by BufferZ; within 0.4 the item
        // is collected.
        if (Vector2.Distance(base.transform.position, CharacterManager.Instance.Role.GetMiddlePosition2D()) <= 0.4f)
        {
            this.AdsorbOver();
        }
    }

    /// <summary>
    /// Uses the same 0.4 pickup test as Adsorbing but does not move the item.
    /// </summary>
    public void AdsorbingFixed()
    {
        if (Vector2.Distance(base.transform.position, CharacterManager.Instance.Role.GetMiddlePosition2D()) <= 0.4f)
        {
            this.AdsorbOver();
        }
    }

    private void AdsorbOver()
    {
        this._adsorbing = false;
        // The object goes back to the pool before the fight mode is credited; clearing _drop at
        // the end lets DropLogic drop a FixedItemId item again.
        DropItemManager.Instance.ReturnDropItem(this);
        if (FightManager.Instance.CurFightMode != null)
        {
            FightManager.Instance.CurFightMode.GetDropItem(this._itemId, this._itemNum);
        }

		AudioManager.PlaySound(AudioManager.AdsorbCoinPath,0.1f);
			
        this._drop = false;
    }
}
