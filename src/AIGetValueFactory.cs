/*
 * Turns a config string into a value provider. CreateWithParse splits "type_data" on underscores
 * and passes the first two pieces to CreateAIGetValueParams. That method matches the type code
 * against AIGetValueTypes, builds the matching subclass and calls Init so the subclass parses its
 * own data. An unmatched code logs an error and yields null.
 */
using UnityEngine;
using PG;

public class AIGetValueFactory {
	private static object _lockObj = new object();
	private static AIGetValueFactory _instance;
	
	public AIGetValueFactory () {
	}
	
	public static AIGetValueFactory Instance {
        get {
            if (_instance == null) {
                lock (_lockObj) {
                    if (_instance == null) {
                        _instance = new AIGetValueFactory();
                    }
                }
            }
            return  _instance;   
        }
    }
	
	public AIGetValueBase CreateAIGetValueParams(int type, string datas, int aiId, int id) {
		AIGetValueBase getValue = null;
		if (type == (int)AIGetValueTypes.GET_METHHOD) {
			//对应的方法要到*AI表去查找对应的int 关联到AIMethodMgr中
			getValue = new AIGetValueWithGetMethod();
        }else if (type == (int)AIGetValueTypes.NORMAL_SET) {
			getValue = new AIGetValueWithNormalSet();
		} else if (type == (int)AIGetValueTypes.SELFDEFINE_VAR) {
			getValue = new AIGetValueWithSelfDefineVar();
		} else if (type == (int)AIGetValueTypes.OPERATION) {
			getValue = new AIGetValueWithOperation();
		} else if (type == (int)AIGetValueTypes.RANDOM) {
			getValue = new AIGetValueWithRangdom();
		}
		if (getValue != null) {
			getValue.Init(aiId, id, datas);
		} else {
            PGDebug.LogError("计算出错~!");
		}
		return getValue;
	}
	
	public AIGetValueBase CreateWithParse(string param, int aiId =-1, int id = -1) {
		// Only pieces 0 and 1 are used, so for "1_3_4" the data is "3". Input without an
		// underscore returns null, and a non-numeric type code throws from int.Parse.
		string[] strParam = param.Split('_');
		if (strParam != null && strParam.Length >= 2) {
			return this.CreateAIGetValueParams(int.Parse(strParam[0]), strParam[1], aiId, id);
		}
		return null;
	}
}
