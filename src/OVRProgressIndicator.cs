/*
 * Shows progress by setting the shared material's alpha cutoff to one minus progress each frame,
 * so 0.7 gives 0.3.
 */
using UnityEngine;

public class OVRProgressIndicator : MonoBehaviour
{
    public MeshRenderer progressImage;

    [Range(0f, 1f)] public float currentProgress = 0.7f;

    private void Awake()
    {
        progressImage.sortingOrder = 150;
    }

    void Update()
    {
        progressImage.sharedMaterial.SetFloat("_AlphaCutoff", 1f - currentProgress);
    }
}
