/*
 * Handles an enemy's death: spawns an optional effect, notifies PlayerAbilityMgr and shakes the
 * camera. It then destroys the object, either after sinking it or at the end of the frame.
 */
using UnityEngine;
using System.Collections;

public class EnemyDeadDestroy : MonoBehaviour
{
    private new Transform transform;
    public float sinkLength = 1f;
    public float sinkSpeed = 1f;
    public GameObject effect = null;
    public bool isImmediately = false;

    void Awake()
    {
        transform = GetComponent<Transform>();
    }

    public void EnemyDead(Character character)
    {
        if (effect != null) CustomMathf.Instantiate<Transform>(effect, transform.position);
        // The character has to be an NpcCharacter, or this cast throws.
        PlayerAbilityMgr.EnemyDead((NpcCharacter)character);

        SingletonMonoBehaviour<CameraShake>.Instance.ShakeSmoot();

        if (isImmediately == false) StartCoroutine(Sink());
        else StartCoroutine(Immediately());
    }

    /// <summary>
    /// After 2 s, lowers the object at sinkSpeed until it has dropped sinkLength below its start
    /// height, then destroys it. With both values at 1, that takes 1 s.
    /// </summary>
    private IEnumerator Sink()
    {
        yield return new WaitForSeconds(2f);

        float length = transform.position.y;
        while (sinkLength > length - transform.position.y)
        {
            Vector3 pos = transform.position;
            pos.y -= Time.deltaTime * sinkSpeed;
            transform.position = pos;
            yield return 0;
        }
        Destroy(gameObject);
    }

    private IEnumerator Immediately()
    {
        yield return new WaitForEndOfFrame();
        Destroy(gameObject);
    }
}
