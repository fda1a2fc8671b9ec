using System;
using FairyGUI;

/// <summary>
/// A timer on FairyGUI's Timers: OnStart runs on every tick of interval seconds, OnEnd after the
/// last of repeat ticks. A repeat of -1 ticks until Reset.
/// </summary>
public class MyTimer
{
    public event Action OnStart;
    public event Action OnEnd;
    private readonly float interval;
    private readonly int repeat;
    private int ticks;

    public MyTimer(float interval, int repeat)
    {
        this.interval = interval;
        this.repeat = repeat;
    }

    public void Start()
    {
        ticks = 0;
        Timers.inst.Add(interval, 0, Tick);
    }

    public void Reset()
    {
        Timers.inst.Remove(Tick);
    }

    private void Tick(object param)
    {
        ticks++;
        if (OnStart != null)
        {
            OnStart();
        }
        if (repeat > 0 && ticks >= repeat)
        {
            Reset();
            if (OnEnd != null)
            {
                OnEnd();
            }
        }
    }
}
