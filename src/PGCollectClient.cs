/*
 * Keeps one persistent component that, in Awake, builds the serializer, request, config copy,
 * prefs and post cache and passes them with DependData to PGCollect.Instance.Init, then offers one
 * wrapper per reported event. Most wrappers first check the UserInfo's PlayerId. When it is empty
 * they call RegistPlayer, whose success callback parses the reply into RegistPlayerMsg and writes
 * the new id into the ProxyUser and WebServerMonitor login records. Only then do they send the
 * event, with the same _userInfo object. Device registration state lives in one prefs integer used
 * as a bit mask. The wrappers rely on Awake having set pgPlayerPrefs and serialize.
 */
using UnityEngine;
using System;
using PG;

public class PGCollectClient : MonoBehaviour
{
    /// <summary>
    /// Set only by the Instance getter; Awake never assigns it, so a copy placed in a scene is
    /// picked up later by the name lookup in the getter.
    /// </summary>
    private static PGCollectClient instance;

    /// <summary>
    /// PGCollectClient单例对象
    /// </summary>
    public static PGCollectClient Instance
    {
        get
        {
            // Lazy lookup: a scene object named "PGCollectClient" is reused, adding the component
            // if it lacks one, otherwise a new object is made. AddComponent on an active object
            // runs Awake at once, while instance is still null, so that Awake takes the
            // initialising branch.
            if (instance == null)
            {
                GameObject _obj = GameObject.Find("PGCollectClient");
                if (_obj != null)
                {
                    instance = _obj.GetComponent<PGCollectClient>();
                    if (instance == null)
                    {
                        instance = _obj.AddComponent<PGCollectClient>();
                    }
                }
                else
                {
                    _obj = new GameObject("PGCollectClient");
                    instance = _obj.AddComponent<PGCollectClient>();
                }
            }
            return instance;
        }
    }

    /// <summary>
    /// PlayerPrefs
    /// </summary>
    protected IPlayerPrefs pgPlayerPrefs;

    /// <summary>
    /// 序列化接口
    /// </summary>
    protected ISerialize serialize;

    /// <summary>
    /// 公共数据对象
    /// </summary>
    protected IPGCollectDependData dependData;

    /// <summary>
    /// 公共数据对象
    /// </summary>
    public IPGCollectDependData DependData
    {
        get
        {
            if (dependData == null)
            {
                // Created on first read; Awake reads it to pass into Init, so it exists from then
                // on.
                dependData = new PGCollectDependData();
            }
            return dependData;
        }
    }

    /// <summary>
    /// Time.time of the last accepted UpdateData call; it starts at 0, which sets where the first
    /// 60-second window ends.
    /// </summary>
    protected float lastUpdateTime;

    void Awake()
    {
        // A second copy destroys its whole GameObject and skips setup, so only the surviving
        // object calls PGCollect.Instance.Init.
        if (instance != null && instance != this)
        {
            GameObject.Destroy(this.gameObject);
        }
        else
        {
            DontDestroyOnLoad(this);
            // serialize is built first because the request and the post cache both receive it.
            serialize = new PGCollectSerialize();
            IRequest _request = new WWWRequest();
            _request.Init(serialize, this);
            // A missing asset makes Load return null and Instantiate throw, which aborts the rest
            // of setup. Instantiate works on a copy, so the loaded asset itself is left as it is.
            PGCollectConfig _pgCollectConfig = Resources.Load<PGCollectConfig>("Config/PGCollectConfig");
            IPGCollectConfig _config = Instantiate(_pgCollectConfig);
            // pgPlayerPrefs must exist before the cache that takes it; DeviceActive and
            // RegistDeviceWhenRegistName read it later.
            pgPlayerPrefs = new PGPlayerPrefs4Mobile();
            IPGCollectCache _cache = new PGCollectPostCache(serialize, pgPlayerPrefs);
            // Init comes last, after every dependency it receives has been created.
            PGCollect.Instance.Init(DependData, _config, _request, serialize, _cache);
        }
    }

