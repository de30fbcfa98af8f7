/*
 * Toggles pageTrans between the local position it had at Start and a position shifted vertically.
 * The shift is the gap between the bottom of UI2D's root rect and this button's anchored y minus
 * half its height.
 */
using UnityEngine;
using UnityEngine.UI;

public class MergeShowBtn : MonoBehaviour {
    public Transform pageTrans;
    Button button;
    Vector3 ShowPos;
    Vector3 hidePos;
    private void Start() {
        button = GetComponent<Button>();
        if (button == null) {
            Debug.LogError("找不到 MergeShowBtn 按钮");
        }
        button.onClick.AddListener(ShowOrHideMergeUI);

        // Captured once, so the page's position at Start defines its shown state.
        ShowPos = pageTrans.localPosition;
    }
    void ShowOrHideMergeUI() {
        // The shown state is detected by exact equality of y. Any other y, including one set
        // elsewhere, counts as hidden, and a click restores ShowPos.
        if (pageTrans.localPosition.y == ShowPos.y) {
            RectTransform rect = (transform as RectTransform);
            float y = rect.anchoredPosition.y - rect.sizeDelta.y / 2;
            float dy = UI2D.Instance.rectTrans.rect.y - y;

            hidePos = ShowPos + new Vector3(0, dy, 0);
            pageTrans.localPosition = hidePos;
        } else {
            pageTrans.localPosition = ShowPos;
        }
    }
}
