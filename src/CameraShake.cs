using UnityEngine;
using System.Collections;

/// <summary>
/// Short camera shake that fades out. Works by offsets added to the camera's position and taken
/// off again, so the camera follow keeps its own position.
/// </summary>
public class CameraShake : SingletonMonoBehaviour<CameraShake>
{
    public float shakeTime = 0.3f;
    public float shakeAmount = 0.2f;

    public void ShakeSmoot()
    {
        StartCoroutine(Shake(Camera.main.transform));
    }

    private IEnumerator Shake(Transform cameraTransform)
    {
        Vector3 offset = Vector3.zero;
        float time = 0f;
        while (time < shakeTime)
        {
            // Strength falls linearly to 0 over shakeTime.
            float amount = shakeAmount * (1f - time / shakeTime);
            Vector3 next = new Vector3(Random.Range(-amount, amount), Random.Range(-amount, amount), 0f);

            cameraTransform.position += next - offset;
            offset = next;

            time += Time.deltaTime;
            yield return null;
        }

        cameraTransform.position -= offset;
    }
}
