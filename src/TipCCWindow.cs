/*
 * Tip window loaded from a Resources prefab and placed under UI2D's tip root. Each tip text maps
 * to one item, cloned from a hidden template. Sending the same text again reuses that item and
 * restarts its animation instead of adding another. The window expects UI2D.Instance to be set
 * before LoadWindow runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class TipCCWindow : MonoBehaviour
{
    public TipCCItem demoItem;
    public Dictionary<string, TipCCItem> items = new Dictionary<string, TipCCItem>();

    void Start()
    {
        demoItem.gameObject.SetActive(false);
    }

    public static TipCCWindow LoadWindow()
    {
        // Resources.Load returns null when the prefab path is missing, and Instantiate then
        // throws.
        var obj = Instantiate(Resources.Load<GameObject>("UICommon/TipClashRoyale"));
        obj.transform.SetParent(UI2D.Instance.tipRoot, false);
        return obj.GetComponent<TipCCWindow>();
    }

    public void ShowActive()
    {
        gameObject.SetActive(true);
    }

    public void HideActive()
    {
        gameObject.SetActive(false);
    }

    public void Refresh()
    {
    }

    public void AddMsg(Vector3 pos, string text )
    {
        TipCCItem obj = null;
        // The key is the text itself, so the same message sent twice shares one item and moves it
        // to the newer position.
        if (items.ContainsKey(text))
        {
            obj = items[text];
        }else
        {
            GameObject go = Instantiate(demoItem.gameObject);
            go.transform.SetParent(demoItem.transform.parent, false);
            go.SetActive(true);
            // Making the clone the first sibling draws it behind existing tips, since earlier
            // siblings render first in a UI hierarchy.
            go.transform.SetAsFirstSibling();
            obj = go.GetComponent<TipCCItem>();
            items.Add(text, obj);
        }
        
        obj.SetMsg(pos, text);
    }
}
