/*
 * Serializable record for one word slot in a crossword grid: its position, direction, length,
 * score and word.
 */
using System;
using UnityEngine;

[Serializable]
public class CrossWordItem
{
    //纵向
    public bool vertical;
    //行
    public int Row;
    //列
    public int Col;
    public int Score;
    //长度
    public int Length;
    //填充文字
    public string Word;
    //初始化方法
    public CrossWordItem(string str)
    {
        // This constructor leaves Length and Score at 0 and does not derive Length from the word.
        Word = str;
        vertical = true;
        Row = 0;
        Col = 0;
    }
    /// <summary>
    /// The column comes before the row in this parameter order.
    /// </summary>
    public CrossWordItem(int col, int row, bool isvertical, int len, int score)
    {
        Col = col;
        Row = row;
        vertical = isvertical;
        Length = len;
        Score = score;
    }
}
