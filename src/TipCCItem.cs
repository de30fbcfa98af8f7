/*
 * A floating tip that pops in, rises, waits, then fades and turns itself off. SetMsg finishes any
 * sequence still running and starts the animation again from the given position. The scale and the
 * upward move run together over time1. Then comes a time2 pause and a time3 fade. With the
 * defaults, 0.7 + 1 + 0.5 gives 2.2 seconds. The object needs a CanvasGroup for the fade.
 */
using UnityEngine;
using System;
using DG.Tweening;
using UnityEngine.UI;

public class TipCCItem : MonoBehaviour
{
    private Vector3 iniPos;
    public Vector3 iniScal = new Vector3(0.5f, 0.5f, 1);
    public Vector3 UpDic = new Vector3(0,30,0);

    public float time1 = 0.7f;
    public float time2 = 1f;
    public float time3 = 0.5f;
    public Text content;
    private DateTime time;
    private Tweener showScale;
    private Tweener showMove;
    private Tweener hide;
    private Sequence seq;

    public void SetMsg(Vector3 pos, string text)
    {
        // Finishing the previous sequence makes the old animation end before a new one starts on
        // the same transform.
        if (seq != null) {
            seq.Complete();
        }
        
        iniPos = pos;
        time = DateTime.Now;
        content.text = text;
        this.CheckOverdue();
    }

    public void CheckOverdue()
    {
        gameObject.SetActive(true);
        var group = GetComponent<CanvasGroup>();
        transform.localScale = iniScal;
        showScale = DOTween.To(() => transform.localScale, x => transform.localScale = x, Vector3.one, time1);
        transform.localPosition = iniPos;
        // localPosition was just set to iniPos, so the target is iniPos plus UpDic. With the
        // defaults the tip rises 30 units.
        showMove = DOTween.To(() => transform.localPosition, x => transform.localPosition = x, transform.localPosition + UpDic, time1);
        group.alpha = 1;
        // The fade ends by deactivating the object, which hides the tip until the next SetMsg.
        hide = DOTween.To(() => group.alpha, x => group.alpha = x, 0, time3).OnComplete(StartHide);
        seq = DOTween.Sequence();
        // Insert at 0 runs the move alongside the scale. The pause and the fade are then appended
        // after time1.
        seq.Append(showScale).Insert(0,showMove).AppendInterval(time2).Append(hide).Play();
    }

    private void StartHide()
    {
        gameObject.SetActive(false);
    }
}
