/*
 * Names the Unity KeyCode that a control is tied to.
 */
using UnityEngine;

namespace JalneRel
{
   public interface IInputControl
   {
      KeyCode KeyCode { get; }
   }
}
