/*
 * Defines the message ID constants, the connection-state codes, a receive-buffer holder and
 * MyNetTcpClient. MyNetTcpClient opens a TCP socket with a bounded wait. On success it reports
 * acceptance and keeps one asynchronous receive pending at a time, feeding each chunk to a
 * ReceiveToPacket. Accepted, failed and lost connections are reported as ID-only packets added to
 * the NetworkManager instance captured at construction. Sending goes through a SocketBase that
 * exists only after a successful Connect, so Connect must succeed before Send does anything.
 * ReceiveCallback and its exception handler compare against the current socket, so a socket closed
 * by Disconnect or ReConnect reports nothing for the new one.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using PG;
using UnityEngine;

namespace UnityNetwork
{
    /// <summary>
    /// 消息类型
    /// </summary>
    public class MessageIdentifiers
    {
        #region 动消息 (1001 ~ 2000)
        /// <summary>
        /// 登陆服务器消息
        /// </summary>
        public const UInt16 NET_NEW_SEND_LAND_TO_SERVER = 1001;
        /// <summary>
        /// Request IDs are mostly odd and their replies the next even number; for example, create
        /// role 7103 is answered by 7104.
        /// </summary>
        public const UInt16 NET_NEW_RECEIVE_LAND_FORM_SERVER = 1002;

        public const UInt16 NET_APP_VERSION_INFORMATION = 1012;//发送App系统版本并验证是否更新  

        public const UInt16 NET_IOS_DOWNLOAD_ADDRESS = 1014;
        public const UInt16 NET_ANDROID_DOWNLOAD_ADDRESS = 1016;
        public const UInt16 NET_CLIENT_RES_DOWNLOAD = 1018;//下载客户端资源操作
        public const UInt16 NET_SERVER_LIST_INFORMATION = 1032;
        #endregion

        #region 游戏消息 (7001 ~ 9000)
        public const UInt16 NET_SEND_LAND_TO_Game_SERVER = 7001;
        public const UInt16 NET_RECEIVE_LAND_FORM_Game_SERVER = 7002;
        public const UInt16 NET_RECEIVE_IS_HAS_ROLE = 7102;//收到是否有角色
        public const UInt16 NET_SEND_CREATE_ROLE = 7103; //发送创建角色
        public const UInt16 NET_RECEIVE_CREATE_ROLE = 7104; //收到创建角色
        public const UInt16 NET_SEND_PLAYER_NAME_IS_OK = 7105; //发送名字是否合法
        public const UInt16 NET_RECEIVE_PLAYER_NAME_IS_OK = 7106; //收到名字是否合法

        public const UInt16 NET_RECEIVE_PLAYER_BASIC_INFO = 7004; //角色基本数据
        public const UInt16 NET_RECEIVE_PLAYER_DIAMOND = 7108; //角色钻石
        public const UInt16 NET_RECEIVE_PLAYER_GOLD = 7110; //角色金币
        public const UInt16 NET_RECEIVE_PLAYER_POWER = 7262; //角色体力
        public const UInt16 NET_RECEIVE_PLAYER_LEVEL_AND_EXP = 7492;  //角色等级和经验
        public const UInt16 NET_RECEIVE_PLAYERINFO_COMPLETE = 7008;  //获取玩家信息完成
        #region 枪械消息
        public const UInt16 NET_RECEIVE_SOMEONE_GUN_DATA = 7202;//角色枪械数据
        public const UInt16 NET_RECEIVE_GUN_DELETE = 7204;//删除枪械
        public const UInt16 NET_RECEIVE_GUN_REFRESH = 7206;//刷新属性
        public const UInt16 NET_SEND_DURABLE_TO_DEDUCT = 7207;//扣除耐久度
        public const UInt16 NET_RECEIVE_DURABLE_TO_DEDUCT = 7208;//收到扣除耐久度结果
        public const UInt16 NET_SEND_DURABLE_REPAIR_BY_GOLD = 7209;//用金币修理枪械
        public const UInt16 NET_RECEIVE_DURABLE_REPAIR_BY_GOLD = 7210;//用金币修理枪械结果
        public const UInt16 NET_SEND_DURABLE_REPAIR_BY_DIAMOND = 7211;//用宝石修理枪械
        public const UInt16 NET_RECEIVE_DURABLE_REPAIR_BY_DIAMOND = 7212;//用宝石修理枪械结果
        public const UInt16 NET_SEND_WEAPON_LOAD_FIT = 7213;//安装配件
        public const UInt16 NET_RECEIVE_WEAPON_LOAD_FIT = 7214;//安装配件结果
        public const UInt16 NET_SEND_UNINSTALL = 7215;//卸载配件
        public const UInt16 NET_RECEIVE_UNINSTALL = 7216;//卸载配件结果  

        public const UInt16 NET_SEND_ACCESSORIES = 7521;//合成配件
        public const UInt16 NET_RECEIVE_ACCESSORIES = 7522;//合成配件结果
        public const UInt16 NET_SEND_ACCESSORIES_SYNTHETIC = 7525;//合成配件
        public const UInt16 NET_RECEIVE_ACCESSORIES_SYNTHETIC = 7526;//合成配件结果

        public const UInt16 NET_RECEIVE_GUN_GROUP_DATA = 7302;//收到枪械组数据
        public const UInt16 NET_SEND_GUN_GROUP_DATA = 7303;//发送枪械组数据
        public const UInt16 NET_RECEIVE_GUN_GROUP_SUCCESS = 7304;//设置枪械组成功

        public const UInt16 NET_RECEIVE_MAIL = 7324;//收到邮件
        public const UInt16 NET_GET_MAILREWARD = 7325;//发送领备
        public const UInt16 NET_GET_MAILREWARD_R = 7326;//领备返回
        public const UInt16 NET_CLEAR_ALLMAIL = 7328;//清楚全部邮件

        public const UInt16 NET_SEND_REPORT = 7481;//发送回馈
        public const UInt16 NET_RECEIVE_REPORT = 7482;//收到回馈
        #endregion
        #region 房间消息

        public const UInt16 NET_SEND_CREATE_ROOM = 9101;
        public const UInt16 NET_RECEIVE_CREATE_ROOM = 9102;
        public const UInt16 NET_SEND_INTO_CHOOSED_ROOM = 9103;
        public const UInt16 NET_RECEIVE_INTO_CHOOSED_ROOM = 9104;

        public const UInt16 NET_SEND_LEAVE_ROOM = 9105;
        public const UInt16 NET_RECEIVE_LEAVE_ROOM = 9106;

        public const UInt16 NET_RECEIVE_SOMEONE_INTO_ROOM = 9202;
        public const UInt16 NET_RECEIVE_SOMEONE_LEAVE_ROOM = 9204;
        public const UInt16 NET_RECEIVE_ROOM_INFO = 9206;
        public const UInt16 NET_SEND_APP_ROOMLIST_DATA = 9251;
        public const UInt16 NET_RECEIVE_ROOMLIST_DATA = 9252;
        #endregion

        #region 其他

        #region 宝箱
        public const UInt16 NET_RECEIVE_DEBRIS_DATA = 7242;
        public const UInt16 NET_SEND_DEBRIS_SYNTHETIC = 7243;
        public const UInt16 NET_RECEIVE_DEBRIS_SYNTHETIC = 7244;
        #endregion

        #region 商城消息

        public const UInt16 NET_RECEIVE_PROP_DATA = 7222;//收到角色道具背包数据
        public const UInt16 NET_SEND_BUY_PROP_DATA = 7223;//发送购买道具
        public const UInt16 NET_RECEIVE_BUY_PROP_DATA = 7224;//收到购买道具的结果
        public const UInt16 NET_SEND_SELL_PROP_DATA = 7225;//发送出售道具
        public const UInt16 NET_RECEIVE_SELL_PROP_DATA = 7226;//收到出售道具的结果
        public const UInt16 NET_SEND_USE_PROP_DATA = 7227;//发送使用道具
        public const UInt16 NET_RECEIVE_USE_PROP_DATA = 7228;//收到使用道具的结果

        public const UInt16 NET_RECEIVE_LANDING_PRIZE = 7272;//收到登陆签到
        public const UInt16 NET_SEND_GET_LANDING_PRIZE = 7273;//发送获取登陆签到奖励
        public const UInt16 NET_RECEIVE_GET_LANDING_PRIZE = 7274;//收到获取登陆签到奖励结果

        public const UInt16 NET_RECEIVE_WINSTORE_GUN_DATA = 7282;//收到商城枪械数据

        public const UInt16 NET_SEND_GOLD_DRAW_TIME = 7283;//发送金币抽奖消息
        public const UInt16 NET_RECEIVE_GOLD_DRAW_TIME = 7284;//收到金币抽奖的结果
        public const UInt16 NET_SEND_GOLD_DRAW_FREE = 7285;//发送金币免费抽奖消息
        public const UInt16 NET_RECEIVE_GOLD_DRAW_FREE = 7286;//收到金币免费抽奖的结果
        public const UInt16 NET_SEND_DIAMOND_DRAW_TIME = 7287;//发送钻石抽奖消息
        public const UInt16 NET_RECEIVE_DIAMOND_DRAW_TIME = 7288;//收到钻石抽奖的结果
        public const UInt16 NET_SEND_DIAMOND_DRAW_FREE = 7289;//发送钻石免费抽奖消息
        public const UInt16 NET_RECEIVE_DIAMOND_DRAW_FREE = 7290;//收到钻石免费抽奖的结果
        public const UInt16 NET_RECEIVE_DRAW_RESULT = 7292;//收到抽奖奖励  
        #endregion

        #region 交友红人堂

        public const UInt16 NET_SEND_SET_IS_ADD_FRIEND = 7341;//发送是否允许别人添加自己为好友
        public const UInt16 NET_RECEIVE_SET_IS_ADD_FRIEND = 7342;//收到设置是否允许别人添加自己为好友结果
        public const UInt16 NET_SEND_ADD_TO_BLACKLIST = 7343;//发送把某个人加入到黑名单
        public const UInt16 NET_RECEIVE_ADD_TO_BLACKLIST = 7344;//收到把某个人加入到黑名单
        public const UInt16 NET_SEND_DELETED_FROM_BLACKLIST = 7345;//发送把某个人从黑名单中移除
        public const UInt16 NET_RECEIVE_DELETED_FROM_BLACKLIST = 7346;//收到把某个人从黑名单中移除

        public const UInt16 NET_SEND_ADD_FRIEND = 7361;//发送添加好友消息
        public const UInt16 NET_RECEIVE_ADD_FRIEND = 7362;//收到添加好友的结果(同意,拒绝,不在线)
        public const UInt16 NET_RECEIVE_SOMEONE_ADD_YOU_TO_FRIEND = 7348;//收到有人添加好友消息
        public const UInt16 NET_SEND_AGREED_SOMEONE_ADDFRIEN = 7349;//发送同意添加好友消息
        public const UInt16 NET_RECEIVE_AGREED_SOMEONE_ADDFRIEND = 7350;//收到同意添加好友的结果
        public const UInt16 NET_SEND_REFUSED_SOMEONE_ADDFRIEND = 7351;//发送不同意添加好友消息
        public const UInt16 NET_RECEIVE_REFUSED_SOMEONE_ADDFRIEND = 7352;//收到不同意添加好友的结果

        public const UInt16 NET_SEND_DELETED_FRIEND = 7357;//发送删除好友消息
        public const UInt16 NET_RECEIVE_DELETED_FRIEND = 7358;//收到删除好友的结果
        public const UInt16 NET_RECEIVE_DELETED_BY_OTHER = 7360;//收到被其他人删除好友
        public const UInt16 NET_RECEIVE_ADD_FRIEND_BY_OTHER = 7356;

        public const UInt16 NET_RECEIVE_FRIEND_LIST_INFO = 7372;//获取好友列表信息
        public const UInt16 NET_RECEIVE_FRIEND_IS_ONLINE = 7374;//朋友是否在线

        public const UInt16 NET_SEND_FRIEND_CHAT = 7381;//发送朋友聊天
        public const UInt16 NET_RECEIVE_FRIEND_CHAT = 7384;//收到朋友聊天
        public const UInt16 NET_SEND_DELETED_FRIEND_CHAT = 7385;//发送朋友是否被推送
        public const UInt16 NET_RECEIVE_DELETED_FRIEND_CHAT = 7386;//收到朋友是否被推送的结果
        #endregion

        #region 幸运转盘

        public const UInt16 NET_RECEIVE_LUCKYGUY_DATA = 7432;//收到幸运大转盘数据
        public const UInt16 NET_SEND_LUCKYGUY_FREE = 7433;//发送幸运大转盘抽奖免费
        public const UInt16 NET_RECEIVE_LUCKYGUY_FREE = 7434;//收到幸运大转盘免费抽奖
        public const UInt16 NET_SEND_LUCKYGUY_DIAMOND = 7435;//发送幸运大转盘抽奖钻石
        public const UInt16 NET_RECEIVE_LUCKYGUY_DIAMOND = 7436;//收到幸运大转盘钻石抽奖
        public const UInt16 NET_SEND_LUCKYGUY_TENTIMES = 7437;//发送幸运大转盘抽奖十倍
        public const UInt16 NET_RECEIVE_LUCKYGUY_TENTIMES = 7438;//收到幸运大转盘十倍抽奖
        #endregion
        public const UInt16 NET_RECEIVE_GOODS_INFO = 7404;
        public const UInt16 NET_SEND_BUY_GOODS = 7401;
        public const UInt16 NET_RECEIVE_BUY_GOODS = 7402;

        public const UInt16 NET_SEND_EXCHANGE_GET = 7451;//发送兑换码
        public const UInt16 NET_RECEIVE_EXCHANGE_GET = 7452;//收到兑换码的结果  
        public const UInt16 NET_RECEIVE_EXCHANGE_IS_OPEN = 7454;//收到兑换码是否开启  

        public const UInt16 NET_RECEIVE_FIGHT_REWARD = 2005;//收到战斗结算
        #region 任务消息
        public const UInt16 NET_RECEIVE_TASK_DATA = 7502;//收到任务数据
        public const UInt16 NET_RECEIVE_TASK_DELETED = 7504;
        public const UInt16 NET_SEND_GET_TASK_PRIZE = 7505; //发送获取任务奖励
        public const UInt16 NET_RECEIVE_GET_TASK_PRIZE = 7506; //收到获取任务奖励的结果

        public const UInt16 NET_SEND_DAILY_TASK = 7531;//收到每日任务
        public const UInt16 NET_SEND_KILLBOSS_TASK = 7533;//收到暗杀任务
        public const UInt16 NET_SEND_WEAPONS_COLLECT = 7535;//收到武器集合
        public const UInt16 NET_SEND_LEVEL_TASK = 7537;//收到进阶集合
        public const UInt16 NET_SEND_PVE_CHECKPOINT = 7539;
        public const UInt16 NET_SEND_LOTTERY = 7541;//抽奖
        #endregion

        #region 商城神秘商店
        public const UInt16 NET_RECEIVE_GET_MYSTERIOUS_DATA = 7406;//收到商城神秘商店加载
        public const UInt16 NET_SEND_BUY_MYSTERIOUS_GOODS = 7407;//发送购买神秘商店物品
        public const UInt16 NET_RECEIVE_BUY_MYSTERIOUS_GOODS = 7408;//收到购买神秘商店物品
        public const UInt16 NET_SEND_REFRESH_MYSTERIOUS_SHOP_BY_FREE = 7409;//发送刷新神秘商店物品
        public const UInt16 NET_RECEIVE_REFRESH_MYSTERIOUS_SHOP_BY_FREE = 7410;//收到刷新神秘商店
        public const UInt16 NET_SEND_REFRESH_MYSTERIOUS_SHOP_BY_DIAMOND = 7411;//发送刷新神秘商店物品
        public const UInt16 NET_RECEIVE_REFRESH_MYSTERIOUS_SHOP_BY_DIAMOND = 7412;//收到刷新神秘商店
        #endregion

        #region 强化
        public const UInt16 NET_RECEIVE_GET_EQUIP_INTENSIFY_INFO = 998;//返回枪械强化信息
        public const UInt16 NET_SEND_GET_EQUIP_INTENSIFY_INFO = 0;//获取枪械强化信息

        public const UInt16 NET_SEND_INTENSIFY_EQUIP = 999;//发送枪械强化
        public const UInt16 NET_RECEIVE_INTENSIFY_EQUIP = 0;//收到枪械强化结果
        #endregion

        #endregion
        #endregion

        #region Connect State

        /// <summary>
        /// These values also travel as packet IDs through PushPacket. The nonzero ones, 1 to 4,
        /// differ from every constant above, because the smallest nonzero constant is 998.
        /// </summary>
        public enum ConnectState
        {
            NULL = 0,
            CONNECTION_ACCEPTED = 1,
            CONNECTION_FAILED = 2,
            CONNECTION_LOST = 3,
            ERROR_INFO = 4,
        };
        #endregion
    }

    // State object for reading client data asynchronously
    public class StateObject
    {
        // Client  socket.
        public Socket workSocket = null;

        // Size of receive buffer.
        public static int BufferSize = 4096;

        // Receive buffer.
        public byte[] buffer = new byte[BufferSize];
    }

    public class MyNetTcpClient
    {
        public string address;      //目标机器的IP地址
        public int remotePort;      //目标机器的端口号

        /// <summary>
        /// Receives every chunk read from the socket. It is built with the same manager that gets
        /// the connection-state packets.
        /// </summary>
        private ReceiveToPacket rtop;
        private NetworkManager _netMgr;
        private Socket _socket;     //与服务器端通讯的Socket

        private SocketBase _socketBase;
        private Thread socketThread;

        /// <summary>
        /// In milliseconds. Connect uses it as the longest wait for the connection to be
        /// established.
        /// </summary>
        public int _revTimeout = 10000;       // 连接超时的时间
        private byte[] bytes = new byte[4096];
        /// <summary>
        /// Replaced on every Receive and in each ReceiveCallback, so it holds the state of the
        /// latest read.
        /// </summary>
        private StateObject state = new StateObject();

        public MyNetTcpClient(string ipAdress, int port)
        {
            address = ipAdress;
            remotePort = port;
            // Captured once. Every state packet and the ReceiveToPacket target this instance, even
            // after Disconnect closes it.
            _netMgr = NetworkManager.Instance;
            rtop = new ReceiveToPacket(_netMgr);
        }

        /// <summary>
        /// 连接服务器端
        /// </summary>
        public bool Connect()
        {
            // An already connected socket is kept as is, and no second acceptance packet is
            // pushed.
            if (_socket != null && _socket.Connected)
            {
                return true;
            }
            try
            {
                IPAddress ipAddress = IPAddress.Parse(address);
                IPEndPoint remoteEP = new IPEndPoint(ipAddress, remotePort);
                _socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);//创建客户端Socket
                //尝试连接
                IAsyncResult resule = _socket.BeginConnect(remoteEP, ConnectionCallBack, _socket);   // 创建异步连接
                // Waits on the async handle, because ConnectionCallBack does nothing. WaitOne
                // returns false only if the attempt has not completed within _revTimeout, for
                // example 10000 ms.
                bool success = resule.AsyncWaitHandle.WaitOne(_revTimeout, true);
                if (!success) // 尝试连接超时
                {
                    // On timeout the half-open socket is closed and the manager closed, and false
                    // is returned without a CONNECTION_FAILED packet.
                    Disconnect(0);
                    PGDebug.Log("connect Time Out");
                    return false;
                }
                else
                {
                    // Throws if the attempt finished without a connection; the catch reports it.
                    _socket.EndConnect(resule);
                    // Acceptance is pushed before the first receive is armed, so it enters the
                    // manager's queue ahead of anything this call adds later.
                    PushPacket((ushort)MessageIdentifiers.ConnectState.CONNECTION_ACCEPTED, string.Empty);
                    Receive();//接收数据
                }
                // Created only on the success path; until then Send logs an error and drops the
                // message.
                _socketBase = new SocketBase(_socket, address, remotePort);
            }
            catch (Exception e)
            {
                // Covers a bad address from IPAddress.Parse, socket creation errors and a failed
                // EndConnect, reporting each through one failure packet.
                PushPacket((ushort)MessageIdentifiers.ConnectState.CONNECTION_FAILED, "Connect 链接失败 " + e.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the user-info request from the current user and channel. ReConnect passes it to
        /// NetSendToServer.Start to run after the new connection.
        /// </summary>
        public void SendUserInfoRequest()
        {
            ReqUserInfo body = new ReqUserInfo();
            body.UserId = ProxyUser.Instance.UserId;
            body.ServerId = ProxyUser.Instance.ServerId;
            body.Channel = CallJavaManager.Instance.GetTDAppChannel();
            NetSendToServer.SendToServer(SOCKET_MSG_TYPE.REQ_USER_INFO, body);
        }

        public void ReConnect()
        {
            // The old socket is closed first. A brand-new connection is then started through
            // NetSendToServer using the address from ServerPathTool, not this object's address and
            // remotePort.
            Disconnect(0);
            string ipAdress = string.Empty;
            int port = 0;
            Singleton<ServerPathTool>.Instance.GetServerIPAndPort(out ipAdress, out port);
            NetSendToServer.Start(ipAdress, port, SendUserInfoRequest);
        }

        /// <summary>
        /// Builds a packet with only an ID set, attaching the error text and the current socket,
        /// which is null after Disconnect.
        /// </summary>
        private void PushPacket(UInt16 msgid, string exception)
        {
            NetPacket aTemp = new NetPacket();
            aTemp.SetIDOnly(msgid);
            aTemp._error = exception;
            aTemp._peer = _socket;
            _netMgr.AddPacket(aTemp);
        }

        /// <summary>
        /// 连接回调
        /// </summary>
        /// <param name="ar"></param>
        private void ConnectionCallBack(IAsyncResult ar)
        {
        }

        /// <summary>
        /// 断开连接
        /// </summary>
        public void Disconnect(int timeout)
        {
            if (_socket != null)
            {
                // Receiving is shut down only on a connected socket. An unconnected one, such as
                // after a timeout, is just closed.
                if (_socket.Connected)
                {
                    _socket.Shutdown(SocketShutdown.Receive);
                    _socket.Close();
                }
                else
                {
                    _socket.Close();
                }
                // Clearing the field makes IsConnect false. It also lets ReceiveCallback see that
                // a late callback belongs to a socket that is no longer current.
                _socket = null;
            }
            // Runs even when no socket exists, so calling Disconnect twice closes the manager
            // twice.
            _netMgr.Close();
        }

        public void Send(SOCKET_MSG_TYPE msgType, object obj, byte[] bytes = null)
        {
            // _socketBase is set only after a successful Connect, so earlier sends are logged and
            // dropped.
            if (_socketBase == null)
            {
                PGDebug.LogError("socket == null");
                return;
            }
            _socketBase.SendMessage(msgType, obj, bytes);
        }
        private void SendCallback(IAsyncResult ar)
        {
            // Expects the NetworkStream passed as the state object of the matching begin call.
            NetworkStream newtWorkStream = (NetworkStream)ar.AsyncState;

            try
            {
                // Complete sending the data to the remote device.
                newtWorkStream.EndWrite(ar);
                newtWorkStream.Flush();
                newtWorkStream.Close();
            }
            catch (Exception)
            {
                // Any failure in ending, flushing or closing the write is reported as a lost
                // connection before the socket is torn down.
                PushPacket((ushort)MessageIdentifiers.ConnectState.CONNECTION_LOST, "SendCallBack：callback error");
                Disconnect(0);
            }
        }

        private void Receive()
        {
            try
            {
                // Each receive chain gets its own StateObject, so callbacks from a previous socket
                // keep their own socket and buffer.
                state = new StateObject();
                state.workSocket = _socket;
                ReceiveLogic();
            }
            catch (Exception e)
            {
                PGDebug.Log("ExceptionReceive:" + e.ToString() + e.StackTrace);
            }
        }

        private void ReceiveCallback(IAsyncResult ar)
        {
            try
            {
                state = (StateObject)ar.AsyncState;
                Socket hander = state.workSocket;
                // A read of 0 bytes means the server closed its side. The loop then ends without
                // re-arming, reports the lost connection and closes the socket.
                int readLen = hander.EndReceive(ar);    // 返回读到数据长度
                if (readLen > 0)
                {
                    // Only the first readLen bytes of the buffer are valid; the remainder of the
                    // 4096 may hold nothing meaningful.
                    rtop.AddReceiveData(state.buffer, readLen);
                }
                else
                {
                    //数据读取完毕退出程序
                    if (hander == _socket)
                    {
                        PushPacket((ushort)MessageIdentifiers.ConnectState.CONNECTION_LOST, "ReceiveCallback：remote closed");
                    }
                    hander.Close();
                    return;
                }
                // Re-arms the next read only after this chunk has been handed on, so at most one
                // receive per socket is pending.
                ReceiveLogic();
            }
            catch (Exception e)
            {
                // Closing the socket makes a pending EndReceive throw. The loss is reported only
                // when the failing socket is still the current one, so Disconnect, which nulls
                // _socket, stays silent.
                if (_socket != null && ((StateObject)ar.AsyncState).workSocket == _socket)
                {
                    PushPacket((ushort)MessageIdentifiers.ConnectState.CONNECTION_LOST, "ReceiveCallback：" + e.Message);
                }
            }
        }

        public void ReceiveLogic()
        {
            if (state.workSocket != null)
            {
                // A fresh array is allocated for every read, so the array just passed to
                // AddReceiveData is never written by the next read.
                state.buffer = new byte[StateObject.BufferSize];
                state.workSocket.BeginReceive(state.buffer, 0, state.buffer.Length, SocketFlags.None,
                    new AsyncCallback(ReceiveCallback), state);     // 开启异步接受数据
                // 每次读一个个BufferSize数据量，用异步去读，每次读完接着读，一进来处理一次
            }
        }

        /// <summary>
        /// 返回当前连接状态
        /// </summary>
        /// <returns></returns>
        public bool IsConnect()
        {
            // Socket.Connected reflects the last operation, so a peer that dropped silently may
            // still read as connected until a read or write fails.
            if (_socket != null && _socket.Connected)
            {
                return true;
            }
            return false;
        }
    }
}
