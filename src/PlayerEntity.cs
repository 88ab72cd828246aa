/*
 * The player's entity, using Entity's health, invincibility and death handling unchanged.
 */
using UnityEngine;

public class PlayerEntity : Entity
{
}
