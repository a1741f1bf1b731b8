/*
 * Parses an attribute config string into a band bonus. It looks up the attribute's definition and
 * stores the config's value, then maps the definition's type to a stat (attack, defence or health)
 * and a value model. Only the three base types and their three _Rate variants are accepted; any
 * other type makes the parse fail.
 */
using System;
public struct BandAttribute
{
    public int ValueModel;
    public BANDATTRIBUTE_TYPE ValueType;
    public float AddValue;

    /// <summary>
    /// Returns false when the attribute ID has no definition or its type is not handled. In the
    /// unhandled-type case AddValue has already been written, while ValueModel and ValueType keep
    /// their earlier values.
    /// </summary>
    public bool TryParse(string attrConfig)
    {
        var attrID = ProxyAttr.GetAttrID(attrConfig);

        AttributeData attrData = DataManager.AttributeData.GetObject(attrID);
        if (attrData == null)
            return false;

        AddValue = ProxyAttr.GetAttrValue(attrConfig);

        switch (attrData.AttributeType)
        {
            // Flat base types get ValueModel 2 and the matching _Rate types get ValueModel 1. Both
            // variants share the same ValueType.
            case AttrType.BaseAttack:
                {
                    ValueModel = 2;
                    ValueType = BANDATTRIBUTE_TYPE.ATTACK;
                    break;
                }
            case AttrType.BaseAttackAdd_Rate:
                {
                    ValueModel = 1;
                    ValueType = BANDATTRIBUTE_TYPE.ATTACK;
                    break;
                }
            case AttrType.BaseDefence:
                {
                    ValueModel = 2;
                    ValueType = BANDATTRIBUTE_TYPE.DEFENCE;
                    break;
                }
            case AttrType.BaseDefenceAdd_Rate:
                {
                    ValueModel = 1;
                    ValueType = BANDATTRIBUTE_TYPE.DEFENCE;
                    break;
                }
            case AttrType.BaseHealth:
                {
                    ValueModel = 2;
                    ValueType = BANDATTRIBUTE_TYPE.HEALTH;
                    break;
                }
            case AttrType.BaseHealthAdd_Rate:
                {
                    ValueModel = 1;
                    ValueType = BANDATTRIBUTE_TYPE.HEALTH;
                    break;
                }
            default:
                return false;
        }
        return true;
    }
}
