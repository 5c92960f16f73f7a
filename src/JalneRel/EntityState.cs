/*
 * Entity lifecycle: active, or destroyed.
 */
namespace JalneRel
{
    public enum EntityState
    {
        Active,
        Destroyed
    }
}
