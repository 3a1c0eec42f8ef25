// Stand-in for the Rewired input plug-in (Rewired.Dev.ActionIdFieldInfoAttribute): marks a constant
// that holds an action id, with the category and friendly name shown by the plug-in's tooling.
using System;

namespace Rewired.Dev
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ActionIdFieldInfoAttribute : Attribute
    {
        public string categoryName;
        public string friendlyName;
    }
}
