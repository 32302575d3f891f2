// Stand-in for the Windows Phone page runtime (System.Windows): only what the Vibra page calls.
// LoadComponent does with a page's XAML what the phone does, no more: it makes each Button with its
// properties and hooks the events that the XAML names to the page's methods.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Controls;
using System.Xml.Linq;
using Microsoft.Phone.Controls;

namespace System.Windows
{
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class RoutedEventArgs : EventArgs
    {
    }

    public enum Visibility
    {
        Visible,
        Collapsed
    }

    public class Application
    {
        public static Application Current { get; } = new Application();

        public Dictionary<object, object> Resources { get; } = new Dictionary<object, object>();

        /// <summary>
        /// Reads the XAML at /Assembly;component/Path from that assembly's resources into the page.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            string[] parts = resourceLocator.OriginalString.TrimStart('/').Split(";component/");
            XElement root = XElement.Load(Assembly.Load(parts[0]).GetManifestResourceStream(parts[1]));
            PhoneApplicationPage page = (PhoneApplicationPage)component;
            Set(page, root, page);
            foreach (XElement element in root.Descendants())
            {
                if (element.Name.LocalName == "Button")
                {
                    Button button = new Button();
                    Set(button, element, page);
                    page.names[(string)element.Attribute(XName.Get("Name", "http://schemas.microsoft.com/winfx/2006/xaml"))] = button;
                }
            }
        }

        static void Set(object target, XElement element, object page)
        {
            foreach (XAttribute attribute in element.Attributes())
            {
                EventInfo handler = target.GetType().GetEvent(attribute.Name.LocalName);
                PropertyInfo property = target.GetType().GetProperty(attribute.Name.LocalName);
                if (handler != null)
                {
                    handler.AddEventHandler(target, Delegate.CreateDelegate(handler.EventHandlerType, page, attribute.Value));
                }
                else if (property != null)
                {
                    Type type = property.PropertyType;
                    property.SetValue(target, type.IsEnum ? Enum.Parse(type, attribute.Value) : attribute.Value);
                }
            }
        }
    }
}

namespace System.Windows.Controls
{
    public class Button
    {
        public object Content { get; set; }
        public bool IsEnabled { get; set; } = true;
        public Visibility Visibility { get; set; }
        public event RoutedEventHandler Click;

        internal void RaiseClick()
        {
            Click?.Invoke(this, new RoutedEventArgs());
        }
    }
}
