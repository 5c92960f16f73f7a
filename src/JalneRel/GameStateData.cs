/*
 * Game state containers: entities with type, id and data packages, plus packages outside any
 * entity.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace JalneRel
{
  public class EntityData
  {
    public string Type;
    public string Id;
    public List<IDataPackage> Models;
  }

  public class GameStateData
  {
    public List<EntityData> Entities;
    public List<IDataPackage> Models;
  }
}
