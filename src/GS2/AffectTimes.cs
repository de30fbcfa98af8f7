/*
 * Counts and paces repeated triggers of an effect: the owner calls InitialTimes to start a run,
 * then polls CanTrig each frame and acts only when it reports 1.
 */
using UnityEngine;

namespace GS2 {
    public class AffectTimes
    {
        public int times;
        public float interval;
        public bool firstInterval;
        int curTimes;
        float LastTime;
        public AffectTimes(int times, float interval,bool firstInterval)
        {
            this.times = times;
            this.interval = interval;
            this.firstInterval = firstInterval;

        }
        /// <summary>
        /// With firstInterval set, the first trigger waits a full interval. Otherwise LastTime is
        /// backdated by one interval, so the first poll can fire at once.
        /// </summary>
        public void InitialTimes()
        {
            curTimes = 0;
            if (firstInterval)
            {
                LastTime = Time.time;
            }
            else
            {
                LastTime = Time.time - interval;
            }
        }
        public void InitialCurTimes() { curTimes = 0; }
        /// <summary>
        /// res is -1 once all triggers are used up, 0 while waiting, and 1 when a trigger happens.
        /// Example: times=2, interval=0.5, no first interval, polls at t=10, 10.2, 10.5, 10.6 give
        /// 1, 0, 1, -1.
        /// </summary>
        public void CanTrig(ref int res)
        {
            if (curTimes >= times)
            {
                res = -1;
                return ;
            }
            if (Time.time - LastTime < interval)
            {
                res = 0;
                return ;
            }
            curTimes++;
            LastTime = Time.time;
            res = 1;
        }
    }
}
