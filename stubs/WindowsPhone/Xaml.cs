// Part of the stand-in phone: reads an app's embedded XAML at run time, as Silverlight does.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Xml.Linq;
using Microsoft.Phone.Controls;

namespace WindowsPhone
{
    /// <summary>
    /// Turns an app's embedded XAML into objects by reflection: Read finds the resource by the name
    /// after the last slash, CreatePage makes the x:Class type, and Load fills an existing
    /// component. Create and Fill recurse through the elements, wiring events to the root's
    /// methods, converting plain attributes and reading bindings from the current item, while a
    /// DataTemplate keeps its single child to be made per item later.
    /// </summary>
    internal static class Xaml
    {
        private static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        // The namespaces of the default XAML namespace, where its elements' types are found.
        private static readonly string[] Presentation = { "System.Windows.Controls", "System.Windows" };

        // The container properties that an element's children go into.
        private static readonly string[] ContentProperties = { "Children", "Items", "Buttons", "Content" };

        // Finds the XAML embedded in the assembly by its file name.
        internal static XElement Read(Assembly assembly, Uri uri)
        {
            string path = uri.OriginalString;
            using Stream stream = assembly.GetManifestResourceStream(path.Substring(path.LastIndexOf('/') + 1))
                ?? throw new InvalidOperationException("No XAML for " + path);
            return XElement.Load(stream);
        }

        internal static PhoneApplicationPage CreatePage(Uri uri)
        {
            Assembly assembly = Application.Current.GetType().Assembly;
            var className = (string)Read(assembly, uri).Attribute(X + "Class");
            return (PhoneApplicationPage)Activator.CreateInstance(assembly.GetType(className, true));
        }

        internal static void Load(object root, XElement xaml) => Fill(root, xaml, root, null);

        // Makes the element's type; its events call the root's methods, its bindings read the item.
        internal static object Create(XElement element, object root, object item)
        {
            string ns = element.Name.NamespaceName;
            string[] spaces = ns.StartsWith("clr-namespace:") ? [ns.Substring(14).Split(';')[0]] : Presentation;
            Type type = spaces.Select(s => typeof(Xaml).Assembly.GetType(s + "." + element.Name.LocalName)).FirstOrDefault(t => t != null)
                ?? throw new InvalidOperationException("No type for the XAML element " + element.Name);
            object created = Activator.CreateInstance(type);
            if (created is DataTemplate template)
            {
                template.Content = element.Elements().Single();
                template.Root = root;
            }
            else
            {
                Fill(created, element, root, item);
            }
            return created;
        }

        private static void Fill(object target, XElement element, object root, object item)
        {
            Type type = target.GetType();
            foreach (XAttribute attribute in element.Attributes())
            {
                string name = attribute.Name.LocalName;
                string value = attribute.Value;
                if (attribute.Name == X + "Name")
                {
                    ((FrameworkElement)target).Name = value;
                }
                if (attribute.IsNamespaceDeclaration || attribute.Name.Namespace == X || name.Contains('.'))
                {
                    continue;
                }
                EventInfo e = type.GetEvent(name);
                PropertyInfo property = type.GetProperty(name);
                if (e != null)
                {
                    MethodInfo method = root.GetType().GetMethod(value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        ?? throw new InvalidOperationException($"{root.GetType().Name} has no method {value} for {name}");
                    e.AddEventHandler(target, Delegate.CreateDelegate(e.EventHandlerType, root, method));
                }
                else if (property?.CanWrite == true && value.StartsWith("{Binding "))
                {
                    // The value is read from the item once, when the element is made; a
                    // Silverlight binding can also follow changes the item reports later.
                    property.SetValue(target, item.GetType().GetProperty(value[9..^1].Trim()).GetValue(item));
                }
                else if (property?.CanWrite == true && !value.StartsWith('{'))
                {
                    property.SetValue(target, Convert.ChangeType(value, property.PropertyType));
                }
                // Anything else is layout or style, which a text screen has no use for.
            }
            foreach (XElement child in element.Elements())
            {
                string[] parts = child.Name.LocalName.Split('.');
                if (parts.Length == 1)
                {
                    Add(target, ContentProperties.Select(type.GetProperty).First(p => p != null), Create(child, root, item));
                }
                else if (!IsOwner(type, parts[0]))
                {
                    // An attached property such as the toolkit's gesture listener or context menu.
                    ((FrameworkElement)target).Attached.AddRange(child.Elements().Select(v => Create(v, root, item)));
                }
                else if (type.GetProperty(parts[1]) is PropertyInfo property)
                {
                    foreach (XElement value in child.Elements())
                    {
                        Add(target, property, Create(value, root, item));
                    }
                }
                // Other property elements are layout or resources.
            }
        }

        private static bool IsOwner(Type type, string name) => type != null && (type.Name == name || IsOwner(type.BaseType, name));

        private static void Add(object target, PropertyInfo property, object value)
        {
            if (property.GetValue(target) is IList list)
            {
                list.Add(value);
            }
            else
            {
                property.SetValue(target, value);
            }
        }
    }
}
