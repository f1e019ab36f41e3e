/*
 * Gives every child MeshRenderer the passed material, then plays the Animation component cached in
 * Awake.
 */
using UnityEngine;

public class CharacterDeadEffect : MonoBehaviour
{
    Animation anim;

    void Awake()
    {
        anim = GetComponent<Animation>();
    }

    public void Play(Material mat)
    {
        var rs = GetComponentsInChildren<MeshRenderer>();
        for (int i = 0; i < rs.Length; i++)
        {
            rs[i].material = mat;
        }
        anim.Play();
    }
}
