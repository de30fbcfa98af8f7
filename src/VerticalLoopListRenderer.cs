using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 竖直方向无限循环列表<br/>
/// Sits on the scroll view's content. Only the rows whose rect overlaps the view exist; they are
/// reused as the content scrolls.
/// </summary>
public class VerticalLoopListRenderer : MonoBehaviour
{
    public float spacing;

    private RectTransform content;
    private RectTransform viewport;
    private GameObject itemPrefab;
    private float itemWidth;
    private float itemHeight;
    private IList dataProvider;
    private Action<VerticalLoopListItem> onSelect;
    private Action<VerticalLoopListItem> onRenderer;
    private readonly List<VerticalLoopListRect> rects = new List<VerticalLoopListRect>();
    private readonly Dictionary<int, VerticalLoopListItem> showItems = new Dictionary<int, VerticalLoopListItem>();
    private readonly Stack<VerticalLoopListItem> freeItems = new Stack<VerticalLoopListItem>();
    private Vector2 lastPos;

    public void InitRendererList(Action<VerticalLoopListItem> OnSelect, Action<VerticalLoopListItem> OnRenderer, GameObject item)
    {
        onSelect = OnSelect;
        onRenderer = OnRenderer;
        itemPrefab = item;
        content = (RectTransform)transform;
        viewport = (RectTransform)transform.parent;
        var itemRect = (RectTransform)item.transform;
        itemWidth = itemRect.rect.width;
        itemHeight = itemRect.rect.height;
    }

    public void SetDataProvider(IList data)
    {
        dataProvider = data;
        rects.Clear();
        for (var i = 0; i < data.Count; i++)
        {
            rects.Add(new VerticalLoopListRect(0, -i * (itemHeight + spacing) - itemHeight, itemWidth, itemHeight, i));
        }
        content.sizeDelta = new Vector2(content.sizeDelta.x, data.Count * (itemHeight + spacing));
        // New data: every row is rendered again.
        foreach (var item in showItems.Values)
        {
            item.gameObject.SetActive(false);
            freeItems.Push(item);
        }
        showItems.Clear();
        UpdateRenderer();
    }

    /// <summary>
    /// Scrolls so that the row at index comes to the top of the view, over time seconds.
    /// </summary>
    public void LocateRenderItemAtIndex(int index, float time)
    {
        float y = Mathf.Clamp(index * (itemHeight + spacing), 0, Mathf.Max(0, content.sizeDelta.y - viewport.rect.height));
        DOTween.To(() => content.anchoredPosition, v => content.anchoredPosition = v, new Vector2(content.anchoredPosition.x, y), time);
    }

    private void Update()
    {
        if (dataProvider != null && content.anchoredPosition != lastPos)
        {
            UpdateRenderer();
        }
    }

    private void UpdateRenderer()
    {
        lastPos = content.anchoredPosition;
        var view = new Rect(0, -lastPos.y - viewport.rect.height, itemWidth, viewport.rect.height);
        foreach (var rect in rects)
        {
            VerticalLoopListItem item;
            if (showItems.TryGetValue(rect.Index, out item) && !rect.Overlaps(view))
            {
                item.gameObject.SetActive(false);
                showItems.Remove(rect.Index);
                freeItems.Push(item);
            }
        }
        foreach (var rect in rects)
        {
            if (showItems.ContainsKey(rect.Index) || !rect.Overlaps(view))
            {
                continue;
            }
            VerticalLoopListItem item;
            if (freeItems.Count > 0)
            {
                item = freeItems.Pop();
            }
            else
            {
                item = Instantiate(itemPrefab, content).GetComponent<VerticalLoopListItem>();
                item.InitItem(onSelect, onRenderer);
            }
            item.gameObject.SetActive(true);
            item.transform.localPosition = new Vector3(0, -rect.Index * (itemHeight + spacing) - itemHeight / 2, 0);
            showItems.Add(rect.Index, item);
            item.Renderer(dataProvider[rect.Index]);
        }
    }
}
