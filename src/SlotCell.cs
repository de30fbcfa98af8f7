using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One cell of a slot reel: shows the symbol of the SlotItem it is given.
/// </summary>
public class SlotCell : MonoBehaviour
{
    public Image image;

    public void UpdateCell(SlotItem slotItem)
    {
        image.sprite = slotItem.sprite;
    }
}
