using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// slider UI驱动
/// 通过一个 当前值 和一个 最大值 
/// </summary>
public class SliderProgress : MonoBehaviour
{
    //进度段 key:当前段 value: 进度段的上限值
    Dictionary<int, int> _progressValues;

    //当前slider的值
    private float _curValue;
    //旧值
    private int _oldValue;
    //变化值
    private int _newValue;
    //是否改变
    private bool _changeValue;

    //正在播放
    private bool _playing;

    //计时器
    private float _timing;

    //滑动条的值改变时间
    public float ChangeValueTime = 1;

    //Slider
    private UISlider _slider;
    //当前最大值
    private UILabel _curMaxLbl;
    //当前第几段的文本索引
    private UILabel _indexLbl;
    //first
    private string _indexAddString;

    //当前段的总长度
    private float _curDuanAllValue;
    //当前段当前值
    private float _curDuanValue;

    //当前所在进度的最大进度值
    private float _curAllValue;
    //当前段索引
    private int _curIndex;
    //实际值
    private int _curReallyValue;

    //制作的缓动
    private Tweener _tweener;

    //当前值颜色
    private string _preColorStr;
    //进度段颜色
    private string _laterColorStr;
    
    //计算下一个 最大值时用的一个中间值
    private float result;
    //标记 当前已经超出最大值
    private bool _inOverValue;

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="curValue">当前进度值</param>
    /// <param name="slider">进度条</param>
    /// <param name="curMaxLbl">当前进度段 显示 如 23/50的这种文本</param>
    /// <param name="IndexLbl">当前进度段数的显示 如显示1</param>
    /// <param name="indexAddString">first 显示成 first1</param>
    /// <param name="progressValues">进度范围列表</param>
    /// <param name="playDangDang">是否从已完成的进度段开始显示</param>
    public void Init(int curValue, UISlider slider, UILabel curMaxLbl, UILabel IndexLbl, string indexAddString, Dictionary<int, int> progressValues, bool playDangDang = false)
    {
        _slider = slider;
        _curMaxLbl = curMaxLbl;
        _indexLbl = IndexLbl;
        _curReallyValue = curValue;
        _indexAddString = indexAddString;
        _progressValues = progressValues;
        _timing = 0;

        if (playDangDang)
        {
            // Starts the display at the last fully completed segment boundary so Play animates
            // upward from there.
            _curValue = CalPreAllValue();
        }
        else
        {
            _curValue = _curReallyValue;
        }

        if (_tweener != null)
        {
            _tweener.Kill();
        }
    }

    /// <summary>
    /// 重置
    /// </summary>
    public void Reset()
    {
        _playing = false;
        _timing = 0;
        _changeValue = false;
    }

    /// <summary>
    /// 播放
    /// </summary>
    /// <param name="newValue">结束值</param>
    public void Play(int newValue, Callback callback = null)
    {
        _newValue = newValue;
        if (_tweener != null)
        {
            _tweener.Kill();
        }

        //上次播放已经完结
        if (!_playing)
        {
            // A finished run starts from a clean state, so the 0.15s delay in Update applies
            // again.
            Reset();
        }
        else
        {
            //上次播放没有完结 上次播放改变过值，调用Change完结上次
            if (_changeValue)
            {
                // An unfinished run that already tweened is restarted at once from the current
                // display value toward the new target.
                ChangeValue();
            }
        }

        _playing = true;
        UpdateDisplay();
    }

    public void ChangingValue(float value)
    {
        _curValue = value;
    }

    /// <summary>
    /// 改变值
    /// </summary>
    public void ChangeValue()
    {
        _changeValue = true;
        // Tweens the displayed value linearly from its current value to the target; End clears the
        // playing flag on completion.
        _tweener = DOTween.To(ChangingValue, _curValue, _newValue, ChangeValueTime).SetEase(Ease.Linear).OnUpdate(UpdateDisplay).OnComplete(End);
    }

    public void SetValueColor(string preColorStr, string laterColorStr)
    {
        _preColorStr = preColorStr;
        _laterColorStr = laterColorStr;
    }

    /// <summary>
    /// 更新展示
    /// </summary>
    public void UpdateDisplay()
    {
        //计算段的数据
        CalDuanData();
        

        // Past the last boundary the bar is shown full instead of dividing by the last segment
        // length.
        if (_inOverValue)
        {
            _slider.Set(1);
        }
        else
        {
            // If the segment length is zero this divides by zero.
            _slider.Set(_curDuanValue / _curDuanAllValue);
        }


        if (_curMaxLbl != null)
        {
            if(!string.IsNullOrEmpty(_preColorStr) && !string.IsNullOrEmpty(_laterColorStr))
            {
                // The colour strings wrap the numbers as NGUI colour markup and are closed with
                // [-].
                _curMaxLbl.text = _preColorStr + ((int)_curValue) + "[-]" + _laterColorStr + "/" + ((int)_curAllValue) + "[-]";                
            }
            else
            {
                _curMaxLbl.text = ((int)_curValue) + "/" + ((int)_curAllValue);
            }
        }

        if (_indexLbl != null)
        {
            _indexLbl.text = _indexAddString + _curIndex;
        }
    }

