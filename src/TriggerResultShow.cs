/*
 * Toggles a set of result objects: Initial shows only the first, and ShowResult shows only the one
 * at the given index, so a value outside the array hides them all.
 */
using UnityEngine;
using UnityEngine.UI;

public class TriggerResultShow : MonoBehaviour
{
    public GameObject[] gos;

    public void Initial()
    {
        for (var i = 0; i < gos.Length; i++)
        {
            if (i == 0)
                gos[i].SetActive(true);
            else
                gos[i].SetActive(false);
        }
    }

    public void ShowResult(int result)
    {
        for (var i = 0; i < gos.Length; i++)
        {
            if (i == result)
                gos[i].SetActive(true);
            else
                gos[i].SetActive(false);
        }
    }
}
