/*
 * Pairs a source member, read from the input, with the target member it feeds during member-wise
 * copying.
 */
using System.Reflection;

namespace JalneRel
{
    public struct MemberInfoPair
    {
        #region PUBLIC MEMBERS

        public readonly MemberInfo From;
        public readonly MemberInfo To;

        #endregion

        #region PUBLIC METHODS

        public MemberInfoPair(MemberInfo from, MemberInfo to)
        {
            From = from;
            To = to;
        }

        #endregion
    }
}
