/*
 * Fades the food meshes in as cooking advances: Start makes the renderers fully transparent, and
 * each frame copies Fry_Progress.GetProgress into their alpha, so that progress value acts
 * directly as opacity from 0 to 1.
 */
using UnityEngine;
using DragonBones;

/// <summary>
/// 食物控制器
/// </summary>
public class Fry_Food : MonoBehaviour
{
    public UnityArmatureComponent bone;

    public MeshRenderer mr;
    public MeshRenderer mr2;

    // Use this for initialization
    private void Start()
    {
        mr.material.color = new Color(1, 1, 1, 0);
        // mr2 is optional and checked for null here and in Update; mr is always used.
        if (mr2 != null)
        {
            mr2.material.color = new Color(1, 1, 1, 0);
        }
    }

    // Update is called once per frame
    private void Update()
    {
        Color curColor = mr.material.color;
        curColor.a = Singleton<Fry_Progress>.Instance.GetProgress();
        mr.material.color = curColor;

        if (mr2!=null)
        {
            Color thisColor2 = mr2.material.color;
            thisColor2.a = Singleton<Fry_Progress>.Instance.GetProgress();
            mr2.material.color = thisColor2;

        }
    }
}
