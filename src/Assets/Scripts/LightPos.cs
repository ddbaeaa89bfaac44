/*
 * Moves the "_Mask" texture offset of one sprite's material to follow a given position; Show
 * enables the renderer and Close disables it.
 */
using UnityEngine;

public class LightPos : Singleton <LightPos>
{
    public SpriteRenderer spriteRenderer;
    private void Awake()
    {
        spriteRenderer.material.SetTextureOffset("_Mask", new Vector2(2, 2));
    }
    void Update()
    {
        
    }
    /// <summary>
    /// 显示
    /// </summary>
    public void Show(Vector2 pos)
    {
        spriteRenderer.enabled = true;
        // Each axis is divided by the texture's pixel size and multiplied by 100, so x 5 on a
        // 500-pixel-wide texture gives 1.
        Vector2 uvpos = new Vector2(pos.x / spriteRenderer.sprite.texture.width*100 , pos.y / spriteRenderer.sprite.texture.height *100); //转换为Unity单位
        spriteRenderer.material.SetTextureOffset("_Mask", -uvpos );
    }
    /// <summary>
    /// 关闭
    /// </summary>
    public void Close()
    {
        spriteRenderer.enabled = false;
    }
}
