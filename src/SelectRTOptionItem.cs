/*
 * One clickable entry in a selection list: Initial sets its translated label, optional sprite and
 * callback, then shows it; a click passes the item itself to the callback.
 */
using System;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;


public class SelectRTOptionItem : MonoBehaviour
{
  [RequiredAttribute("至少要有名字")]
  [SerializeField]
  public Text nameText;

  [SerializeField]
  Image img;
  [RequiredAttribute]
  [SerializeField]
  Button btn;
  [HideInInspector]
  public SelectRTOption option = null;

  Action<SelectRTOptionItem> selectCallBack = null;
  /// <summary>
  /// The listener is added only once, so Initial can be called again to reuse the item without
  /// stacking listeners.
  /// </summary>
  void Awake()
  {
    //方便做
    btn.onClick.AddListener(OnBtnClick);
  }
  public void Initial(SelectRTOption option, Action<SelectRTOptionItem> selectCallBack)
  {
    nameText.text = GS2Runner.GetTranslation(option.text);
    if (img != null)
    {
      img.sprite = option.sprite;
    }
    this.option = option;
    this.selectCallBack = selectCallBack;
    this.gameObject.SetActive(true);
  }
  public void OnBtnClick()
  {
    if (selectCallBack != null)
    {
      this.selectCallBack.Invoke(this);
    }
  }
}
