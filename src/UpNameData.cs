/*
 * Rename dialog: shows the current nickname as the placeholder, sends the chosen name to the
 * server, and on success stores it in GameGlobal, optionally updates the level screen, runs the
 * caller's callback and closes. Server errors are shown in the dialog, which stays open for
 * another try.
 */
using System;
using GameHttps;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class UpNameData : MonoBehaviour
{
    private Button btn;
    private InputField inputField;
    private Action action;
    private Text Placeholder;
    private UIShopMsgHint uiShopMsgHint;
    public Button closeBtn;

    public void Awake()
    {
        btn = transform.Find("InputBg/Button").GetComponent<Button>();
        btn.onClick.AddListener(ClickBtn);
        // closeBtn is an inspector-assigned field, not looked up like the others, so it must be
        // set before Awake runs.
        closeBtn.onClick.AddListener(OnClose);
        inputField = transform.Find("InputBg/InputField").GetComponent<InputField>();
        Placeholder = transform.Find("InputBg/InputField/Placeholder").GetComponent<Text>();
        uiShopMsgHint = transform.Find("UIShopMsgHint").GetComponent<UIShopMsgHint>();
    }

    private void OnClose()
    {
        Destroy(gameObject);
    }

    public void Initial(Action OnBack=null)
    {
        action = OnBack;
        Placeholder.text = GameGlobal.nickName;
    }

    private void ClickBtn()
    {
        // Blocks only when both the typed text and the current nickname are empty; typing nothing
        // while a nickname exists resubmits that nickname.
        if (inputField.text == ""&&Placeholder.text == "")
        {
            uiShopMsgHint.ShowHind("名字不合法", "#FFFFFF");
            Debug.Log("名字不合法");
            return;
        }
        UpDataName();
    }

    private void UpDataName()
    {
        // Empty input keeps the current nickname from the placeholder; the global takes the name
        // only once the server accepts it.
        string nickName;
        if (inputField.text != "")
        {
            nickName = inputField.text;
        }
        else
        {
            nickName = Placeholder.text;
        }
        UpUserNameData upUserNameData = new UpUserNameData();
        upUserNameData.token = GameGlobal.token;
        upUserNameData.message.Add("nickName", nickName);
        Https.Instance.HttpsPost(upUserNameData, UpDataNameBack);
        
    }

    private void UpDataNameBack(string obj)
    {
        var data = JsonConvert.DeserializeObject<UpUserNameData>(obj);
        // A negative errCode means the name was rejected; GameGlobal is left unchanged.
        if (data.errCode < 0)
        {
            uiShopMsgHint.ShowHind(data.err, "#FFFFFF");
            Debug.LogError(data.err);
            return;
        }
        GameGlobal.isUpName = true;
        // Stores the name the server returned, not the one typed.
        GameGlobal.nickName = Convert.ToString(data.message["nickName"]);

        // The level screen label is updated only when a callback was given to Initial.
        if (action != null)
        {
            SelectLevelUI.Instance.LF.UpName(Convert.ToString(data.message["nickName"]));
            action.Invoke();
        }

        Destroy(gameObject);
    }


    public void Show()
    {
        gameObject.SetActive(true);
    }
}
