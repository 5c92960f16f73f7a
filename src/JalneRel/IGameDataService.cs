/*
 * Holds the current GameStateData, readable and replaceable through one property.
 */
namespace JalneRel
{
   public interface IGameDataService
   {
      GameStateData State { get; set; }
   }
}
