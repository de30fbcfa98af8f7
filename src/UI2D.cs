/*
 * The 2D UI canvas root. Awake publishes the instance and the static GameObject and transform,
 * then caches the RectTransform and the Canvas world camera. Other UI code parents itself under
 * the exposed roots. The static Destroy removes the GameObject and clears both statics.
 */
using UnityEngine;

public class UI2D : MonoBehaviour
{
    public static UI2D Instance;

    public RectTransform rectTrans;
    public Camera uiCamera;


    public Transform game3DRoot;
    public Transform pageRoot;
    public Transform floatRoot;//浮动区
    public Transform winRoot;
    public Transform tipRoot;
    public Transform topRoot;

    public static GameObject GO { get; private set; }
    public static Transform transForm { get; private set; }

    private void Awake()
    {
        GO = gameObject; transForm = transform;
        UI2D.Instance = this;
        rectTrans = transForm as RectTransform;
        // This needs a Canvas on the same object; otherwise GetComponent returns null and reading
        // worldCamera throws.
        uiCamera = GetComponent<Canvas>().worldCamera;
    }

    void Start()
    {
    }

    public static void Destroy()
    {
        Object.Destroy(GO);
        GO = null; transForm = null;
    }
}
