/*
 * Evaluates a stored expression tree of sums and products. Parse decodes the data with Base64Code
 * and deserialises the JSON into OperationData. Each side of a node is either a "type_data" leaf
 * string or, when that string is empty, a child node. Leaves are built lazily through
 * AIGetValueFactory and cached in a list in the depth-first, left-before-right order in which they
 * are first met, so every evaluation must walk the tree in that same order for the slots to line
 * up.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Text;

public class AIGetValueWithOperation : AIGetValueBase{
	private OperationData _data;
	private List<AIGetValueBase> _getValueCacheLst = new List<AIGetValueBase>();
	
	public AIGetValueWithOperation () {
	}
	
	public override string GetResultWithString(object[] methodParams) {
		int index = 0;
		return this._getValue(_data, methodParams, ref index).ToString();
	}
	
	public override float GetResultWithFloat(object[] methodParams) {
		int index = 0;
		return this._getValue(_data, methodParams, ref index);
	}
	
	/// <summary>
	/// Example: a multiply node whose left leaf is worth 3 and whose right child adds leaves worth
	/// 1 and 2. The leaves take cache slots 0, 1 and 2, and the result is 3 * (1 + 2) = 9.
	/// </summary>
	private float _getValue(OperationData data, object[] methodParams, ref int index) {
		float leftResult = 0;
		float rightResult = 0;
		
		AIGetValueBase getValueDefine;
		int cacheIndex;
		if (string.IsNullOrEmpty(data.m_LeftDatas)) {
			leftResult = this._getValue(data.m_leftChild, methodParams, ref index);
		} else {
			cacheIndex = index++;
			getValueDefine = this._getValueCache(cacheIndex);
			if (getValueDefine == null) {
				getValueDefine = AIGetValueFactory.Instance.CreateWithParse(data.m_LeftDatas, this._aiID, this._id);
				this._getValueCacheLst.Add(getValueDefine);
			}
			leftResult = getValueDefine.GetResultWithFloat(methodParams);
		}
		
		if (string.IsNullOrEmpty(data.m_RightDatas)) {
			rightResult = this._getValue(data.m_rightChild, methodParams, ref index);
		} else {
			cacheIndex = index++;
			getValueDefine = this._getValueCache(cacheIndex);
			if (getValueDefine == null) {
				getValueDefine = AIGetValueFactory.Instance.CreateWithParse(data.m_RightDatas, this._aiID, this._id);
				this._getValueCacheLst.Add(getValueDefine);
			}
			rightResult = getValueDefine.GetResultWithFloat(methodParams);
		}
		// Code 0 adds; every other code multiplies.
		if (data.m_OperationType == 0) {
			return leftResult + rightResult;
		} else {
			return leftResult * rightResult;
		}
	}
	
	private AIGetValueBase _getValueCache(int index) {
		if (this._getValueCacheLst.Count > index) {
			return this._getValueCacheLst[index];
		}
		return null;
	}
	
	public override void Parse (string datas) {
		datas = Base64Code.DecodeBase64(Encoding.UTF8, datas);
		this._data = JsonConvert.DeserializeObject<OperationData>(datas);
	}
}

/// <summary>
/// JSON shape of one node; an empty side string means that side is read from the matching child
/// node instead.
/// </summary>
public class OperationData {
	public int m_OperationType;
	public string m_LeftDatas = string.Empty;
	public string m_RightDatas = string.Empty;
	public OperationData m_leftChild;
	public OperationData m_rightChild;
}
