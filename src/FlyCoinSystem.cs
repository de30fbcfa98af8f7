/*
 * Stores itself as the static Instance on Start, creates the fly-coin window on the first Fly call
 * and reuses that window afterwards.
 */
using UnityEngine;

public class FlyCoinSystem : ISystem
{
    public static FlyCoinSystem Instance;

    private FlyCoinWin win;

    void ISystem.Start()
    {
        Instance = this;
    }

    public void Destroy()
    {
    }

    public void Fly(int type, Vector3 start, int num)
    {
        if (win == null)
        {
            win = FlyCoinWin.LoadWin();
        }
        win.Fly(type, start, num);
    }
}
