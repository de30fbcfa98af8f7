/*
 * A draggable merge-slot item on a screen-space UI. Pressing it lifts the item under TempRoot,
 * leaves a ghost icon at its home slot and shows SlotDataMgr's frames, and Update then moves the
 * item with the mouse. On release, LateUpdate runs on every Item. An untouched item under the
 * pointer becomes SlotDataMgr.ChangeItem for CheckItem. A moved item is deleted if dropped over
 * DeleteTrans, snapped to a free place, or sent home. originalV3 is the home position that these
 * checks compare against.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class Item : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerUpHandler, IPointerDownHandler
{
    public Vector3 originalV3 = Vector3.zero;

    public int level = 1;

    public bool isFirstTime = true;
    private bool isOn;
    private bool isPress;

    private Button btn;

    public PlayerEffectType _effectType;
    public Text levelText;

    GameObject RayCastObj;
    public Image IconImg; //图标

    public Text CoinNumText;

    void Start()
    {
        Init();
        InitText();
        SlotDataMgr.Instance.GetPlaceList();
    }
    public void SetLevel(int lv)
    {
        level = lv;
    }
    void InitText()
    {
        levelText.text = level.ToString();
        string spriteName = "";
        Texture2D texture = GS2Runner.LoadRes<Texture2D>("AssetLib/Art/Texture/" + spriteName + ".png");
        IconImg.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100);
    }
    void SetText()
    {
        levelText.text = level.ToString();
        string spriteName = "";
        Texture2D texture = GS2Runner.LoadRes<Texture2D>("AssetLib/Art/Texture/" + spriteName + ".png");
        IconImg.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100);
    }
    /// <summary>
    /// Restarts the floating coin label from its local origin. It fades in over 0.1 s and rises 120
    /// units over 0.6 s. It starts fading out at 0.5 s and is hidden at 0.7 s, once that fade has
    /// finished.
    /// </summary>
    void UpdateCoinNum()
    {
        if (CoinNumText)
        {
            CoinNumText.gameObject.SetActive(true);
            CoinNumText.DOFade(1f, 0.1f);
            CoinNumText.transform.localPosition = Vector3.zero;
            CoinNumText.transform.DOLocalMoveY(120f, 0.6f);
            vp_Timer.In(0.50f, FadeCoinNum);
            vp_Timer.In(0.70f, HideCoinNum);
        }

    }
    void FadeCoinNum()
    {
        if (CoinNumText)
        {
            CoinNumText.DOFade(0, 0.1f);
        }
    }
    void HideCoinNum()
    {
        if (CoinNumText)
        {
            CoinNumText.gameObject.SetActive(false);
        }
    }
    void OnDestroy()
    {
    }


    /// <summary>
    /// Shows the new level, spawns a merge effect at the item and refreshes the icon. It then saves
    /// slot positions, levels and types, records the highest level reached for this effect type and
    /// stores the current position index.
    /// </summary>
    public void UpLevel()
    {
        level++;
        levelText.text = level.ToString();
        GS2Runner.LoadPrefab("MergeEffectUI", (GameObject obj) =>
        {
            GameObject mergeEffect = GameObject.Instantiate(obj);
            mergeEffect.GetComponent<MergeEffectUI>().SetData(IconImg.sprite, this.transform.position);
        });
        SetText();
        SaveItemData();
        GamePlayerInfo.Instance.SetUserItemLevelMax((int)_effectType, level );
        SlotDataMgr.Instance.SaveCurrentItemPosIndex();
    }
    void SaveItemData() {
        SlotDataMgr.Instance.SaveItemPosList();
        SlotDataMgr.Instance.SaveItemLevelList();
        SlotDataMgr.Instance.SaveItemTypeList();
    }
    public void CurrentCoinUpdate()
    {
       
    }
    private void Init()
    {
        SetCoinNum();
    }

    private void SetCoinNum()
    {
       

    }
    public void SetOriginalPos(Vector3 v3)
    {
        originalV3 = v3;
    }
    /// <summary>
    /// The first call only clears isFirstTime and leaves the item where it is; later calls move it
    /// back to originalV3.
    /// </summary>
    public void ReSetPos()
    {
        if (!isFirstTime)
        {
            this.transform.position = originalV3;
        }
        else
        {
            isFirstTime = false;
        }
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
    }

    public void OnPointerExit(PointerEventData eventData)
    {
    }
    
    /// <summary>
    /// Puts the item back under SlotDataMgr.ItemTrans and hides the ghost icon and frames;
    /// LateUpdate decides where the drop lands.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        this.transform.SetParent( SlotDataMgr.Instance.ItemTrans );
        MergeUI.Instance.IconImgOriginal.gameObject.SetActive(false);
        if (SlotDataMgr.Instance)
        {
            SlotDataMgr.Instance.HideAllFrame();
        }
        isPress = false;

    }
    public void OnPointerDown(PointerEventData eventData)
    {
        isPress = true;
        SlotDataMgr.MoveItem = GetComponent<Item>();
        this.transform.SetParent( MergeUI.Instance.TempRoot );
        MergeUI.Instance.IconImgOriginal.gameObject.SetActive(true);
        // The ghost icon stays at the home slot while the item itself follows the pointer.
        MergeUI.Instance.IconImgOriginal.transform.position = originalV3;
        MergeUI.Instance.IconImgOriginal.sprite = IconImg.sprite;

        SlotDataMgr.Instance.ShowAllFrame( level, _effectType );
        isOn = false;
    }

    private void Update()
    {
        // isOn is true whenever the pointer is inside the 100-unit square around this item,
        // whether or not it is pressed.
        if (this.JudgeItem(Input.mousePosition, this.transform.position))
        {
            isOn = true;
        }
        else
        {
            isOn = false;
        }
        if (isPress)
        {
            this.transform.position = Input.mousePosition;
        }


    }
    void LateUpdate()
    {
        // Drop handling is skipped while MainUI exists and reports itself inactive.
        if (MainUI.Instance && !MainUI.Instance.GetActiveState())
        {
            return;
        }
        if (Input.GetMouseButtonUp(0))
        {
            // An item that is still at home and under the pointer is the drop target; the dragged
            // item has moved away from originalV3.
            if (isOn && this.transform.position == originalV3)
            {
                SlotDataMgr.ChangeItem = this.GetComponent<Item>();
                SlotDataMgr.CheckItem();
            }
            else
            {
                if (this.JudgeItem(this.transform.position, MergeUI.Instance.DeleteTrans.position))
                {
                    SlotDataMgr.Instance.RemoveItem( this.transform );
                    Destroy(this.gameObject);
                }
                else
                {
                    if (!CheckAllPlace())
                    {
                        this.ReSetPos();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Uses the first place within range. If that place is occupied it returns false without trying
    /// the others. On success that place becomes the new home.
    /// </summary>
    private bool CheckAllPlace()
    {
        foreach (Transform tran in SlotDataMgr.Instance.GetPlaceList())
        {
            if (JudgePlace(this.transform.position,tran.position))
            {
                if (SlotDataMgr.Instance.CheckPlaceHasItem(tran ))
                {
                    return false;
                }
                else
                {
                    this.transform.position = tran.transform.position;
                    originalV3 = this.transform.position;
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// True when v1 lies strictly inside a 200 by 200 square centred on v2, ignoring z. With v2 at
    /// (500, 300), the point (599, 399) passes but (600, 300) fails.
    /// </summary>
    private bool JudgePlace(Vector3 v1, Vector3 v2)
    {
        if (v1.x < v2.x + 100 && v1.x > v2.x - 100 && v1.y < v2.y + 100 && v1.y > v2.y - 100)
        {
            return true;
        }
        return false;
    }
    private bool JudgeItem(Vector3 v1, Vector3 v2)
    {
        if (v1.x < v2.x + 100 && v1.x > v2.x - 100 && v1.y < v2.y + 100 && v1.y > v2.y - 100)
        {
            return true;
        }
        return false;
    }
    private void OnMouseDrag() // 接触鼠标拖动
    {
        Debug.LogError(transform.name + " DragName");
    }
}
