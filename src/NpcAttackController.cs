/*
 * Base for NPC attack hit handling. Awake binds the sibling HitCollider to hitTags, subclasses
 * define Attack and Stop, and ColliderDisable turns the collider off and sets isDisable so
 * subclasses can ignore later calls.
 */
using UnityEngine;

public abstract class NpcAttackController : MonoBehaviour {
	public string[] hitTags;
	protected bool isDisable;

	public HitCollider hitCollider {
		get;
		private set;
	}

	protected virtual void Awake () {
		hitCollider = GetComponent<HitCollider>();
		hitCollider.SetHitProperty ( 0, hitTags );
	}

	public abstract void Attack ();
	public abstract void Stop ();

	public virtual void ColliderDisable() {
		hitCollider.Disable();

		isDisable = true;
	}
}
