/*
 * Exposes keyboard and mouse input as UniRx streams: key and button presses and releases, held
 * keys, drags, the pointer position and whether the pointer is over the GUI.
 */
using UniRx;
using UniRx.Triggers;
using UnityEngine;

namespace JalneRel
{
   /// <summary>
   /// By default enum numbering, LeftButton is 0 and the values run to Button6 at 6; the mouse
   /// methods below take a plain int instead.
   /// </summary>
   public enum MouseButton { LeftButton, RightButton, MiddleButton, Button3, Button4, Button5, Button6 }
   public interface IInputService
   {
      IObservable<KeyCode> KeyDownEvents(KeyCode keyCode, bool includeEventsOverUI = false);
      IObservable<KeyCode> KeyUpEvents(KeyCode keyCode, bool includeEventsOverUI = false);
      /// <summary>
      /// Each item emitted is itself an observable of KeyCode.
      /// </summary>
      IObservable<IObservable<KeyCode>> KeyHeldEvents(KeyCode keyCode, bool includeEventsOverUI = false);
      IObservable<Vector3> MouseDownEvents(int mouseButton, bool includeEventsOverUI = false);
      IObservable<Vector3> MouseUpEvents(int mouseButton, bool includeEventsOverUI = false);
      /// <summary>
      /// Unlike the down and up methods, the drag methods take no includeEventsOverUI flag.
      /// </summary>
      IObservable<Vector3> MouseDragEvents(int mouseButton);
      IObservable<IObservable<Vector3>> MouseDragObservables(int mouseButton);
      IObservable<Vector3> MousePosition { get; }
      IObservable<Vector3> MouseMovements { get; }
      IObservable<bool> IsMouseOverGUI { get; }
   }
}
