/*
 * Base for ranged enemies: Initialize, which SetAbility runs at its end, finds shootPoint by the
 * name in shoopPointName.
 */
using UnityEngine;

public abstract class NpcRanged : NpcCharacter {
	public string shoopPointName;

	protected Transform shootPoint;

	protected override void Start () {
		base.Start();
	}

	protected override void Initialize () {
		shootPoint = CharacterParts.GetParts ( characterParts.gameObject, shoopPointName );
	}
}
