/*
 * Extends FashionData with one more CSV column, the EffectMat string.
 */
using UnityEngine;

// 可购买武器类。
[ReadOnly("文件", @"武器.csv")]
public class WeaponData : FashionData
{
    [CsvColumn]
    public string EffectMat { get; set; }
}
