using UnityEngine;

/// <summary>
/// Component on the shop window; it defines no behaviour of its own.
/// </summary>
public class ShopWinVH : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
