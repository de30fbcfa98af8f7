using UnityEngine;

/// <summary>
/// Command component whose Start and Update hold no logic at all.
/// </summary>
public class ComponentCmd : MonoBehaviour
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
