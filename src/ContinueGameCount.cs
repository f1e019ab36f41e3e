/*
 * Runs a pause-then-countdown overlay. Show activates the backdrop and label, restores the
 * backdrop's alpha, collider and isStart, and starts Process. Process waits one real-time second
 * and counts the label down. It then sets isStart, disables the backdrop collider and fades the
 * backdrop out over one second before deactivating it. Hide only deactivates the two objects.
 */
using UnityEngine;
using System.Collections;

public class ContinueGameCount : MonoBehaviour
{
    public bool isStart { get; private set; }

    public UISprite spBack;
    public UILabelGroupControl lbCount;

    void Awake()
    {
        isStart = false;
    }
    float time = 0f;
    IEnumerator Process(float countTime)
    {
        float time = 0f;

        while (1.0f > time)
        {
            time += RealTime.deltaTime;
            yield return 0;
        }
        time = 0f;
        while (countTime > time)
        {   
            // The cast truncates, so with countTime 3 the label reads 3 on the first frame only,
            // then 2, 1 and 0 for about a second each.
            lbCount.text = ((int)(countTime - time)).ToString();
            time += RealTime.deltaTime;
            yield return 0;
        }
        
        NGUITools.SetActive(lbCount.gameObject, false);    
        spBack.GetComponent<BoxCollider2D>().enabled = false;
        isStart = true;
        time = 0f;
        float currentAlpha = spBack.alpha;

        while (time < 1f)
        {
            time += RealTime.deltaTime;
            spBack.alpha = Mathf.Lerp(currentAlpha, 0, time);
            yield return 0;
        }
        spBack.alpha = 0;
        NGUITools.SetActive(spBack.gameObject, false);

    }
    public void Hide()
    {
        NGUITools.SetActive(spBack.gameObject, false);
        NGUITools.SetActive(lbCount.gameObject, false);
    }
    public void Show(float countTime)
    {
        NGUITools.SetActive(spBack.gameObject, true);
        NGUITools.SetActive(lbCount.gameObject, true);
        // An earlier count left the backdrop faded, its collider off and isStart set.
        spBack.alpha = 1f;
        spBack.GetComponent<BoxCollider2D>().enabled = true;
        isStart = false;
        StartCoroutine(Process(countTime));
    }
}
