// Stand-in for Mono.Android's Android.Runtime.ResourceDesignerAttribute: names the app's generated Resource class.
using System;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName)
        {
            FullName = fullName;
        }

        public string FullName { get; }
    }
}
