/*
 * Serializable inspector entries pairing a prefab and a group with a Type. The enum variant
 * resolves its Type from the selected value's TypeOfAttribute and throws when the value has none.
 */
using System;
using UnityEngine;

namespace JalneRel
{
    [Serializable]
    public abstract class TypeOfPrefab
    {
        public GameObject Prefab;
        public string Group;

        public abstract Type TypeOf { get; }
    }

    [Serializable]
    public abstract class EnumTypeOfPrefab<TEntityEnum> : TypeOfPrefab
            where TEntityEnum : struct, IComparable, IFormattable, IConvertible
    {
        public TEntityEnum Type;

        public override Type TypeOf { get { return Type.GetTypeOf(); } }
    }
}
