/*
 * Implements ISerialize with Json.NET's JsonConvert, using its default settings in both
 * directions.
 */
using UnityEngine;
using Newtonsoft.Json;

public class PGCollectSerialize : ISerialize
{

    #region ISerialize implementation

    public T DeserializeObject<T>(string _srcValue)
    {

        return JsonConvert.DeserializeObject<T>(_srcValue);
    }

    public string SerializeObject(object _obj)
    {
        return JsonConvert.SerializeObject(_obj);
    }

    #endregion

}
