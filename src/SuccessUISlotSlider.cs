/*
 * Shows a count of clears as an image fill, reading and writing it through
 * GamePlayerInfo.SuccessNum. ShowDataProgress draws the saved count. UpDataProgress adds one,
 * saves it (or 0 once the target is reached) and tweens the fill over one second. When the tween
 * completes it shows the lucky button at the target and calls back.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SuccessUISlotSlider : MonoBehaviour
{
    private Image img;
    private int index;
    private TriggerMgr triggerMgr;
    public Action<int> OnAction;
    private bool isShowEffect;

    void Awake()
    {
        img = transform.Find("Image").GetComponent<Image>();
    }

    internal void ShowDataProgress(int num)
    {
        index = GamePlayerInfo.Instance.SuccessNum;
        // With num 3 and two saved clears the fill is 2/3. The next UpDataProgress tweens it to 1
        // and saves 0.
        img.fillAmount = (float)index / num;
    }

    public void UpDataProgress(int num, Action<int> back, Action Onback)
    {
        isShowEffect = true;
        index++;
        if (index >= num)
        {
            GamePlayerInfo.Instance.SuccessNum = 0;
        }
        else
        {
            GamePlayerInfo.Instance.SuccessNum = index;
        }

        img.DOFillAmount((float) index / num, 1).SetEase(Ease.Linear).OnComplete(() =>
        {
            if (index >= num)
            {
                SuccessUI.Instance.LuckyButton.gameObject.SetActive(true);
            }
            Onback();
        });
    }

    private void LateUpdate()
    {
        if (isShowEffect)
        {
            // Once a tween starts, this moves the effect to the current fill every frame.
            SuccessUI.Instance.SetEffectTransPos(img.fillAmount);
        }
    }
}
