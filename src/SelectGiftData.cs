/*
 * Holds one seven-column comma-separated record. Init assigns cells to fields by position, and
 * three getters split showitem, rewards and name on '|' into arrays the first time each is read,
 * caching the result. ToString writes the seven values back comma-separated in Init's order.
 * GetString writes the same values tab-separated.
 */
using System;

public class SelectGiftData : IClassInit<SelectGiftData>
{
    private string[] showItems;
    /// <summary>
    /// Each of the three array getters parses only once. The array is built from the text current
    /// at its first read, and later changes to showitem, rewards or name are not reflected.
    /// </summary>
    public string[] ShowItems
    {
        get
        {
            if(showItems == null)
            {
                showItems = Util.GetStringArrayFromString(showitem, '|');
            }
            return showItems;
        }
    }


        private int[] rewardsArray;
        /// <summary>
        /// Built with Util.GetIntArrayFromString, so rewards is read as '|'-separated integers,
        /// while showitem and name stay strings.
        /// </summary>
        public int[] RewardsArray
        {
            get
            {
                if(rewardsArray == null)
                {
                    rewardsArray = Util.GetIntArrayFromString(rewards, '|');
                }
                return rewardsArray;
            }
        }


    
            private string[] nameArray;
            public string[] NameArray
            {
                get
                {
                    if(nameArray == null)
                    {
                        nameArray = Util.GetStringArrayFromString(name, '|');
                    }
                    return nameArray;
                }
            }
        

    
            /// <summary>
            /// 编号
            /// </summary>
            private int _Id;
            public int Id{
                get{
                    return _Id;
                }
                set{
                     _Id = value;
                }
            }

            /// <summary>
            /// 对于文件
            /// </summary>
            private string _giftname;
            public string giftname{
                get{
                    return _giftname;
                }
                set{
                     _giftname = value;
                }
            }

            /// <summary>
            /// 商品类型: 1 世界之花 2 阵营选择 8 神器配方 9 牛头等级 10 狼巢升级 11 大厅皮肤 12 剧情皮肤 20 秒杀修复 50 神器配方 100 年卡 101 图鉴点赞 102 头像选择 130 主线作战 140  主线推图累加 150 剧情送好感 210 EX装备 1001 免费金币...
            /// </summary>
            private int _type;
            public int type{
                get{
                    return _type;
                }
                set{
                     _type = value;
                }
            }

            /// <summary>
            /// 对应展示文件 |:奖品分隔符
            /// </summary>
            private string _showitem;
            public string showitem{
                get{
                    return _showitem;
                }
                set{
                     _showitem = value;
                }
            }

            /// <summary>
            /// 获取到道具
            /// </summary>
            private string _rewards;
            public string rewards{
                get{
                    return _rewards;
                }
                set{
                     _rewards = value;
                }
            }

            /// <summary>
            /// 名称列表
            /// </summary>
            private string _name;
            public string name{
                get{
                    return _name;
                }
                set{
                     _name = value;
                }
            }

            /// <summary>
            /// 位置状态 ? true : 启用状态 下为true
            /// </summary>
            private bool _positionstate;
            /// <summary>
            /// Set in Init with bool.Parse, which accepts "True" or "False" in any letter case; a
            /// cell such as "1" throws FormatException.
            /// </summary>
            public bool positionstate{
                get{
                    return _positionstate;
                }
                set{
                     _positionstate = value;
                }
            }
        /// <summary>
        /// Needs at least seven cells, or indexing throws IndexOutOfRangeException. Cells 0, 2 and
        /// 6 are parsed only when non-empty and otherwise keep the current value; cells 1, 3, 4 and
        /// 5 are copied as text. Since the row is split on ',', list items inside showitem, rewards
        /// and name must use '|'.
        /// </summary>
        public SelectGiftData Init(string _param)
        {
            string[] _list = _param.Split(',');
            if(!string.IsNullOrEmpty(_list[0]))
                {
                    _Id = int.Parse(_list[0]);
                }
                _giftname = _list[1];
                if(!string.IsNullOrEmpty(_list[2]))
                {
                    _type = int.Parse(_list[2]);
                }
                _showitem = _list[3];
                _rewards = _list[4];
                _name = _list[5];
                if(!string.IsNullOrEmpty(_list[6]))
                {
                    _positionstate = bool.Parse(_list[6]);
                }
            return this;
        }
        
        /// <summary>
        /// Because it uses Init's order and separator, "3,a,2,x|y,1|2,n,True" parsed by Init prints
        /// back unchanged, as long as no text field contains a comma. The printed True or False is
        /// read back by bool.Parse.
        /// </summary>
        public override string ToString()
        {
            return Id + "," + giftname + "," + type + "," + showitem + "," + rewards + "," + name + "," + positionstate;
        }
        /// <summary>
        /// Tab-separated twin of ToString. A comma inside a text field does not blur the columns
        /// here, but Init cannot read this form.
        /// </summary>
        public string GetString()
        {
            return Id + "\t" + giftname + "\t" + type + "\t" + showitem + "\t" + rewards + "\t" + name + "\t" + positionstate;
        }
}
