/*
 * Decides the multiplier for each tree shake from a persisted sequence of 100 slots. Slots holding
 * 1 give rate 1. Slots holding 0 draw a weighted random rate from rateMap. SetRate sets how many
 * of the 100 slots are 0 (rate × 100). It also clears the stored sequence when the rate changes.
 * The sequence string, the current index and the rate live in PGPlayerPrefs, so progress survives
 * restarts. When the index passes the last slot, it wraps to 0 and a new sequence is generated.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShakeRule
{
    protected float rate = 0;
    private List<float> randomList = null;

    protected string shakeRateStr = null;
    /// <summary>
    /// Number of 0 slots per 100-slot sequence, set by SetRate as rate × 100.
    /// </summary>
    protected int reAwardNum = 20;
    /// <summary>
    /// Block size. Each block of this many slots gets at least one 0 slot.
    /// </summary>
    protected int minimum = 10;
    protected int length = 100;

    protected string shakeRateStrKey = "ShakeRateStr";
    protected string shakeIndexKey = "ShakeIndex";
    protected string RateKey = "TreeRate";
    /// <summary>
    /// -1 means not yet loaded. The ShakeIndex getter then reads the stored index.
    /// </summary>
    protected int shakeIndex = -1;

    private Dictionary<int, float> rateMap = new Dictionary<int, float>();

    public float GetRate()
    {
        // The list is rebuilt whenever shakeRateStr was cleared by a wrap or a rate change, so a
        // new sequence takes effect on the next call.
        if (null == randomList || null == shakeRateStr)
        {
            randomList = Util.GetFloatLstFromString(ShakeRateStr, ';');
        }
        
        // Each call moves ShakeIndex forward by one through the property setter, which persists it
        // and wraps after slot 99.
        if (randomList[ShakeIndex] == 1)
        {
            return randomList[ShakeIndex++];
        }
        else
        {
            ShakeIndex++;
            return randomExplodeRate();
        }
    }

    public void SetRate(float _rate, Dictionary<int, float> _map)
    {
        // Compares with the stored rate, not the in-memory one. The sequence is reset only when
        // the configured rate actually changes between sessions or calls.
        rate = PGPlayerPrefs.GetFloat(RateKey, 0);
        if (rate != _rate)
        {
            rate = _rate;
            reAwardNum = (int)(rate * 100);
            // Sets the field directly, so the stored index is updated only at the next increment
            // through the setter.
            shakeIndex = 0;
            shakeRateStr = null;
            PGPlayerPrefs.SetFloat(RateKey, rate);
            PGPlayerPrefs.DeleteKey(shakeRateStrKey);
        }
        reAwardNum = (int)(rate * 100);
        rateMap = _map;
    }

    public int ShakeIndex
    {
        get
        {
            if (-1 == shakeIndex)
            {
                shakeIndex = PGPlayerPrefs.GetInt(shakeIndexKey, 0);
            }

            return shakeIndex;
        }
        set
        {
            shakeIndex = value;
            // With length 100, setting 100 wraps to 0 and drops the cached and stored sequence, so
            // ShakeRateStr generates a new one.
            if (shakeIndex > length - 1)
            {
                shakeIndex = 0;
                shakeRateStr = null;
                PGPlayerPrefs.DeleteKey(shakeRateStrKey);
            }
            PGPlayerPrefs.SetInt(shakeIndexKey, shakeIndex);

        }
    }

    public string ShakeRateStr
    {
        get
        {
            // Loads the saved sequence first. A new random sequence is generated and saved only
            // when none is stored.
            if (null == shakeRateStr ||
            shakeRateStr.Equals(null) ||
            shakeRateStr.Equals(""))
            {
                shakeRateStr = PGPlayerPrefs.GetString(shakeRateStrKey, string.Empty);
                if ("" == shakeRateStr)
                {
                    shakeRateStr = Util.GetListToStr(getRandomList(), ';');
                    PG.PGDebug.LogError(shakeRateStr);
                    PGPlayerPrefs.SetString(shakeRateStrKey, shakeRateStr);
                }
            }
            return shakeRateStr;
        }
    }

    private List<float> getRandomList()
    {
        // Example with reAwardNum 30 and minimum 10: restNum is 20 and evenRem is 2. Each of the
        // ten blocks gets one forced 0 and then two more while restNum lasts, giving 30 zeros out
        // of 100.
        List<float> _list = new List<float>();
        //求剩余需要置为固定数为0的格子数目
        int restNum = reAwardNum - minimum;

        int _curListIndex = 0;

        int evenRem = restNum / minimum;

        int slot;
        for (int i = 1; i <= length; i++)
        {
            _list.Add(1);
        }
        // When the extra zeros would cover 90 or more slots, every slot becomes 0 and every shake
        // uses rateMap.
        if (restNum >= length - minimum)
        {
            for (int i = 0; i < _list.Count; i++)
            {
                _list[i] = 0;
            }
        }
        else
        {
            while (_curListIndex < _list.Count)
            {
                while (true)
                {
                    // Random.Range with ints excludes the upper bound, so slot stays inside the
                    // current block of minimum slots. The loop retries until it hits a slot still
                    // holding 1.
                    slot = UnityEngine.Random.Range(_curListIndex, _curListIndex + minimum);
                    if (_list[slot] == 1)
                    {
                        _list[slot] = 0;
                        break;
                    }
                }
                for (int i = 0; i < evenRem; i++)
                {
                    // restNum counts the extra zeros left across all blocks. Once it reaches 0,
                    // later blocks get only their single forced 0.
                    while (restNum > 0)
                    {
                        slot = UnityEngine.Random.Range(_curListIndex, _curListIndex + minimum);
                        if (_list[slot] == 1)
                        {
                            _list[slot] = 0;
                            restNum--;
                            break;
                        }
                    }
                }
                _curListIndex += minimum;
            }
        }
        return _list;
    }

    private float randomExplodeRate()
    {
        // Picks 1..100 and walks the map, treating each key as a percentage weight. With {30: 2,
        // 70: 3}, a roll of 25 returns 2 and a roll of 80 returns 3.
        int _randomNumber = UnityEngine.Random.Range(1, 101);
        int _curValue = 0;
        KeyValuePair<int, float> _curData = new KeyValuePair<int, float>();
        foreach (KeyValuePair<int, float> _kvp in rateMap)
        {
            _curData = _kvp;
            _curValue += _curData.Key;
            if (_randomNumber <= _curValue)
            {
                return _curData.Value;
            }
        }
        // If the keys add up to less than the roll, the last visited entry's value is returned. An
        // empty map gives the default 0.
        return _curData.Value;
    }
}
