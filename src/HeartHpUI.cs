/*
 * Shows the player's HP as a row of heart copies under ItemRoot. Init rebuilds the row, and DecHp
 * and AddHp fade hearts out or in. The heart at the edge blinks, and LateUpdate slowly speeds up
 * that blink.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class HeartHpUI : MonoBehaviour
{
    public GameObject ItemObj;

    /// <summary>
    /// Holds the clones made by Init. The show and hide methods find hearts by ItemRoot child index
    /// instead, so they depend on the order of ItemRoot's children.
    /// </summary>
    List<GameObject> list = new List<GameObject>();

    public Transform ItemRoot;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Init(int heartNum)
    {
        ClearList();
        // The old clones are destroyed first, and the template is hidden after the copies are
        // made.
        for (int i = 0; i < heartNum; i++)
        {
            GameObject obj = GameObject.Instantiate(ItemObj);
            obj.transform.SetParent(ItemRoot);
            obj.name = "HeartItem_" + i;
            obj.SetActive(true);
            list.Add(obj);
        }
        ItemObj.SetActive(false);
    }

    private void ClearList()
    {
        if (list != null)
        {
            foreach (var i in list)
            {
                Destroy(i);
            }
        }
        list.Clear();
    }

    public void DecHp(int curHp)
    {
        // The index is the HP value passed in. For example, DecHp(3) in a five-heart row makes
        // child 3 blink and fades out child 4.
        HideHeartByIndex(curHp - 1 + 1);
    }

    public void AddHp(int curHp)
    {
        ShowHeartByIndex(curHp);
    }

    /// <summary>
    /// Blink speed multiplier. Each show or hide resets it to 1, and LateUpdate then raises it.
    /// </summary>
    float speedCoefficient = 1;
    void ShowHeartByIndex(int index)
    {
        speedCoefficient = 1;
        ItemRoot.GetChild(index).GetComponent<Animation>().enabled = false;
        ItemRoot.GetChild(index).GetChild(0).GetComponent<Image>().DOFade(1, 0.1f);
        // Unless the index is the last one, the next child starts blinking. The heart that was
        // blinking before gets its saved speed back first.
        if (index != list.Count)
        {
            Animation ad = ItemRoot.GetChild(index + 1).GetComponent<Animation>();
            ItemRoot.GetChild(index + 1).GetComponent<Animation>().enabled = true;
            ad.enabled = true;
            // The heart blinking so far goes back to its own speed first.
            if (aniState) aniState.speed = oldSpeed;
            aniState = ad["heart_Blink"];
            oldSpeed = aniState.speed;
            aniState.speed = aniState.speed * speedCoefficient;

        }
    }
    float oldSpeed;
    AnimationState aniState;
    void HideHeartByIndex(int index)
    {
        speedCoefficient = 1;
        Animation am = ItemRoot.GetChild(index).GetComponent<Animation>();
        // At index 1 the heart is faded out instead of blinking.
        if (index == 1)
        {
            am.enabled = false;
            ItemRoot.GetChild(index).GetChild(0).GetComponent<Image>().DOFade(0, 0.1f);
        }
        else
        {
            am.enabled = true;
            if (aniState) aniState.speed = oldSpeed;
            aniState = am["heart_Blink"];
            oldSpeed = aniState.speed;
            aniState.speed = aniState.speed * speedCoefficient;
        }
        if (index != list.Count)
        {
            ItemRoot.GetChild(index + 1).GetComponent<Animation>().enabled = false;
            ItemRoot.GetChild(index + 1).GetChild(0).GetComponent<Image>().DOFade(0, 0.1f);
        }
    }

    void LateUpdate()
    {
        // The multiplier rises by 0.1 per second until it passes 3, so reaching 3 from 1 takes
        // about 20 seconds. It multiplies the saved base speed of the blinking heart.
        if (speedCoefficient <= 3)
        {
            speedCoefficient += Time.deltaTime * 0.1f;
            if (aniState)
            {
                aniState.speed = oldSpeed * speedCoefficient;
            }

        }

    }
}
