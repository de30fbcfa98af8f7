using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 合球界面: the merge page. Holds the drag layer, the ghost icon left at a dragged piece's home and
/// the delete place, and builds the board when it starts.
/// </summary>
public class MergeUI : MonoBehaviour
{
    public static MergeUI Instance;

    public Image IconImgOriginal;
    public Transform TempRoot;
    public Transform DeleteTrans;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        SlotDataMgr.Instance.Init();
    }
}
