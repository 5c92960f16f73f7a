/*
 * Saves GameStateData to a named file and loads it back.
 */
namespace JalneRel
{
    public interface ISerializationService
    {
        void SaveToFile(string filename, GameStateData data);
        GameStateData LoadFromFile(string filename);
    }
}
