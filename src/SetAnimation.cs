using UnityEngine;

/// <summary>
/// Plays the clip of this object's Animation from the normalized position pos.
/// </summary>
public class SetAnimation : MonoBehaviour
{
    public string clip = "gear";
    public float pos;

    public void Start()
    {
        Animation anim = GetComponent<Animation>();
        anim[clip].normalizedTime = pos;
        anim[clip].speed = 1;
        anim.Blend(clip);
    }
}
