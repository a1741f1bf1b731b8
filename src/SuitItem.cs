/*
 * Fills a suit panel. Init looks up the suit row, colors its name by suit type and writes the 2-,
 * 4- and 6-piece bonus texts. Each bonus is lit in the suit color once enough pieces are owned. It
 * then builds six accessory views, one per accessory type 1 to 6. Pieces that CheckSuits finds in
 * the given type list show normally, and the rest are blackened.
 */
using UnityEngine;

using System.Collections.Generic;

public class SuitItem : MonoBehaviour {

    /// <summary>
    /// 套装名字
    /// </summary>
    public UILabel SuitName;

    /// <summary>
    /// 饰品物体
    /// </summary>
    public Transform ItemsRoot;
    /// <summary>
    /// 两个饰品加的属性
    /// </summary>
    public UILabel AddLabel2;
    /// <summary>
    /// 4个饰品的属性
    /// </summary>
    public UILabel AddLabel4;
    /// <summary>
    /// 6个饰品的属性
    /// </summary>
    public UILabel AddLabel6;


    public void Init(int _suitId,List<AccessoryType>_type,bool isOne=false)
    {
        SuitData _data = DataManager.GetSuitDataById(_suitId);
        Color SuitColor = GetColor(_data.SuitType);
        SuitName.text = _data.SuitName;
        SuitName.color = SuitColor;
        AddLabel2.text ="【2件效果】 "+ DataManager.GetSuitDataByTypeAndNum(_data.SuitType, 2).SuitDesc;
        AddLabel4.text = "【4件效果】 "+DataManager.GetSuitDataByTypeAndNum(_data.SuitType, 4).SuitDesc;
        AddLabel6.text = "【6件效果】 "+DataManager.GetSuitDataByTypeAndNum(_data.SuitType, 6).SuitDesc;
	
        // Owned-count thresholds: under 2, all bonuses are grey; 2-3 lights the 2-piece bonus; 4-5
        // lights 2 and 4; 6 or more lights all three. For example, 5 entries color AddLabel2 and
        // AddLabel4 and grey AddLabel6. The count is of list entries, so a duplicate type counts
        // twice.
        if (_type.Count<2)
        {
            AddLabel2.color = Color.gray;
            AddLabel4.color = Color.gray;
            AddLabel6.color = Color.gray;
        }
        if (_type.Count >= 2 && _type.Count < 4)
        {
            AddLabel2.color = SuitColor;
            AddLabel4.color = AddLabel6.color = Color.gray;
        }
        if (_type.Count >= 4 && _type.Count < 6)
        {
            AddLabel4.color = AddLabel2.color = SuitColor;
            AddLabel6.color = Color.gray;
        }
        if (_type.Count >=6)
        {
            AddLabel4.color = AddLabel2.color =AddLabel6.color = SuitColor;
        }


        // Six new views are instantiated per call, with colliders disabled, set 110 units apart
        // from x = 0 to x = 550 at 1.5x scale.
        for(int i=1;i<=6;i++)
        {
            AccessoryData itemData = DataManager.GetAccessoryDataByType(_data.SuitType,(AccessoryType)i);
            AccessoryItem item = GameObject.Instantiate(PrefabLoader.Instance.NewAccessoryItemPrefab);
            item.m_alignment = AlignMentType.OnlyPic;
            item.Collider2D.enabled = false;
            item.transform.parent = ItemsRoot;
            item.transform.localPosition = new Vector3((i - 1) * 110, 0, 0);
            item.transform.localScale = Vector3.one * 1.5f;

            AccessorySavaInfo savaInfo = new AccessorySavaInfo();
            savaInfo.AccessoryID = itemData.Id;
            // The third Init argument is whether this piece's type appears in the owned list.
            item.Init(savaInfo, 1, CheckSuits(itemData,_type), false, false);
            if(!CheckSuits(itemData,_type))
            {
                item.SetSpritesColor(Color.black);
            }
        }
    }

   /// <summary>
   /// Maps suit type to a quality color: PuTong green, XiYou blue, JueShi purple, ZhiBao1-2 orange,
   /// ZhiBao3-4 red, and anything else white.
   /// </summary>
   public Color GetColor(SuitType _type)
   {
       switch(_type)
       {
           
           case SuitType.PuTong:
               return Common.GetQualityColor(QUALITY_EMUM.QUALITY_GREEN);
           case SuitType.XiYou:
               return Common.GetQualityColor(QUALITY_EMUM.QUALITY_BLUE);
           case SuitType.JueShi:
               return Common.GetQualityColor(QUALITY_EMUM.QUALITY_PUREPLE);
           case SuitType.ZhiBao1:
               return Common.GetQualityColor(QUALITY_EMUM.QUALITY_ORANGE);
           case SuitType.ZhiBao2:
               return Common.GetQualityColor(QUALITY_EMUM.QUALITY_ORANGE);
           case SuitType.ZhiBao3:
               return Common.GetQualityColor(QUALITY_EMUM.QUALITY_RED);
           case SuitType.ZhiBao4:
               return Common.GetQualityColor(QUALITY_EMUM.QUALITY_RED);
           default:
               return Color.white;

       }
   }
    /// <summary>
    /// 检查套装加成
    /// </summary>
    /// <param name="_data"></param>
    /// <param name="_type"></param>
    /// <returns></returns>
   private bool CheckSuits(AccessoryData _data, List<AccessoryType> _type)
   {
       // A linear scan that returns true at the first listed type equal to the accessory's type,
       // and false for an empty list.
       for (int i = 0; i < _type.Count;i++ )
       {
           if(_type[i]==_data.AccessoryType)
                   return true;
       }
       return false;
   }
   
}
