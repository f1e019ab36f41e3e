/*
 * Each public entry point turns a value into text with its own sign or mark and colour, and passes
 * it to Create. Create builds a new GameObject at the given world position that holds both the
 * UILabel and this component. Update then lifts that object on scaled time and destroys it. A
 * paused game therefore freezes the text in place.
 */
using UnityEngine;

/// <summary>
/// A floating number over a character: it rises and is removed after lifeTime seconds.
/// </summary>
public class UICaracterMessage : MonoBehaviour
{
    const float lifeTime = 1f;
    const float riseSpeed = 1f;

    float time = 0f;

    public static void PlayerHit(Vector3 pos, int value)
    {
        // Damage to the player is red with a leading minus, so 12 shows as "-12"; healing below
        // gets a plus instead.
        Create(pos, "-" + value, Color.red);
    }

    public static void EnemyHit(Vector3 pos, int value)
    {
        Create(pos, value.ToString(), Color.white);
    }

    public static void EnemyCritical(Vector3 pos, int value)
    {
        // Critical hits stand apart: marked and in orange.
        Create(pos, value + "!", CustomMathf.IntToColor(255, 160, 0, 255));
    }

    public static void Recovery(Vector3 pos, int value)
    {
        Create(pos, "+" + value, Color.green);
    }

    static void Create(Vector3 pos, string text, Color color)
    {
        GameObject go = new GameObject("UICaracterMessage");
        go.transform.position = pos;

        UILabel label = go.AddComponent<UILabel>();
        label.text = text;
        label.color = color;

        go.AddComponent<UICaracterMessage>();
    }

    void Update()
    {
        time += Time.deltaTime;
        transform.position += Vector3.up * (riseSpeed * Time.deltaTime);

        // With both constants at 1, the text rises about one world unit and is then removed on the
        // first frame whose total reaches a second.
        if (time >= lifeTime)
        {
            Destroy(gameObject);
        }
    }
}
