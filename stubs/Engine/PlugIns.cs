// Stand-ins for third-party scripts and plug-ins that the game's scripts name.
using UnityEngine;

/// <summary>Stand-in for the HUDFPS frame-rate display script: it only counts frames while enabled.</summary>
public class HUDFPS : MonoBehaviour
{
    public int frames;
    void Update() { frames++; }
}
