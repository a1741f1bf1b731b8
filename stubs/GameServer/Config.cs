// Stand-in for the game's server: its two documents beside the program, gameserver.json (the server's own rules:
// server list, names, default mails, CD keys, scores, limits, activities) and servercontrol.json (the document
// REQ_SERVER_CONTROL answers with). Both are read again when they change on disk. The folder cdn beside them holds the
// resource server's files (a blank picture for each activity's picture).
using System;
using System.IO;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public static class Config
    {
        static string _dir;
        static JObject _rules;
        static DateTime _rulesTime;

        public static void Init(string dir)
        {
            _dir = dir;
        }

        public static JObject Rules
        {
            get
            {
                string file = Path.Combine(_dir, "gameserver.json");
                DateTime time = File.GetLastWriteTimeUtc(file);
                if (_rules == null || time != _rulesTime)
                {
                    _rules = JObject.Parse(File.ReadAllText(file));
                    _rulesTime = time;
                }
                return _rules;
            }
        }

        /// <summary>A file of the resource server (the pictures the activities name), from the folder cdn beside the program; null when it has none.</summary>
        public static byte[] Resource(string path)
        {
            string file = Path.Combine(_dir, "cdn", path.TrimStart('/'));
            return File.Exists(file) ? File.ReadAllBytes(file) : null;
        }

        /// <summary>A fresh copy of servercontrol.json for one reply.</summary>
        public static JObject ServerControl()
        {
            return JObject.Parse(File.ReadAllText(Path.Combine(_dir, "servercontrol.json")));
        }

        public static JToken Get(string path)
        {
            return Rules.SelectToken(path);
        }

        public static int Int(string path, int fallback)
        {
            JToken t = Get(path);
            return t == null || t.Type == JTokenType.Null ? fallback : t.Value<int>();
        }

        public static string Str(string path, string fallback)
        {
            JToken t = Get(path);
            return t == null || t.Type == JTokenType.Null ? fallback : t.Value<string>();
        }

        /// <summary>A copy of an object section, or an empty object.</summary>
        public static JObject Obj(string path)
        {
            JObject o = Get(path) as JObject;
            return o == null ? new JObject() : (JObject)o.DeepClone();
        }

        public static JArray Arr(string path)
        {
            JArray a = Get(path) as JArray;
            return a == null ? new JArray() : (JArray)a.DeepClone();
        }

        public static string ServerName(int id)
        {
            foreach (JToken s in Arr("Servers"))
            {
                if (s.Value<int>("id") == id)
                    return s.Value<string>("name");
            }
            return string.Empty;
        }
    }
}