    /// <summary>
    /// 激活设备
    /// </summary>
    public void DeviceActive()
    {
        // Bit 1 of the shared "RegistDevice" value marks registration from here; bit 2 belongs to
        // RegistDeviceWhenRegistName. Example: stored 2 gives 2 & 1 = 0, so 3 is written and
        // RegistDevice is sent.
        int _status = pgPlayerPrefs.GetInt("RegistDevice", 0);
        if ((_status & 1) == 0)
        {
            // The bit is stored before the request goes out, so a failed registration is not
            // retried by later calls.
            pgPlayerPrefs.SetInt("RegistDevice", _status | 1);
            // Both callbacks only log the reply text through PGDebug.LogError, on success and on
            // failure alike.
            PGCollect.Instance.RegistDevice(
                (string _param) =>
                {
                    PGDebug.LogError("RegistDevice Success\t\t" + _param);
                },
                (string _param) =>
                {
                    PGDebug.LogError("RegistDevice Fail\t\t" + _param);
                }
            );
        }
        // DeviceLogin is sent on every call, whether or not registration ran.
        PGCollect.Instance.DeviceLogin(
            (string _param) =>
            {
                PGDebug.LogError("DeviceLogin Success\t\t" + _param);
            },
            (string _param) =>
            {
                PGDebug.LogError("DeviceLogin Fail\t\t" + _param);
            }
        );
    }

    /// <summary>
    /// 完成起名
    /// </summary>
    public void RegistDeviceWhenRegistName()
    {
        // Uses bit 2 of the same value, independent of bit 1. Stored 1 gives 1 & 2 = 0, so 3 is
        // written. Together with DeviceActive, RegistDevice is sent at most twice until the stored
        // value is cleared.
        int _status = pgPlayerPrefs.GetInt("RegistDevice", 0);
        if ((_status & 2) == 0)
        {
            pgPlayerPrefs.SetInt("RegistDevice", _status | 2);
            PGCollect.Instance.RegistDevice(
                (string _param) =>
                {
                    PGDebug.LogError("AfterRegistName RegistDevice Success\t\t" + _param);
                },
                (string _param) =>
                {
                    PGDebug.LogError("AfterRegistName RegistDevice Fail\t\t" + _param);
                }
            );
        }
    }

    /// <summary>
    /// 玩家更新数据
    /// </summary>
    public void UpdateData(UserInfo _userInfo, int _cp)
    {
        // Throttles to one call per 60 seconds of Time.time. With lastUpdateTime 0, a call at 30
        // is dropped and one at 61 goes through; after that, calls up to 121 are dropped. Calls in
        // the first minute after start are dropped too.
        if (Time.time > lastUpdateTime + 60)
        {
            // The timestamp is taken before the send or registration finishes, so a failed send
            // still starts a new 60-second window.
            lastUpdateTime = Time.time;
            PGDebug.LogError(lastUpdateTime);
            if (string.IsNullOrEmpty(_userInfo.PlayerId))
            {
                // No player id yet, so registration comes first. The update is sent only from the
                // registration success callback, so it is lost if registration fails.
                RegistPlayer(_userInfo, (string _playerId) =>
                {
                    ProxyUser.Instance.RecLogin.UserInfo.PlayerId = _playerId;
                    WebServerMonitor.Instance.LoginData.UserInfo.PlayerId = _playerId;
                    PGCollect.Instance.UpdateData(_userInfo, _cp,
                    (string _param) =>
                    {
                        PGDebug.LogError("UpdateData Success\t\t" + _param);
                    },(string _param) =>
                    {
                        PGDebug.LogError("UpdateData Fail\t\t" + _param);
                    });
                });
            }
            else
            {
                PGCollect.Instance.UpdateData(_userInfo, _cp,
                    (string _param) =>
                    {
                        PGDebug.LogError("UpdateData Success\t\t" + _param);
                    }, (string _param) =>
                    {
                        PGDebug.LogError("UpdateData Fail\t\t" + _param);
                    });
            }
        }
    }

