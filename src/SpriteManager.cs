/*
 * Loads a sprite by name from Resources under Sprite, calling Resources.Load again on every
 * request.
 */
using UnityEngine;

/// <summary>
/// 图片管理
/// </summary>
public class SpriteManager
{
    public static readonly SpriteManager Instance = new SpriteManager();

    public Sprite GetSpriteByName(string name)
    {
        return Resources.Load<Sprite>("Sprite/" + name);
    }
}
