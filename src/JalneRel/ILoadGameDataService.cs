/*
 * Loads data from a file into a named scene, or reloads the scene with that data.
 */
namespace JalneRel
{
    public interface ILoadGameDataService
    {
        void LoadGameDataIntoScene(string dataFilename, string sceneName);
        void ReloadSceneWithGameData(string dataFilename);
    }
}
