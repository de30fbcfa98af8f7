/*
 * Applies a timed knockback push to a mover. The config supplies a start speed, an end speed and a
 * duration. Each UpdateSpeed call adds the speed interpolated between them to mover.speedMover
 * until the duration has passed, and then the affect hands itself back to the target. Initial also
 * hands back whatever affect of this type the target already reports, so a new push takes over.
 */
using UnityEngine;
using GS2;


public class BeatBackMoveAffect : AffectBase,IMoverBuff
{

    float time = 1f;
    private uint _weight;
    

    public uint weight
    {
        get { return _weight; }
        set { _weight = value; }
    }

    Vector3 startSpeed;
    Vector3 endSpeed;
    float startTime;
    public void UpdateSpeed(IMover mover) {
        

        if (isOld())
        {
            target.ReturnGOAff(this);
             return; 
        }
        mover.speedMover += GetOffSpeed();
        
    }

    public override void InitialAffectCData(AffectConfigData cData)
    {
        base.InitialAffectCData(cData);


        BeatBackMoveCD cd = selfCData as BeatBackMoveCD;
        startSpeed = cd.speed;
        endSpeed = cd.endSpeed;
        this.time = cd.time;
        startTime = Time.time;
    }

    public override void Initial(AffectData msg)
    {
        base.Initial(msg);

        var aff = target.GetAffet(this.GetType());
        if (aff != null)
        {
             target.ReturnGOAff(aff);
        }

        
    }
    Vector3 GetOffSpeed()
    {
        // Example: with time 0.3, a call 0.15 s after start gives t = 0.5, which is halfway
        // between speed and endSpeed; Lerp clamps t to the 0..1 range.
        float t = (Time.time - startTime) / this.time;
        return Vector3.Lerp(startSpeed, endSpeed, t);
    }




    bool isOld()
    {
        if (Time.time - startTime > this.time)
        {
            return true;
        }

        return false;
    }

}
