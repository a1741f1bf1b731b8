/*
 * Shows one player in a ranking list. Init stores the owning panel and the player's record,
 * switches the row's collider on or off, then fills the name, score, rank marker and frame. Ranks
 * 1 to 3 get a rank icon, a special frame, fixed colours and an outlined score; other ranks show
 * the number in a plain frame. Invoke_FriendInfo opens the friend-info HUD for this player's uid.
 */
using UnityEngine;
using Broadcast;
public class RoleRankItem : MonoBehaviour
{
    private BoxCollider2D myCollider;

    private RankRolePanelBase manager;

    private RankRoleInfo data;

    public UILabel IntegralLbl;
    public UILabel NameLbl;
    public UI2DSprite[] RankIcons;
    public UI2DSprite Rankbg;
    public UILabel Rank;

    public UIDragScrollView MyDragScrollView;

    private int integralNum;


    public void Init(RankRolePanelBase _manager, RankRoleInfo _data, bool _isActive)
    {
        // The collider is looked up once and cached for later calls.
        if (myCollider == null)
        {
            myCollider = this.GetComponent<BoxCollider2D>();
        }
        data = _data;
        manager = _manager;
        // RankRolePanelBase passes false for lists under five entries, which turns off the row's
        // collider.
        _UpdateCollider(_isActive);
        UpdateUI();
    }

    public void UpdateUI()
    {
        if (data == null)
        {
            return;
        }
        _UpdateOther();
    }

    private void _UpdateCollider(bool _isActive)
    {
        myCollider.enabled = _isActive;
    }

    private void _UpdateOther()
    {
        NameLbl.text = data.UserName;
        integralNum = data.GetIntegral;
        IntegralLbl.text = integralNum.ToString();

        // Ranks up to 3 enable the icon at index rank minus one, so rank 3 enables RankIcons[2]
        // only.
        if (data.UserRank <= 3)
        {
            IntegralLbl.color = new Color(0xFD / 255f, 0xEF / 255f, 0x82 / 255f);
            NameLbl.color = new Color(0x5E / 255f, 0x24 / 255f, 0x13 / 255f);

            for (int i = 0; i < RankIcons.Length; i++)
            {
                RankIcons[i].gameObject.SetActive(i == (data.UserRank - 1));
            }
            if (data.UserRank == 1)
            {
                Rankbg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/BianKuang1");
                Rankbg.type = UIBasicSprite.Type.Advanced;
                Rankbg.border = new Vector4(0, 0, 0, 0);
            }
            else if (data.UserRank == 2)
            {
                Rankbg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/BianKuang2");
                Rankbg.type = UIBasicSprite.Type.Advanced;
                Rankbg.border = new Vector4(21.100f, 47.200f, 7.380f, 16.010f);
            }
            else if (data.UserRank == 3)
            {
                Rankbg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/BianKuang3");
                Rankbg.type = UIBasicSprite.Type.Advanced;
                Rankbg.border = new Vector4(21.100f, 47.200f, 7.380f, 16.010f);
            }

            IntegralLbl.effectStyle = UILabel.Effect.Outline;
            Rank.gameObject.SetActive(false);
        }
        else
        {
            // Only the name colour and the score effect are reset here; rows are reused, so every
            // styled property set in the top-three branch needs a matching reset in this branch.
            NameLbl.color = new Color(0x17 / 255f, 0x45 / 255f, 0x45 / 255f);
            IntegralLbl.effectStyle = UILabel.Effect.None;

            Rankbg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/BianKuang");
            Rankbg.type = UIBasicSprite.Type.Advanced;
            Rankbg.border = new Vector4(21.100f, 47.200f, 7.380f, 16.010f);

            Rank.gameObject.SetActive(true);
            // Shows the plain rank number at a fixed font size of 40.
            Rank.text = string.Format("{0}", data.UserRank.ToString());
            Rank.fontSize = 40;
            for (int i = 0; i < RankIcons.Length; i++)
            {
                RankIcons[i].gameObject.SetActive(false);
            }
        }

    }

    #region 委托函数
    public void Invoke_FriendInfo()
    {
        // Needs Init to have set data first, since it reads data.uid.
        HudFriendInfo hud = HudManager.Instance.OpenHud(HudType.HudFriendInfo) as HudFriendInfo;
        hud.SetData(data.uid);
    }
    #endregion
}