    /// <summary>
    /// 每帧刷新
    /// </summary>
    public void Update()
    {
        if (!_playing)
        {
            return;
        }

        _timing += Time.deltaTime;

        // Waits 0.15s after Play before starting the tween, and starts it only once per run.
        if (_changeValue == false && _timing >= 0.15f)
        {
            ChangeValue();
        }
    }

    /// <summary>
    /// 结束回调
    /// </summary>
    public void End()
    {
        _playing = false;
    }

    /// <summary>
    /// 计算当前段数据
    /// 
    /// 例如 有10段 每段20值
    /// 20 是第一段且不满
    /// 40 是第二段
    /// 100 是第五段
    /// 120 超出了 
    /// </summary>
    public void CalDuanData()
    {
        //计算下一个进度段
        CalNextJumpValue();
        //计算当前段的值
        CalCurDuanValue();
        //计算当前段的总值        
        CalCurAllValue();
        //计算当前进度段数
        CalCurIndex();
    }

    /// <summary>
    /// 计算下一个跳转进度值
    /// 
    /// 例如 有10段 每段20值
    /// 20 是第一段且不满为20
    /// 40 是第二段且满，跳转为40，当前进度为0
    /// 100 所在第五段 有一段满，跳转为 100-40 = 60 当前进度为40
    /// 120(大于200时也为200，超出) 所在第六段 有一段满，跳转为 200-100=100
    /// </summary>
    public void CalNextJumpValue()
    {
        result = 0;
        int index = 0;
        float preValue = 0; //保存上一次的值，用于计算
        foreach (KeyValuePair<int, int> kv in _progressValues)
        {
            // Relies on the dictionary enumerating in ascending threshold order; the thresholds
            // must rise.
            if (_curValue >= kv.Value)
            {
                //最后一个
                if (index == _progressValues.Count-1)
                {
                    result = kv.Value;
                    _inOverValue = true;
                }
                else
                {
                    //result代表 当前段 所在最低段
                    result = kv.Value;
                    preValue = result;
                    _inOverValue = false;
                }
            }
            else if (_curValue < kv.Value)
            {
                //result代表 当前段 所在最低段
                result = kv.Value - preValue;
                break;
            }

            index++;
        }

        _curDuanAllValue = result;
    }

    /// <summary>
    /// 计算当前段当前值
    /// 
    /// 例如 有10段 每段20值
    /// 20 是第一段第一个
    /// 40 是第二段第一个
    /// 100 是第五段第一个
    /// 120 超出了 
    /// </summary>
    public void CalCurDuanValue()
    {
        result = _curValue;
        foreach (KeyValuePair<int, int> kv in _progressValues)
        {
            if (_curValue >= kv.Value)
            {
                // Value within the segment, e.g. thresholds 20,40 and value 30 give 30-20=10.
                result = _curValue - kv.Value;
            }
            else
            {
                break;
            }
        }

        _curDuanValue = result;
    }

    /// <summary>
    /// 计算当前段落
    /// 
    /// 例如 有10段 每段20值
    /// 20 是第一段第一个
    /// 40 是第二段第一个
    /// 100 是第五段第一个
    /// 120 超出了 
    /// </summary>
    public void CalCurIndex()
    {
        result = 0;
        foreach (KeyValuePair<int, int> kv in _progressValues)
        {
            if (_curValue >= kv.Value)
            {
                // Index is the key of the last threshold reached; below the first threshold it is
                // 0.
                result = kv.Key;
            }
            else
            {
                break;
            }
        }

        _curIndex = (int)result;
    }

    /// <summary>
    /// 计算当前进度总值
    /// 
    /// 例如 有10段 每段20值
    /// 20 是第一段跳转第一个
    /// 40 是第二段跳转第一个
    /// 100 是第五段跳转第一个
    /// 120 超出了 
    /// </summary>
    public void CalCurAllValue()
    {
        result = _curValue;
        foreach (KeyValuePair<int, int> kv in _progressValues)
        {
            if (_curValue >= kv.Value)
            {
                
            }
            else
            {
                // Shows the next unreached threshold as the maximum; past the last one the current
                // value is kept.
                result = kv.Value;
                break;
            }
        }

        _curAllValue = result;
    }

    //计算之前已经完成进度
    public float CalPreAllValue()
    {
        result = 0;
        foreach (KeyValuePair<int, int> kv in _progressValues)
        {
            if (_curReallyValue >= kv.Value)
            {
                result = kv.Value;
            }
            else
            {
                break;
            }
        }

        return result;
    }
}
