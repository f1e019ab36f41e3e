/*
 * Picks random animation variants. Integer Random.Range excludes the upper bound, giving attack
 * and hit types 0..1, move 0..2 and death 0..1.
 */
using UnityEngine;

public class EnemyDefaultAI : NpcAI
{
    protected override void Initialize()
    {
        npcAnimator.AnimType(CharacterAnimator.hashIds.AttackType, Random.Range(0, 2));
        npcAnimator.AnimType(CharacterAnimator.hashIds.MoveType, Random.Range(0, 3));
        npcAnimator.AnimType(CharacterAnimator.hashIds.HitType, Random.Range(0, 2));
        npcAnimator.AnimType(CharacterAnimator.hashIds.DeadType, Random.Range(0, 2));
    }
}
