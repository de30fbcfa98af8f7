/*
 * Runs a chain of combo line segments under one parent. Each segment spawns a paired coin in
 * OnEnable and destroys it in OnDisable. Hitting a segment scores a perfect or resets the streak,
 * hides the segment and its coin, and starts the next sibling flickering. The last sibling instead
 * triggers the forced-disappear UI after one second. A flickering coin pulses its shader
 * transparency each LateUpdate until the segment's time limit, read from the level's points list,
 * runs out.
 */
using System.Globalization;
using UnityEngine;

public class ComboLine : MonoBehaviour
{

    public int LineID;
    public GameObject GoldObj;
    MeshRenderer render;
    /// <summary>
    /// 是否闪烁
    /// </summary>
    public bool isFlick = false;

    /// <summary>
    /// Flicker phase: 0 means idle, 1 means rising, 2 means falling.
    /// </summary>
    int state = 0;
    /// <summary>
    /// Value written to the coin material. It changes by 0.04 per frame, so one full ramp between 0
    /// and 1 takes roughly 25 frames.
    /// </summary>
    float colorValue = 0;

    private void Start()
    {

    }

    private void Update()
    {
    }
    private void OnTriggerEnter(Collider other)
    {

        if (!GamingUI.Instance)
        {
            return;
        }
        if (GamingUI.Instance.CheckIsCombo())
        {
            GameGlobal.PlayerPerfectNum += 1;
            GamingUI.Instance.PlayPerfectAdd();
        } else
        {
            GameGlobal.PlayerPerfectNum = 0;
            GamingUI.Instance.PlayPerfectShow();
        }
        gameObject.transform.GetComponent<BoxCollider>().enabled = false;
        gameObject.transform.GetComponent<MeshRenderer>().enabled = false;

        if (GoldObj)
        {
            GoldObj.SetActive(false);
        }

        if(transform.GetSiblingIndex() == transform.parent.childCount - 1)
        {
            vp_Timer.In(1, ForceDisappear);
            return;
        }
        // The next sibling is expected to carry a ComboLine as well.
        transform.parent.GetChild(transform.GetSiblingIndex() + 1).GetComponent<ComboLine>().StartFlick();
    }

    void ForceDisappear()
    {
        if (GamingUI.Instance)
        {
            GamingUI.Instance.PlayForceDisappear();
        }
    }

    private void LateUpdate()
    {
        if (isFlick)
        {

            switch (state)
            {
                case 1:
                    colorValue += 0.04f;
                    if (colorValue >= 1)
                    {
                        state = 2;
                    }
                    break;
                case 2:
                    colorValue -= 0.04f;
                    if (colorValue <= 0)
                    {
                        state = 1;
                    }
                    break;
            }
            // render belongs to the coin, not to this segment; it is set in OnEnable.
            render.material.SetFloat("_TransparentsIntensity", colorValue);
        }

        

    }

 

    public void StartFlick()
    {
       
        isFlick = true;
        state = 1;

        int nowID = transform.GetSiblingIndex();

        // points holds seconds per segment, separated by '-'. Index nowID - 1 is used, so with
        // points "2-1.5" the sibling at index 2 gets 1.5 seconds. The invariant culture makes '.'
        // the decimal point on every device.
        float minValue = float.Parse(Tables.ModelManager.Instance.
            getModel<Tables.LevelLineModel>
                    ("LevelLine", GameGlobal.CurrentLevelID)
            .points.Split('-')[nowID -1], CultureInfo.InvariantCulture); 

        // When the time runs out, DestroyObj hides the segment and its coin, and the progress bar
        // runs over the same span.
        vp_Timer.In(minValue, DestroyObj);
        GamingUI.Instance.StartProgressByTime(minValue);

    }

    void DestroyObj()
    {
        if (GamingUI.Instance)
        {
            GamingUI.Instance.PlayPerfecDisappear();
        }
        gameObject.transform.GetComponent<BoxCollider>().enabled = false;
        gameObject.transform.GetComponent<MeshRenderer>().enabled = false;
        if (GoldObj)
        {
            GoldObj.SetActive(false);
        }
    }

    private void OnEnable()
    {
        int nowID = transform.GetSiblingIndex();

         gameObject.transform.GetComponent<MeshRenderer>().enabled = false;
        gameObject.transform.GetComponent<BoxCollider>().enabled = true;
        // Pairs with the Destroy in OnDisable, so each enable/disable cycle creates and removes
        // one coin.
        GoldObj = Instantiate(GS2Runner.LoadRes<GameObject>
                             ("AssetLib/BBBArt/prefab/coin_001.prefab"));

        GoldObj.transform.position = transform.position;
        GoldObj.transform.localScale = Vector3.one * 0.3f;
        render = GoldObj.GetComponent<MeshRenderer>();
        // The coin starts at 1, the top of the flicker range.
        render.material.SetFloat("_TransparentsIntensity", 1f);

        gameObject.name = nowID.ToString();
        GoldObj.name = "Coin " + nowID.ToString();
    }
    private void OnDisable()
    {
        if (GoldObj)
        {
            Destroy(GoldObj);
        }
    }

    private void OnDestroy()
    {
      
    }
     
}
