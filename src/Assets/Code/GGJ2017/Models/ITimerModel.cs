/*
 * Timer model: end and current times are settable reactive properties, while time remaining and
 * the times-up flag are exposed read-only.
 */
using UniRx;
using JalneRel;

namespace Assets.Code.GGJ2017.Models
{
    public interface ITimerModel : IModel
    {
        IReactiveProperty<float> EndTime { get; }
        IReactiveProperty<float> CurrentTime { get; }
        IReadOnlyReactiveProperty<float> TimeRemaining { get; }
        IReadOnlyReactiveProperty<bool> TimesUp { get; }
    }
}
