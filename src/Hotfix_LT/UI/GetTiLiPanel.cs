/*
 * Shows a list of friends whose stamina gifts can be claimed, and sends the claim request. SetData
 * stores the received list and rebuilds the UI. UpdateUI recreates one FriendLikeItem per entry
 * under the grid and shows today's count. GetTiLi sends the whole list to ProxyFriend and passes
 * GetOk as the callback, which hides the panel when it runs.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix_LT.UI
{
    public class GetTiLiPanel : MonoBehaviour
    {

        public UIGrid FriendRoot;
        public UILabel CanGetLbl;
        public UILabel TipsLbl;

        private RecFriendLikeList _recFriendLikeList;

        public void SetData(RecFriendLikeList _RecFriendLikeList)
        {
            _recFriendLikeList = _RecFriendLikeList;
            UpdateUI();
        }

        public void UpdateUI()
        {
            // The empty-list tip is shown exactly when there are no friend entries, and GetTiLi
            // uses the same check to refuse the request.
            if (_recFriendLikeList.FriendInfo.Count == 0)
            {
                TipsLbl.gameObject.SetActive(true);
            }
            else
            {
                TipsLbl.gameObject.SetActive(false);
            }
            
            // Old rows are removed before rebuilding, so repeated UpdateUI calls do not stack
            // items.
            FriendRoot.transform.DestroyAllChild();
            
            for (int i = 0; i < _recFriendLikeList.FriendInfo.Count; i++)
            {
                FriendLikeItem _newItem = null;
                _newItem = GameObject.Instantiate(PrefabLoader.Instance.FriendLikeItem);
                _newItem.transform.parent = FriendRoot.transform;
                _newItem.transform.localScale = Vector3.one;
                _newItem.transform.localPosition = Vector3.zero;
                _newItem.SetData(_recFriendLikeList.FriendInfo[i]);
            }
            FriendRoot.repositionNow=true;
            
            // The denominator 40 is fixed in the text; only TodayLikeCount comes from the data.
            CanGetLbl.text = "今日可接收赠送" + _recFriendLikeList.TodayLikeCount + "/40";
        }

        public void GetTiLi()
        {
            if (_recFriendLikeList.FriendInfo.Count == 0)
            {
                HudTips.Instance.PlayTip("没有体力可领取！");
                return;
            }
            Singleton<ProxyFriend>.Instance.ReqGetTiLi(_recFriendLikeList,new Callback(GetOk));
        }

        public void GetOk()
        {
            Invoke_Close();
        }

        public void Invoke_Close()
        {
            gameObject.SetActive(false);
        }
    }
}
