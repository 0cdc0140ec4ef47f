using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The fixed data of one hero: type, rarity, speed and range class, spell and passives, and its
/// pool of projectiles.
/// </summary>
public class TowerSubClass : MonoBehaviour
{
    public enum EnumSpeed { VerySlow, Slow, Average, Fast, VeryFast }
    public enum EnumRange { VeryShort, Short, Average, Long, VeryLong }

    [Header("General")]
    public int towerID;
    public int towerType; //1 melee, 2 range, 3 mage
    public int rarity; //1 Common to 8 God
    public bool isExoticTower;
    public string towerName;
    public Sprite towerIcon;

    [Header("Stats")]
    public EnumSpeed enumSpeed;
    public EnumRange enumRange;
    public float handicap;
    public int baseCritChance;

    [Header("Active Spell")]
    public float activeCooldownTime; //999 or more: always active
    public Sprite activeSprite;
    public string activeTitle;
    public string activeDesc;

    [Header("Passives")]
    public Sprite passiveSprite1, passiveSprite2, passiveSprite3, passiveSprite4, passiveSprite5;
    public string passiveTitle1, passiveTitle2, passiveTitle3, passiveTitle4, passiveTitle5;

    [Header("Projectiles")]
    public List<Projectile> projectilePool;
}
