/*
 * Singleton hint finger. Show moves it to a position, activates the DragonBones armature and plays
 * its click animation, with a play count of 0 making it loop. Close stops and hides it only if it
 * is active.
 */
using DragonBones;
using UnityEngine;

public class TipsFinger : Singleton<TipsFinger> {
    public UnityArmatureComponent boneFinger;

    private void Start()
    {
    }

    private void Update()
    {

    }

    public void Show(Vector2 pos)
    {
        transform.position = pos;
        boneFinger.gameObject.SetActive(true);
        boneFinger.animation.Play("click", 0);
    }

    public void Close()
    {
        if (boneFinger.gameObject.activeSelf)
        {
            boneFinger.animation.Stop(null);
            boneFinger.gameObject.SetActive(false);
        }
    }
}
