/*
 * 武器用原型数据。
 */

using UnityEngine;

/// <summary>
/// Points at the same file name as WeaponData's attribute. It exposes its columns as
/// auto-properties tagged CsvColumn and has no Init method of its own.
/// </summary>
[ReadOnly("文件", @"武器.csv")]
public class WeaponSimpleData
{
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public string Name { get; set; }

    [CsvColumn]
    public int WeaponType { get; set; }

    [CsvColumn]
    public int AttackType { get; set; }

    [CsvColumn]
    public int AnimType { get; set; }

    [CsvColumn]
    public int AmmoCapacity { get; set; }

    [CsvColumn]
    public float Cooldown { get; set; }

    [CsvColumn]
    public float RangeX { get; set; }

    [CsvColumn]
    public float RangeY { get; set; }

    [CsvColumn]
    public float DamageMin { get; set; }
    [CsvColumn]
    public float DamageMax { get; set; }

    [CsvColumn]
    public float FreezingTime { get; set; }

    /// <summary>
    /// Knockback is kept as a string, unlike the float combat values around it.
    /// </summary>
    [CsvColumn]
    public string Knockback { get; set; }

    [CsvColumn]
    public float Piercing { get; set; }

    [CsvColumn]
    public float Attenuation { get; set; }

    [CsvColumn]
    public string PrefabName { get; set; }

    [CsvColumn]
    public string FirePrefabName { get; set; }

    [CsvColumn]
    public float BulletsSpeed { get; set; }

    [CsvColumn]
    public float BulletsMaxRange { get; set; }

    [CsvColumn]
    public float BulletYOffset { get; set; }

    [CsvColumn]
    public string BulletPrefab { get; set; }

    [CsvColumn]
    public string FireSoundPath { get; set; }

    [CsvColumn]
    public string HitSoundPath { get; set; }

    [CsvColumn]
    public string BulletLinePrefab { get; set; }

    [CsvColumn]
    public string HitEffectPrefab { get; set; }

    [CsvColumn]
    public string OutOfAmmoSoundPath { get; set; }


    /// <summary>
    /// Each read returns a fresh UnityEngine.Random.Range value between DamageMin and DamageMax.
    /// With 10 and 20, two reads may give 12.4 and 18.9, so read it once and store the result if
    /// one hit must use a single number.
    /// </summary>
    public float Damage
    {
        get { return Random.Range(DamageMin, DamageMax); }
    }
}
