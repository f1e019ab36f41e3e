/*
 * Manages the character's skinned renderers. It tints them through _Color, fades a _Hit flash and
 * hides renderers on request. It also offers a static lookup of a child by name. The renderer list
 * is filled in Start through Reset, so StateColor does nothing before then. Reading .material
 * gives each renderer its own material instance.
 */
using UnityEngine;

public class CharacterParts : MonoBehaviour
{
    protected SkinnedMeshRenderer[] skinnedRenderers;
    private float hitValue = 0;
    private bool isProjectorShow = false;

    protected virtual void Awake()
    {

    }

    protected virtual void Start()
    {
        // The projector is hidden unless isProjectorShow is set, which stays false here.
        if (!isProjectorShow) GetComponentInChildren<Projector>().enabled = false;
        Reset();
    }

    protected virtual void Update()
    {
        if (hitValue > 0)
        {
            // The flash falls 4 units per second, so a HitEffect fades out in 0.25 s.
            hitValue = Mathf.MoveTowards(hitValue, 0f, Time.deltaTime * 4f);
            for (int i = 0; i < skinnedRenderers.Length; i++)
            {
                skinnedRenderers[i].material.SetFloat("_Hit", hitValue);
            }
        }
    }

    public static Transform GetParts(GameObject target, string part)
    {
        // Returns the first transform, the target included, whose name matches exactly, or null if
        // none does.
        Transform[] transforms = target.GetComponentsInChildren<Transform>();
        for (int i = 0; i < transforms.Length; i++)
        {
            if (transforms[i].name == part)
            {
                return transforms[i];
            }
        }
        return null;
    }

    public virtual void Reset()
    {
        skinnedRenderers = GetComponentsInChildren<SkinnedMeshRenderer>();
    }

    public void RendererDisable()
    {
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].enabled = false;
        }
    }

    public Material GetMaterial()
    {
        if (skinnedRenderers != null)
        {
            return skinnedRenderers[0].material;
        }
        return null;
    }

    public void HitEffect()
    {
        hitValue = 1f;
    }

    public void StateColor(Color color)
    {
        if (skinnedRenderers == null) return;

        for (int i = 0; i < skinnedRenderers.Length; i++)
        {
            skinnedRenderers[i].material.SetColor("_Color", color);
        }
    }
}
