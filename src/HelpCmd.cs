using UnityEngine;

/// <summary>
/// Help command component; its Start and Update are both empty bodies.
/// </summary>
public class HelpCmd : MonoBehaviour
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
