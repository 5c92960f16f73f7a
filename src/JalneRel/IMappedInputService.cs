/*
 * Keeps a reactive collection of input mappings and streams the ControlState of a Control.
 */
using UniRx;

namespace JalneRel
{
   public interface IMappedInputService
   {
      IReactiveCollection<InputMapping> InputMappings { get; }
      IObservable<ControlState> GetControlState(Control control);
   }
}
