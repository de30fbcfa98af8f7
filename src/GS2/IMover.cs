using UnityEngine;

namespace GS2
{
    /// <summary>
    /// Moves its unit: speedMover is the speed of the current step, which pushes (IMoverBuff) add
    /// to; SetSpeed sets the mover's own speed.
    /// </summary>
    public interface IMover
    {
        Vector3 speedMover { get; set; }
        void SetSpeed(Vector3 speed);
    }
}
