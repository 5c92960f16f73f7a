/*
 * Flag values for schema properties; None is zero and Ignore is bit 0x1, so tags combine with
 * bitwise or.
 */
using System;

namespace JalneRel
{
   [Flags]
   public enum SchemaPropertyTags { None = 0x0, Ignore = 0x1 }
}
