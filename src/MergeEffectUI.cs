using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 合球特效: shows a merged piece's icon at its place and removes itself when the effect is over.
/// </summary>
public class MergeEffectUI : MonoBehaviour
{
    public Image IconImg;

    public void SetData(Sprite sprite, Vector3 pos)
    {
        transform.SetParent(MergeUI.Instance.TempRoot, false);
        transform.position = pos;
        IconImg.sprite = sprite;
        Destroy(gameObject, 1f);
    }
}
