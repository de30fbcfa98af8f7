// Stand-in for the vp_Timer plug-in (UFPS): delayed and repeating callbacks, driven by the frame
// loop on scaled time, cancelled by the name of the callback's method.
using System.Collections.Generic;
using UnityEngine;

public class vp_Timer
{
    public delegate void Callback();

    class Event
    {
        public Callback callback;
        public float due;
        public float interval;
        public int iterations;
    }

    static List<Event> events = new List<Event>();

    static vp_Timer()
    {
        EngineLoop.OnUpdate += Update;
        EngineLoop.OnReset += () => events = new List<Event>();
    }

    public static void In(float delay, Callback callback) => In(delay, callback, 1);

    /// <summary>Calls back after delay, then again every delay for the given iterations; zero or less repeats until cancelled.</summary>
    public static void In(float delay, Callback callback, int iterations)
    {
        events.Add(new Event { callback = callback, due = Time.time + delay, interval = delay, iterations = iterations });
    }


    public static void CancelAll(string methodName) => events.RemoveAll(e => e.callback.Method.Name == methodName);

    static void Update()
    {
        foreach (Event e in events.ToArray())
        {
            if (!events.Contains(e) || Time.time < e.due) continue;
            if (e.iterations == 1) events.Remove(e);
            else
            {
                if (e.iterations > 1) e.iterations--;
                e.due += e.interval;
            }
            EngineLoop.Safe(() => e.callback());
        }
    }
}
