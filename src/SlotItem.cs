/*
 * Holds one reel symbol's data and, when a picture path is given, builds its sprite at
 * construction.
 */
using UnityEngine;
using UnityEngine.UI;


public class SlotItem
{
    public string content;
    public int itemID;


    public string picPath = "";
    public int num;
    public Sprite sprite;

    public SlotItem(int itemId, string picPath, int num, string content = "")
    {
        this.itemID = itemId;
        this.picPath = picPath;
        this.num = num;
        this.content = content;
        if (picPath != "")
        {
            // Loads picPath plus ".png" and wraps the whole texture in a center-pivoted sprite at
            // 100 pixels per unit; an empty path leaves sprite null.
            Texture2D tex2d = GS2Runner.LoadRes<Texture2D>(picPath + ".png");
            sprite = Sprite.Create(tex2d, new Rect(0, 0, tex2d.width, tex2d.height), new Vector2(0.5f, 0.5f), 100);
        }
        else
        {
            Debug.LogError("图片地址为空" + picPath);
        }
    }
}