    /// <summary>
    /// 玩家登录
    /// </summary>
    public void PlayerLogin(UserInfo _userInfo, bool _isRegist)
    {
        // Same register-then-send pattern as UpdateData, but with no time throttle.
        if (string.IsNullOrEmpty(_userInfo.PlayerId))
        {
            RegistPlayer(_userInfo, (string _playerId) =>
            {
                ProxyUser.Instance.RecLogin.UserInfo.PlayerId = _playerId;
                WebServerMonitor.Instance.LoginData.UserInfo.PlayerId = _playerId;
                PGCollect.Instance.PlayerLogin(
                    _userInfo,
                    (string _param) =>
                    {
                        PGDebug.LogError("PlayerLogin Success\t\t" + _param);
                    },
                    (string _param) =>
                    {
                        PGDebug.LogError("PlayerLogin Fail\t\t" + _param);
                    }
                );
            });
        }
        else
        {
            PGCollect.Instance.PlayerLogin(
                _userInfo,
                (string _param) =>
                {
                    PGDebug.LogError("PlayerLogin Success\t\t" + _param);
                },
                (string _param) =>
                {
                    PGDebug.LogError("PlayerLogin Fail\t\t" + _param);
                }
            );
        }
        // DeviceLogin goes out at once when _isRegist is true, without waiting for a pending
        // registration. It can therefore be sent before PlayerLogin.
        if (_isRegist)
        {
            PGCollect.Instance.DeviceLogin(
                (string _param) =>
                {
                    PGDebug.LogError("DeviceLogin Success\t\t" + _param);
                },
                (string _param) =>
                {
                    PGDebug.LogError("DeviceLogin Fail\t\t" + _param);
                }
            );
        }
    }

    /// <summary>
    /// IAP成功
    /// </summary>
    public void IAPSuccess(UserInfo _userInfo, string _orderID, float _price)
    {
        // If the player id is empty and registration fails or returns an empty reply, this method
        // does not send the purchase event.
        if (string.IsNullOrEmpty(_userInfo.PlayerId))
        {
            RegistPlayer(_userInfo, (string _playerId) =>
            {
                ProxyUser.Instance.RecLogin.UserInfo.PlayerId = _playerId;
                WebServerMonitor.Instance.LoginData.UserInfo.PlayerId = _playerId;
                PGCollect.Instance.IAP(
                    _userInfo,
                    _orderID,
                    _price,
                    (string _param) =>
                    {
                        PGDebug.LogError("IAP success:\t" + _param);
                    },
                    (string _param) =>
                    {
                        PGDebug.LogError("IAP fail:\t" + _param);
                    });
            });
        }
        else
        {
            PGCollect.Instance.IAP(
                _userInfo,
                _orderID,
                _price,
                (string _param) =>
                {
                    PGDebug.LogError("IAP success:\t" + _param);
                },
                (string _param) =>
                {
                    PGDebug.LogError("IAP fail:\t" + _param);
                });
        }
    }

    /// <summary>
    /// Shape of the RegistPlayer success reply. The JSON key playerId fills the public field, and
    /// PlayerId exposes it read-only.
    /// </summary>
    [Serializable]
    protected class RegistPlayerMsg
    {
        public string playerId;

        public string PlayerId { get { return playerId; } }
    }

    /// <summary>
    /// Sends the registration. On success with a non-empty reply, it deserialises the reply with
    /// the serializer built in Awake and hands the id to the callback. A null callback, an empty
    /// reply or a failure only logs, so the caller's follow-up event is skipped in those cases.
    /// </summary>
    public void RegistPlayer(UserInfo _userInfo, System.Action<string> _registSuccessCallback)
    {
        PGCollect.Instance.RegistPlayer(_userInfo,
            (string _param) =>
            {
                Debug.LogErrorFormat("RegistPlayer success:\t{0}", _param);
                if (_registSuccessCallback != null && !string.IsNullOrEmpty(_param))
                {
                    // A reply of {"playerId":"abc"} yields "abc". A reply without that key passes
                    // null on, and text that is not valid JSON makes JsonConvert throw here,
                    // before the callback runs.
                    RegistPlayerMsg _data = serialize.DeserializeObject<RegistPlayerMsg>(_param);
                    _registSuccessCallback(_data.PlayerId);
                }
            },
            (string _param) =>
            {
                Debug.LogErrorFormat("RegistPlayer fail:\t{0}", _param);
            });
    }

