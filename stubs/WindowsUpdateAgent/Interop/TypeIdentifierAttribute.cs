// Part of the stand-in agent's compile-time view of SynoTia's interfaces. The compiler hides
// interfaces marked with the framework's TypeIdentifier (embedded interop types) from other
// assemblies; in this view the mark binds to this plain attribute, so the agent can implement them.
using System;

namespace WUApiLib
{
    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Enum)]
    internal sealed class TypeIdentifierAttribute : Attribute
    {
        public TypeIdentifierAttribute()
        {
        }

        public TypeIdentifierAttribute(string scope, string identifier)
        {
        }
    }
}
