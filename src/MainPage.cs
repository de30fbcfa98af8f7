/*
 * Shows or hides the main page by toggling its own GameObject.
 */
using UnityEngine;

public class MainPage : MonoBehaviour
{
    private void Awake()
    {
    }

    public void ShowUI()
    {
        gameObject.SetActive(true);
    }

    public void HideUI()
    {
        gameObject.SetActive(false);
    }
}
