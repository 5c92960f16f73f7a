/*
 * Serializable, non-generic EnumTypeOfPrefab subclasses for entity and effect types, used as the
 * scene installer's type arguments.
 */
using System;

namespace Assets.Code.GGJ2017.Installers
{
    [Serializable]
    public class GGJ2017EntityPrefab : JalneRel.EnumTypeOfPrefab<GGJ2017EntityTypes>
    {
    }

    [Serializable]
    public class GGJ2017EffectsPrefab : JalneRel.EnumTypeOfPrefab<GGJ2017EffectsTypes>
    {
    }
}
