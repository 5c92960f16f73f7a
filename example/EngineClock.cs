using System;
using UniRx;
using UnityEngine;

/// <summary>
/// The clock that UniRx's time-based operators read. In the engine, frames follow the wall clock,
/// so UniRx's Scheduler.Now keeps pace with Time.time; this host runs frames as fast as it can, so it
/// hands UniRx the main-thread scheduler with the engine's clock in place of the wall clock.
/// </summary>
public class EngineClock : IScheduler, ISchedulerPeriodic, ISchedulerQueueing
{
    private static readonly DateTimeOffset Epoch = new DateTimeOffset(2017, 1, 20, 0, 0, 0, TimeSpan.Zero);

    public DateTimeOffset Now => Epoch + TimeSpan.FromSeconds(Time.time);

    public IDisposable Schedule(Action action) => Scheduler.MainThread.Schedule(action);

    public IDisposable Schedule(TimeSpan dueTime, Action action) => Scheduler.MainThread.Schedule(dueTime, action);

    public IDisposable SchedulePeriodic(TimeSpan period, Action action) => ((ISchedulerPeriodic)Scheduler.MainThread).SchedulePeriodic(period, action);

    public void ScheduleQueueing<T>(ICancelable cancel, T state, Action<T> action) => ((ISchedulerQueueing)Scheduler.MainThread).ScheduleQueueing(cancel, state, action);
}
