/*
 * Singleton that builds an AIVarBase subclass from an AISelfDefineVariable record. It chooses the
 * subclass by the record's type code and initialises it with the record's value and unique id.
 */
using UnityEngine;

/// <summary>
/// AI变量 会根据变量的变化 而执行对应的AI
/// </summary>
public class AIVarFactory {
	
	private static object _lockObj = new object();
	private static AIVarFactory _instance;
	
	/// <summary>
	/// Private constructor, so instances come only through Instance.
	/// </summary>
	private AIVarFactory () {
	}
	
	public static AIVarFactory Instance {
        get {
            if (_instance == null) {
                lock (_lockObj) {
                    if (_instance == null) {
                        _instance = new AIVarFactory();
                    }
                }
            }
            return  _instance;   
        }
    }
	
	/// <summary>
	/// Creates the AI variable.工厂创建
	/// </summary>
	/// <returns>The AI variable.</returns>
	/// <param name="data">Data.</param>
	public AIVarBase CreateAIVar(AISelfDefineVariable data) {
		if (data.AIVariableType == (int)AIVarTypes.INT) {
			return new AIVarInt().Init(data.Variable, data.UniqueId);
		} else if (data.AIVariableType == (int)AIVarTypes.FLOAT) {
			return new AIVarFloat().Init(data.Variable, data.UniqueId);
		} else if (data.AIVariableType == (int)AIVarTypes.STRING) {
			return new AIVarString().Init(data.Variable, data.UniqueId);
		} else if (data.AIVariableType == (int)AIVarTypes.BOOL) {
			return new AIVarBool().Init(data.Variable, data.UniqueId);
		}
		// A type code other than INT, FLOAT, STRING or BOOL yields null, so callers must check
		// before use.
		return null;
	}
}
