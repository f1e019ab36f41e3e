/*
 * Adds nothing to NpcAI, so it uses the base behavior.
 */
using UnityEngine;

public class EnemyOppressorAI : NpcAI
{
}
