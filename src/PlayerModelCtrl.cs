/*
 * Adjusts the player model through its children by index. Children 3 and 4 are mirrored and
 * resized, child 0 is scaled uniformly, and child 5 is hidden when the effect switch is off. It
 * also switches the children of the scene object "role001_light". Start and OnEnable turn those
 * lights off, and OnDisable turns them back on unless EffectSwitch is 0. The resize methods set
 * child 0's scale to the smaller of two values from child 4 and the new size.
 */
using UnityEngine;


public class PlayerModelCtrl : MonoBehaviour
{
    private void Start()
    {
        Transform lights = GameObject.Find("role001_light").transform;
        for (int i = 0; i < lights.childCount; i++)
        {
            lights.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Negates local x of children 3 and 4, mirroring them; calling it twice restores the original
    /// scale.
    /// </summary>
    public void Knifereverse()
    {
        Vector3 v1 = transform.GetChild(3).localScale;
        Vector3 v2 = transform.GetChild(4).localScale;
        transform.GetChild(3).localScale = new Vector3(-v1.x, v1.y, v1.z);
        transform.GetChild(4).localScale = new Vector3(-v2.x, v2.y, v2.z);
    }

    public void RetKnifeTowards()
    {
        // A speed of exactly 0 counts as positive.
        int dir = GamePlayerInfo.Instance.PlayerAngleSpeed >= 0 ? 1 : -1;

        Vector3 v1 = transform.GetChild(3).localScale;
        Vector3 v2 = transform.GetChild(4).localScale;

        // Multiplies by the sign instead of taking an absolute value. With x = -1 and a negative
        // speed, x becomes 1.
        transform.GetChild(3).localScale = new Vector3(dir * v1.x, v1.y, v1.z);
        transform.GetChild(4).localScale = new Vector3(dir * v2.x, v2.y, v2.z);
    }

    /// <summary>
    /// Sets child 4's z to f, then scales child 0 by the smaller of child 4's x and f. For example,
    /// x = 0.8 and f = 1.2 give 0.8.
    /// </summary>
    public void ScaleWidth(float f)
    {
        Vector3 v2 = transform.GetChild(4).localScale;
        transform.GetChild(4).localScale = new Vector3(v2.x, v2.y, f);

        float ff = v2.x >= f ? f : v2.x;
        ScaleBody(ff);
    }

    public void ScaleLength(float f)
    {
        Vector3 v2 = transform.GetChild(4).localScale;
        transform.GetChild(4).localScale = new Vector3(f, v2.y, v2.z);
        // Child 3 is reset to (f, 1, 1), which drops its previous y, z and any mirroring sign.
        transform.GetChild(3).localScale = new Vector3(f, 1, 1);

        // Same rule as ScaleWidth, using child 4's z. For example, z = 1.5 and f = 1.0 give 1.0.
        float ff = v2.z >= f ? f : v2.z;
        ScaleBody(ff);
    }

    public void ScaleBody(float f)
    {
        transform.GetChild(0).localScale = Vector3.one * f;
    }

    public void HideTwoLight ()
    {
        Transform lights = GameObject.Find("role001_light").transform;
        for (int i = 0; i < lights.childCount; i++)
        {
            lights.GetChild(i).gameObject.SetActive(false);
        }
        transform.GetChild(5).gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        Transform lights = GameObject.Find("role001_light").transform;
        for (int i = 0; i < lights.childCount; i++)
        {
            lights.GetChild(i).gameObject.SetActive(false);
        }
        // With effects off, child 5 is hidden; otherwise its state is left as it was.
        if (GamePlayerInfo.Instance.EffectSwitch == 0)
        {
            transform.GetChild(5).gameObject.SetActive(false);
        }
    }

    private void OnDisable()
    {
        Transform lights = GameObject.Find("role001_light").transform;
        // When EffectSwitch is non-zero, the light children are switched back on as the model is
        // disabled; when it is 0, they and child 5 stay off.
        if (GamePlayerInfo.Instance.EffectSwitch == 0)
        {
            transform.GetChild(5).gameObject.SetActive(false);
            for (int i = 0; i < lights.childCount; i++)
            {
                lights.GetChild(i).gameObject.SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < lights.childCount; i++)
            {
                lights.GetChild(i).gameObject.SetActive(true);
            }
        }

    }

}
