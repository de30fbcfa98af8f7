/*
 * A singleton front end for floating tips. The constructor publishes Instance. The window is
 * created on the first AddMsg, or by LoadUI. Show, Hide and Refresh do nothing when there is no
 * window. Destroy destroys the window's GameObject.
 */
using UnityEngine;


public class TipCCSystem : ISystem
{
    public static TipCCSystem Instance { get; protected set; }

    public TipCCSystem()
    {
        Instance = this;
    }
	public TipCCWindow ui;

    public void Start()
	{
	}

	public void Destroy()
	{
		if (ui != null)
		{
			UnityEngine.Object.Destroy(ui.gameObject);
		}
	}

	public void ShowUI()
	{
		if (ui != null)
		{
			ui.ShowActive();
		}
	}

	public void HideUI()
	{
		if (ui != null)
		{
			ui.HideActive();
		}
	}

	public void LoadUI()
	{
		if (ui == null)
		{
			ui = TipCCWindow.LoadWindow();
		}
	}

	public void Refresh()
	{
		if (ui == null)
			return;
	}

    public void AddMsg(Vector3 pos,string text) {
        if (ui==null)
        {
            LoadUI();
        }
        ui.AddMsg(pos, text);
    }
}
