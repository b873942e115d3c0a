/*
 * Plays the Animation component's default clip forward at speed 1, or backward by setting its
 * state's speed to -1.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class AnimationController : MonoBehaviour
{
    private Animation _anim;
    // Use this for initialization
    void Awake()
    {
        _anim = GetComponent<Animation>();
    }

    public void Play()
    {
        _anim[_anim.clip.name].speed = 1;
        _anim.Play();
    }

    public void PlayReverse()
    {
        var st = _anim[_anim.clip.name];
        st.speed = -1;
        // Only an idle clip jumps to its end; mid-play, the reversal continues from the current
        // frame.
        if (!_anim.isPlaying)
            st.time = st.length;
        _anim.Play();
    }
}
