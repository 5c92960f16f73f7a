/*
 * Tracks current and end time and derives from them, as read-only reactive properties, whether
 * time is up and how much remains.
 */
using ModestTree;
using UniRx;
using UnityEngine;
using Zenject;
using JalneRel;

namespace Assets.Code.GGJ2017.Models
{
    public class TimerModel : Model, ITimerModel
    {
        public TimerModel()
        {
            EndTime = AddProperty(new ReactiveProperty<float>());
            CurrentTime = AddProperty(new ReactiveProperty<float>());
            // Both derived values update only when CurrentTime changes, using the latest EndTime.
            // With end 60: current 45 gives 15 remaining and not up; current 60 gives 0 but still
            // not up, since the test is strict; current 61 gives 0 and up.
            TimesUp = AddProperty(CurrentTime.WithLatestFrom(EndTime, (current, end) => current > end).ToReadOnlyReactiveProperty());
            TimeRemaining = AddProperty(CurrentTime.WithLatestFrom(EndTime, (current, end) => Mathf.Max(end - current, 0)).DistinctUntilChanged().ToReadOnlyReactiveProperty());
        }

        public IReactiveProperty<float> EndTime { get; private set; }
        public IReactiveProperty<float> CurrentTime { get; private set;}
        public IReadOnlyReactiveProperty<float> TimeRemaining { get; private set; }
        public IReadOnlyReactiveProperty<bool> TimesUp { get; private set; }
    }
}
