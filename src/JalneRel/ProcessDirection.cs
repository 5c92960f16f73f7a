/*
 * Selects which way processing runs: from source to target, or back.
 */
namespace JalneRel
{
   public enum ProcessDirection { SourceToTarget, TargetToSource }
}
