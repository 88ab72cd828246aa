/*
 * Singleton-derived manager that declares no members of its own.
 */
using UnityEngine;

public class WaveManager : Singleton<WaveManager>
{

}
