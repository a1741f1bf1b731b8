/*
 * Round-trips objects through text: Serialize turns an object into Json.NET JSON, encodes it as
 * UTF-8 and returns Base64, and Desrialize reverses these steps.
 */
using UnityEngine;
using System.Text;
using System;
using Newtonsoft.Json;
public class Test : MonoBehaviour
{

    void OnGUI()
    {
    }

    static string Serialize<T>(T obj)
    {
        try
        {
            string json = JsonConvert.SerializeObject(obj);
            byte[] bytes = Encoding.UTF8.GetBytes(json);
            return Convert.ToBase64String(bytes);
        }
        catch (Exception ex)
        {
            Debug.LogError("Load失败,原因:" + ex.Message);
            return string.Empty;
        }     
    }

   /// <summary>
   /// Any Base64 or JSON failure is logged and returns objdef, the caller's fallback; Serialize
   /// instead returns an empty string on failure.
   /// </summary>
   static T  Desrialize<T>(T objdef,string str)
    { 
        
        T obj = default(T);
 
        try
        {
            byte[] b = Convert.FromBase64String(str);
            obj = JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(b));
        }
        catch (Exception ex)
        {
            Debug.LogError("反序列化失败,原因:" + ex.Message);
            return objdef;
        }
        return obj;

    }
}
