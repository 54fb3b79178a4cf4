// Stand-in for Mono.Android's Android.Content.Res.Resources: the app's compiled resources, read from its generated
// Resource class (named by [assembly: ResourceDesigner]) and the Resources folder copied beside its assembly
// (layout/NAME.xml, values/*.xml).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Runtime;

namespace Android.Content.Res
{
    public class Resources
    {
        private readonly Type _designer;
        private readonly string _folder;

        internal Resources(Assembly package)
        {
            var designer = (ResourceDesignerAttribute)Attribute.GetCustomAttribute(package, typeof(ResourceDesignerAttribute));
            _designer = package.GetType(designer.FullName);
            _folder = Path.Combine(Path.GetDirectoryName(package.Location), "Resources");
        }

        public int GetIdentifier(string name, string defType, string defPackage)
        {
            var field = _designer.GetNestedType(char.ToUpperInvariant(defType[0]) + defType.Substring(1))?.GetField(name);
            return field == null ? 0 : (int)field.GetRawConstantValue();
        }

        /// <summary>
        /// A missing id makes First throw InvalidOperationException here, where Android throws
        /// Resources.NotFoundException.
        /// </summary>
        public string GetResourceEntryName(int resid)
        {
            return _designer.GetNestedTypes().SelectMany(t => t.GetFields())
                .First(f => f.IsLiteral && (int)f.GetRawConstantValue() == resid).Name;
        }

        public int GetColor(int id)
        {
            var name = GetResourceEntryName(id);
            var value = Directory.GetFiles(Path.Combine(_folder, "values"), "*.xml")
                .SelectMany(f => XDocument.Load(f).Root.Elements("color"))
                .First(e => (string)e.Attribute("name") == name).Value.Trim().TrimStart('#');
            // Only a six-digit value gets an opaque alpha here; Android expands #RGB and #ARGB,
            // but here #F00 gives 0x00000F00.
            var argb = uint.Parse(value, NumberStyles.HexNumber);
            return unchecked((int)(value.Length == 6 ? argb | 0xFF000000 : argb));
        }

        internal string GetLayoutPath(int id)
        {
            return Path.Combine(_folder, "layout", GetResourceEntryName(id) + ".xml");
        }
    }
}
