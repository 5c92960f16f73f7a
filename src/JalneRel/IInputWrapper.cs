/*
 * Wraps the polling calls for keys, mouse buttons, pointer position and the pointer-over-GUI state
 * behind one interface.
 */
using UnityEngine;

namespace JalneRel
{
   public interface IInputWrapper
   {
      bool GetKeyDown(KeyCode keyCode);

      bool GetKeyUp(KeyCode keyCode);

      bool GetMouseButtonDown(int mouseButton);

      bool GetMouseButtonUp(int mouseButton);

      bool GetMouseButton(int mouseButton);

      Vector3 MousePosition { get; }

      bool IsMouseOverGUI { get; }
   }
}
