/*
 * Formats one attribute bonus as a colored "+value" label, or as a colored "--" placeholder. The
 * value form of Init stores all fields and redraws, and the attribute type decides how the number
 * is scaled.
 */
using System.Text;
using UnityEngine;

public class XiaYuanTotalItem : MonoBehaviour
{
#region Variable
    private int valueId;
    private float addValue;
    private int valueType;

    public UILabel TotalAddValue;
    public UI2DSprite Icon;

    private int attributeType;
    private bool flag;
    private string[] idStr = new string[] { "Attack", "Defence", "Health" };
    private int m_BandCount = 1;
    private StringBuilder tStrBuilder = new StringBuilder();
    #endregion

    #region Public Method

    /// <summary>
    /// bandCount affects only the flat type 0 value.
    /// </summary>
    public void Init(int _valueType, int _valueId, float _addValue, int _attributeType, int bandCount = 1, bool _flag = true)
    {
        attributeType = _attributeType;
        valueId = _valueId;
        addValue = _addValue;
        valueType = _valueType;
        m_BandCount = bandCount;
        flag = _flag;
        UpdateUI();
    }

    public void Init(bool _flag)
    {
        if (_flag)
        {
            TotalAddValue.text = "[008058]--[-]";
        }
        else
        {
            TotalAddValue.text = "[a12828]--[-]";
        }
    }

    #endregion

    #region Private Method

    private void UpdateUI()
    {
        tStrBuilder.Length = 0;
        // flag picks between the two NGUI color tags, and the trailing "[-]" closes the tag.
        string colorTag = flag ? "[008058]" : "[a12828]";
        switch (attributeType)
        {
            // Type 0 multiplies by the member count (12 with 3 members gives "+36"). Type 1 treats
            // the value as a fraction (0.5 gives "+50%"). Type 2 treats it as hundredths of a
            // percent (250 gives "+2.5%").
            case 0:
                tStrBuilder.Append(addValue * m_BandCount);
                break;
            case 1:
                tStrBuilder.Append(addValue * 100f + "%");
                break;
            case 2:
                tStrBuilder.Append(addValue / 100f + "%");
                break;
            // An unknown type returns before setting any text, so the label keeps whatever it
            // showed before.
            default:
                return;
        }
        TotalAddValue.text = colorTag + "+" + tStrBuilder.ToString() + "[-]";
    }

    #endregion
}