    /// <summary>
    /// 物品获取消耗
    /// </summary>
    public void SourceOutputConsumpt(UserInfo _userInfo, ItemType _itemType, int _sourceFlow, int _sourceCount)
    {
        if (string.IsNullOrEmpty(_userInfo.PlayerId))
        {
            RegistPlayer(_userInfo, (string _playerId) =>
            {
                ProxyUser.Instance.RecLogin.UserInfo.PlayerId = _playerId;
                WebServerMonitor.Instance.LoginData.UserInfo.PlayerId = _playerId;
                // In the registration path the zero-count check runs after the id is stored. A
                // zero count still registers the player and updates both login records but sends
                // nothing.
                if (_sourceCount == 0)
                {
                    return;
                }
                PGCollect.Instance.SourceOutputConsumpt(
                    _userInfo,
                    _itemType,
                    _sourceFlow,
                    _sourceCount,
                    (string _param) =>
                    {
                        PGDebug.LogError("SourceOutputConsumpt success:\t" + _param);
                    },
                    (string _param) =>
                    {
                        PGDebug.LogError("SourceOutputConsumpt fail:\t" + _param);
                    });
            });
        }
        else
        {
            // A zero _sourceCount is not reported; any other value, negatives included, is passed
            // on unchanged.
            if (_sourceCount == 0)
            {
                return;
            }
            PGCollect.Instance.SourceOutputConsumpt(
                _userInfo,
                _itemType,
                _sourceFlow,
                _sourceCount,
                (string _param) =>
                {
                    PGDebug.LogError("SourceOutputConsumpt success:\t" + _param);
                },
                (string _param) =>
                {
                    PGDebug.LogError("SourceOutputConsumpt fail:\t" + _param);
                });
        }
    }

    /// <summary>
    /// 首次通关关卡
    /// </summary>
    public void FirstPassLevel(UserInfo _userInfo, int _chapterId, int _nodeId, int _star)
    {
        // Register-then-send like the other wrappers; chapter, node and star values pass through
        // unchanged.
        if (string.IsNullOrEmpty(_userInfo.PlayerId))
        {
            RegistPlayer(_userInfo, (string _playerId) =>
            {
                ProxyUser.Instance.RecLogin.UserInfo.PlayerId = _playerId;
                WebServerMonitor.Instance.LoginData.UserInfo.PlayerId = _playerId;
                PGCollect.Instance.FirstPassLevel(
                    _userInfo,
                    _chapterId,
                    _nodeId,
                    _star,
                    (string _param) =>
                    {
                        PGDebug.LogError("FirstPassLevel success:\t" + _param);
                    },
                    (string _param) =>
                    {
                        PGDebug.LogError("FirstPassLevel fail:\t" + _param);
                    });
            });
        }
        else
        {
            PGCollect.Instance.FirstPassLevel(
                _userInfo,
                _chapterId,
                _nodeId,
                _star,
                (string _param) =>
                {
                    PGDebug.LogError("FirstPassLevel success:\t" + _param);
                },
                (string _param) =>
                {
                    PGDebug.LogError("FirstPassLevel fail:\t" + _param);
                });
        }
    }

    /// <summary>
    /// 抽奖
    /// </summary>
    public void DrawLottery(UserInfo _userInfo, LotteryType _lotteryType, int _lotteryNumber)
    {
        // Register-then-send; the lottery type and number are forwarded without checks.
        if (string.IsNullOrEmpty(_userInfo.PlayerId))
        {
            RegistPlayer(_userInfo, (string _playerId) =>
            {
                ProxyUser.Instance.RecLogin.UserInfo.PlayerId = _playerId;
                WebServerMonitor.Instance.LoginData.UserInfo.PlayerId = _playerId;
                PGCollect.Instance.DrawLottery(
                    _userInfo,
                    _lotteryType,
                    _lotteryNumber,
                    (string _param) =>
                    {
                        PGDebug.LogError("DrawLottery success:\t" + _param);
                    },
                    (string _param) =>
                    {
                        PGDebug.LogError("DrawLottery fail:\t" + _param);
                    });
            });
        }
        else
        {
            PGCollect.Instance.DrawLottery(
                _userInfo,
                _lotteryType,
                _lotteryNumber,
                (string _param) =>
                {
                    PGDebug.LogError("DrawLottery success:\t" + _param);
                },
                (string _param) =>
                {
                    PGDebug.LogError("DrawLottery fail:\t" + _param);
                });
        }
    }

