/*
 * Pairs a data index with a Rect so the looping list can test layout rectangles for overlap.
 */
using UnityEngine;

/// <summary>
/// 竖直方向无限循环列表之矩形坐标结构
/// </summary>
public class VerticalLoopListRect
{ 
    public int Index;                   // 数据索引

    private Rect mRect;                 // 矩形坐标

    // 构造方法
    // index：数据索引
    public VerticalLoopListRect(float x, float y, float width, float height, int index)
    {
        Index = index;

        mRect = new Rect(x, y, width, height);
    }

    // 碰撞检测
    public bool Overlaps(VerticalLoopListRect otherRect)
    {
        // Both overloads delegate to Rect.Overlaps on the stored rectangle.
        return this.mRect.Overlaps(otherRect.mRect);
    }

    // 碰撞检测
    public bool Overlaps(Rect otherRect)
    {
        return this.mRect.Overlaps(otherRect);
    }

    // 转成List的标准字符串
    public override string ToString()
    {
        // Text form with the index and the rectangle's position and size, for logging.
        return string.Format("index:{0},x:{1},y:{2},w:{3},h:{4}", this.Index, this.mRect.x, this.mRect.y, this.mRect.width, this.mRect.height);
    }

}
