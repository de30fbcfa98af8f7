/*
 * Opens a pop-up list of options, each shown by a clone of a template item, and reports picks
 * through a callback. The caller passes the options as an object that must be a
 * SelectRTOptionWindowParam. The first open instantiates the prefab from Resources under the
 * shared free pivot; later opens reuse the static Instance and replace its callback and items. A
 * pick calls the callback and, unless multi-select is on, hides the window. A mouse press while
 * the pointer is not over the window also hides it, and text typed in the input field filters
 * items by name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using DG.Tweening;
using UnityEngine.EventSystems;
using System.Text.RegularExpressions;
using UnityEngine.UI;

public class SelectRTOptionWindow : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {
    [Required("需要一个例子，然后进行复制使用！")]
    [SerializeField] public SelectRTOptionItem     demo;
    public static             SelectRTOptionWindow Instance;

    private Action<SelectRTOption> userSelectCallBack;

    [SerializeField] private Button    CloseBtn;
    [SerializeField] private Button    BGBtn;
    [SerializeField] private Toggle    multSelect;
    [SerializeField] private InputField inputField;

    [SerializeField] private GridLayoutGroup grid;

    private List<SelectRTOptionItem> items = new List<SelectRTOptionItem>();

    /// <summary>
    /// A null argument, or one of another type, is logged and nothing opens.
    /// </summary>
    public static void OpenSelectDropDownOptionWindow(object ops, Action<SelectRTOption> userSelectCallBack) {
        SelectRTOptionWindowParam wp = ops as SelectRTOptionWindowParam;
        if (wp == null) {
            Debug.Log(
                "传递来的 选项格式为null，正确格式应该为：SelectRTOptionWindowParam ,可能是没有实现  供给函数：GetFieldOption_cds >");
            return;
        }

        Action<GameObject> act = (go) => {
            // A window that already exists is reused; only the prefab is cloned.
            GameObject          newWin = Instance == null ? GameObject.Instantiate(go) : go;
            Transform           pivot  = GS2EditorEventCenter.Instance.freePivot;
            // The window is parented under the free pivot, then its local position and scale are
            // reset so it sits at the pivot at unit size.
            newWin.transform.SetParent(pivot, false);
            newWin.transform.localPosition = Vector3.zero;
            newWin.transform.localScale    = Vector3.one;
            Instance                        = newWin.GetComponent<SelectRTOptionWindow>();
            Instance.userSelectCallBack     = userSelectCallBack;
            Instance.ShowWindow(wp);
            //显示选项    

            Instance.ClearItems();
            for (int i = 0; i < wp.options.Count; i++) {
                SelectRTOptionItem newItem = GameObject.Instantiate<SelectRTOptionItem>(Instance.demo);
                Instance.AddItem(newItem);
                // Clones share the template's parent, so the grid lays them out next to the hidden
                // template.
                newItem.transform.SetParent(Instance.demo.transform.parent);
                newItem.transform.localPosition = Vector3.zero;
                newItem.transform.localScale    = Vector3.one;
                newItem.Initial(wp.options[i], Instance.SelectItem);
            }
        };
        // The first open loads the prefab from Resources; later opens reuse the current instance
        // instead.
        if (Instance == null) {
            GameObject go = Resources.Load<GameObject>("SelectRTOptionWindow");
            act(go);
        }
        else {
            act(Instance.gameObject);
        }
    }

    void Awake() {
        CloseBtn.onClick.AddListener(HideWindow);
        multSelect.onValueChanged.AddListener(OnMultSelect);
        inputField.onValueChanged.AddListener(OnInputFieldChanged);
    }

    void Update() {
        //过去需要判断点击发生在这个窗体之外的时候关闭窗口
        AutoCloseWindow();
    }

    /// <summary>
    /// The callback is read through Instance, so it is always the one from the latest open.
    /// </summary>
    private void SelectItem(SelectRTOptionItem item) {
        Debug.Log(" 用户选择， 返回RTE 进行结果添加  ");
        Instance.userSelectCallBack(item.option);
        if (!CanMultSelect()) {
            //自动关闭窗口
            HideWindow();
        }
    }

    private bool CanMultSelect() {
        if (multSelect != null && multSelect.isOn) return true;
        return false;
    }

    /// <summary>
    /// Hides the template, sets the multi-select toggle's state and visibility from the parameter,
    /// and applies gridSize as the cell size.
    /// </summary>
    public void ShowWindow(SelectRTOptionWindowParam wp) {
        demo.gameObject.SetActive(false);
        multSelect.isOn = wp.CanMultSelect;
        multSelect.gameObject.SetActive(wp.CanMultSelect);
        grid.cellSize = wp.gridSize;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Items are destroyed, but the window only goes inactive and Instance stays set, so the next
    /// open reuses it. While inactive, Update does not run, so the close check stops too.
    /// </summary>
    public void HideWindow() {
        ClearItems();
        gameObject.SetActive(false);
    }

    private void OnMultSelect(bool canMult) { }

    private void AddItem(SelectRTOptionItem item) {
        items.Add(item);
    }

    private void ClearItems() {
        for (int i = items.Count - 1; i >= 0; i--) {
            GameObject.Destroy(items[i].gameObject);
        }

        items.Clear();
    }

    //鼠标点击 另外的地方 可以 直接关闭自己 ≈≈  希望加一个 点击到 本窗体 还可以继续存活 
    private void AutoCloseWindow() {
        // isHover comes from the pointer enter and exit events, so a press while the pointer is
        // over the window keeps it open.
        if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2)) {
            if (!isHover) {
                HideWindow();
            }
        }
    }

    private bool isHover;

    public void OnPointerEnter(PointerEventData eventData) {
        isHover = true;
    }

    public void OnPointerExit(PointerEventData eventData) {
        isHover = false;
    }

    /// <summary>
    /// Empty or whitespace-only text shows every item. Otherwise spaces are removed and the text is
    /// escaped, so it matches as a literal, case-insensitive substring of nameText. "fire ball"
    /// becomes "fireball", which matches "BigFireBall" but not "Fire Ball".
    /// </summary>
    public void OnInputFieldChanged(string str) {
        if (string.IsNullOrWhiteSpace(str)) {
            for (int i = 0; i < items.Count; i++) {
                items[i].gameObject.SetActive(true);
            }

            return;
        }

        str = str.Replace(" ", "");
        for (int i = 0; i < items.Count; i++) {
            string pa = items[i].nameText.text;
            Debug.Log("开始匹配str=" + str + " , pa=" + pa);
            if (Regex.Match(pa, Regex.Escape(str), RegexOptions.IgnoreCase).Success) {
                items[i].gameObject.SetActive(true);
            }
            else {
                items[i].gameObject.SetActive(false);
            }
        }
    }
}

/// <summary>
/// Defaults are single select, no options (which shows an empty list) and 100 × 100 cells.
/// </summary>
public class SelectRTOptionWindowParam {
    public bool                     CanMultSelect;
    public List<SelectRTOption>     options  = new List<SelectRTOption>();
    public Vector2                  gridSize = new Vector2(100, 100);
}

/// <summary>
/// value is handed back to the caller through the selection callback, along with text and sprite.
/// </summary>
public class SelectRTOption {
    public string text;
    public Sprite sprite;
    public object value;
}
