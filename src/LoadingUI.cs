/*
 * A loading screen whose most recently awakened instance is reachable statically. Closing it
 * enables HUDFPS on the object named Client and destroys the screen.
 */
using GS2;
using UnityEngine;
using UnityEngine.UI;

public class LoadingUI : MonoBehaviour {

    static LoadingUI instance;

    public static LoadingUI Instance
    {
        get
        {
            return GetInstance();
        }
    }

    static LoadingUI GetInstance()
    {
        return instance;
    }

    private void Awake()
    {
        // Instance stays null until this Awake has run.
        instance = this;
    }

    public void DestroyLoadingUI()
    {
        GameObject client = GameObject.Find("Client");
        client.GetComponent<HUDFPS>().enabled = true;
        Destroy(this.gameObject);
    }

    void Start () {

    }
    
    void Update () {
		
	}
}
