/*
 * Stores itself as the static Instance; BrrowLine borrows a LineWUI from the vhPool, initialises
 * it with the given targets and timing, then returns it.
 */
using UnityEngine;
using DORLAVEL;

public class LineWUIMgr : MonoBehaviour
{
    public static LineWUIMgr Instance;

    public vhPool pool;

    public void Awake()
    {
        Instance = this;
    }

    public LineWUI BrrowLine(Transform worldGO, Vector3 worldOffset, Transform uiGO, Vector3 uiOffset, float apperTime, float durTime, bool dir)
    {
        var createdUiItem = pool.Borrow<LineWUI>();
        createdUiItem.Initial(worldGO, worldOffset, uiGO, uiOffset, apperTime, durTime, dir);
        return createdUiItem;
    }
}
