/*
 * Enumerates three stat kinds, with default integer values counting up from zero.
 */
using UnityEngine;

public enum StatType
{
    Damage,
    Range,
    AttackSpeed,
}