    /// <summary>
    /// 领取累充奖励
    /// </summary>
    public void GetAccumulateChargeRewards(UserInfo _userInfo, float _chargePrice, string _rewards)
    {
        if (string.IsNullOrEmpty(_userInfo.PlayerId))
        {
            RegistPlayer(_userInfo, (string _playerId) =>
            {
                ProxyUser.Instance.RecLogin.UserInfo.PlayerId = _playerId;
                WebServerMonitor.Instance.LoginData.UserInfo.PlayerId = _playerId;
                // The reward string is converted by Common.ConvertToPGCollectItemInfo with ';' and
                // ':' as the two separators. In the registration path this happens only after
                // registration succeeds.
                PGCollect.Instance.GetAccumulateChargeRewards(
                    _userInfo,
                    _chargePrice,
                    Common.ConvertToPGCollectItemInfo(_rewards, ';', ':'),
                    (string _param) =>
                    {
                        PGDebug.LogError("DrawLottery success:\t" + _param);
                    },
                    (string _param) =>
                    {
                        PGDebug.LogError("DrawLottery fail:\t" + _param);
                    });
            });
        }
        else
        {
            PGCollect.Instance.GetAccumulateChargeRewards(
                _userInfo,
                _chargePrice,
                Common.ConvertToPGCollectItemInfo(_rewards, ';', ':'),
                (string _param) =>
                {
                    PGDebug.LogError("DrawLottery success:\t" + _param);
                },
                (string _param) =>
                {
                    PGDebug.LogError("DrawLottery fail:\t" + _param);
                });
        }
    }

    /// <summary>
    /// 兑换活动
    /// </summary>
    public void GetExchangeActRewards(UserInfo _userInfo, string deductItems, string gainItems)
    {
        if (string.IsNullOrEmpty(_userInfo.PlayerId))
        {
            RegistPlayer(_userInfo, (string _playerId) =>
            {
                ProxyUser.Instance.RecLogin.UserInfo.PlayerId = _playerId;
                WebServerMonitor.Instance.LoginData.UserInfo.PlayerId = _playerId;
                // Both item strings are converted with the same separators, the deduction list
                // first and the gain list second, in the order the call takes them.
                PGCollect.Instance.GetExchangeActRewards(
                    _userInfo,
                    Common.ConvertToPGCollectItemInfo(deductItems, ';', ':'),
                    Common.ConvertToPGCollectItemInfo(gainItems, ';', ':'),
                    (string _param) =>
                    {
                        PGDebug.LogError("DrawLottery success:\t" + _param);
                    },
                    (string _param) =>
                    {
                        PGDebug.LogError("DrawLottery fail:\t" + _param);
                    });
            });
        }
        else
        {
            PGCollect.Instance.GetExchangeActRewards(
                _userInfo,
                Common.ConvertToPGCollectItemInfo(deductItems, ';', ':'),
                Common.ConvertToPGCollectItemInfo(gainItems, ';', ':'),
                (string _param) =>
                {
                    PGDebug.LogError("DrawLottery success:\t" + _param);
                },
                (string _param) =>
                {
                    PGDebug.LogError("DrawLottery fail:\t" + _param);
                });
        }
    }

    /// <summary>
    /// 限时礼包
    /// </summary>
    public void BuyShopItemInfo(UserInfo _userInfo, string shopName, int shopItemHoleID, int buyCount)
    {
        // shopName, shopItemHoleID and buyCount pass through unchanged. Unlike
        // SourceOutputConsumpt, there is no zero check on buyCount.
        if (string.IsNullOrEmpty(_userInfo.PlayerId))
        {
            RegistPlayer(_userInfo, (string _playerId) =>
            {
                ProxyUser.Instance.RecLogin.UserInfo.PlayerId = _playerId;
                WebServerMonitor.Instance.LoginData.UserInfo.PlayerId = _playerId;
                PGCollect.Instance.BuyShopItemInfo(
                    _userInfo,
                    shopName,
                    shopItemHoleID,
                    buyCount,
                    (string _param) =>
                    {
                        PGDebug.LogError("BuyShopItemInfo success:\t" + _param);
                    },
                    (string _param) =>
                    {
                        PGDebug.LogError("BuyShopItemInfo fail:\t" + _param);
                    });
            });
        }
        else
        {
            PGCollect.Instance.BuyShopItemInfo(
                _userInfo,
                shopName,
                shopItemHoleID,
                buyCount,
                (string _param) =>
                {
                    PGDebug.LogError("BuyShopItemInfo success:\t" + _param);
                },
                (string _param) =>
                {
                    PGDebug.LogError("BuyShopItemInfo fail:\t" + _param);
                });
        }
    }
}
