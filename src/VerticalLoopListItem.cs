using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 竖直方向无限循环列表之列表项<br/>
/// The renderer hands each row its data; a row shows mData in OnRenderer.
/// </summary>
public class VerticalLoopListItem : MonoBehaviour
{
    public object mData;
    private Action<VerticalLoopListItem> onRenderer;
    private Action<VerticalLoopListItem> onSelect;

    public void InitItem(Action<VerticalLoopListItem> OnSelect, Action<VerticalLoopListItem> OnRenderer)
    {
        onSelect = OnSelect;
        onRenderer = OnRenderer;
        var btn = GetComponent<Button>();
        if (btn != null)
        {
            btn.onClick.AddListener(() => onSelect?.Invoke(this));
        }
    }

    public void Renderer(object data)
    {
        mData = data;
        OnRenderer();
    }

    protected virtual void OnRenderer()
    {
        onRenderer?.Invoke(this);
    }
}
