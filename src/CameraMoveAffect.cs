using UnityEngine;
using DG.Tweening;
using GS2;
public class CameraMoveAffect : AffectBase
{
    [SerializeField]
    public float cameraFov = 0f;





    public override void InitialAffectCData(AffectConfigData cData)
    {
        base.InitialAffectCData(cData);

        CameraMoveCD cd = cData as CameraMoveCD;
        if (cd == null)
        {
             Debug.LogError(" configData 类型不对");
             return;
        }
        this.cameraFov = cd.cameraFov;
    }

    public override void Initial(AffectData msg)
    {
        base.Initial(msg);

   


        // OnUpdate is attached to the target's UpdateAction.
        target.UpdateAction += OnUpdate;
        // The main camera's field of view is set to the configured cameraFov as soon as the affect starts.
        GS2Runner.Instance.MainCamera.fieldOfView = cameraFov;
    }

    void OnUpdate()
    {
    }



}
