/*
 * Asset holding the base damage, range and attack speed that Stats reads.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "BaseStats", menuName = "Stats/BaseStats")]
public class BaseStats : ScriptableObject
{
    public int damage;
    public float range;
    public float attackSpeed;
}
