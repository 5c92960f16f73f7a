namespace JalneRel
{
   /// <summary>
   /// Marks a component that a container can bind by its interfaces (BindComponent).
   /// </summary>
   public interface IComponent
   {
   }
}
