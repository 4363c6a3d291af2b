// Stand-in for EasyEditor (a Unity editor extension): [Inspector] puts a button for a method in the editor's
// Inspector; the host's `send` command plays that button.
using System;

namespace EasyEditor
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class InspectorAttribute : Attribute
    {
    }
}
