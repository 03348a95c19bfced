// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.LayoutControl.LayoutControl. It draws nothing of its own;
// only the members that the parts call are here.

using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using DevExpress.Xpf.Core;

namespace DevExpress.Xpf.LayoutControl
{
    /// <summary>
    /// The root of a layout. It keeps the items not placed on the layout (AvailableItems), writes its
    /// groups and items to XML and builds them back from it, and raises an event for each element it
    /// writes or reads so that callers can add and read attributes of their own.
    /// XML: the root element is named after the control's type; "LayoutGroup" elements are groups,
    /// "Element" elements are items found by their ID among the available and named items, and an
    /// "AvailableItems" element lists the items kept aside.
    /// </summary>
    public class LayoutControl : LayoutGroup
    {
        private const string GroupElementName = "LayoutGroup";
        private const string ItemElementName = "Element";
        private const string AvailableItemsElementName = "AvailableItems";

        /// <summary>
        /// The sizing flags are only stored in this stub, and nothing reads them, unlike
        /// DevExpress, where a true value lets the user resize the item by dragging.
        /// </summary>
        public static readonly DependencyProperty AllowHorizontalSizingProperty =
            DependencyProperty.RegisterAttached("AllowHorizontalSizing", typeof(bool), typeof(LayoutControl), new PropertyMetadata(false));

        public static readonly DependencyProperty AllowVerticalSizingProperty =
            DependencyProperty.RegisterAttached("AllowVerticalSizing", typeof(bool), typeof(LayoutControl), new PropertyMetadata(false));

        /// <summary>
        /// The customization label is only stored here and is never shown, unlike DevExpress, which
        /// shows it for the item while the layout is customized.
        /// </summary>
        public static readonly DependencyProperty CustomizationLabelProperty =
            DependencyProperty.RegisterAttached("CustomizationLabel", typeof(object), typeof(LayoutControl));

        public static readonly DependencyProperty IsUserDefinedProperty =
            DependencyProperty.RegisterAttached("IsUserDefined", typeof(bool), typeof(LayoutControl), new PropertyMetadata(false));

        public static readonly DependencyProperty IsCustomizationProperty =
            DependencyProperty.Register(nameof(IsCustomization), typeof(bool), typeof(LayoutControl));

        public static readonly DependencyProperty AllowBringChildIntoViewProperty =
            DependencyProperty.Register(nameof(AllowBringChildIntoView), typeof(bool), typeof(LayoutControl), new PropertyMetadata(true));

        public LayoutControl()
        {
            AvailableItems = new ObservableCollectionCore<FrameworkElement>();
            Controller = new LayoutControlController();
        }

        public ObservableCollectionCore<FrameworkElement> AvailableItems { get; }

        public LayoutControlController Controller { get; }

        /// <summary>
        /// In this stub, turning this on only lets OnLayoutChanged raise ModelChanged and shows no
        /// customization UI, unlike DevExpress, where it lets the user move and edit the layout's
        /// items.
        /// </summary>
        public bool IsCustomization
        {
            get { return (bool)GetValue(IsCustomizationProperty); }
            set { SetValue(IsCustomizationProperty, value); }
        }

        public bool AllowBringChildIntoView
        {
            get { return (bool)GetValue(AllowBringChildIntoViewProperty); }
            set { SetValue(AllowBringChildIntoViewProperty, value); }
        }

        public event LayoutControlReadElementFromXMLEventHandler ReadElementFromXML;

        public event LayoutControlWriteElementToXMLEventHandler WriteElementToXML;

        /// <summary>
        /// In this stub the event is raised only through OnInitNewElement, which none of its own
        /// methods call, unlike DevExpress, which raises it for elements it makes while the layout
        /// is customized.
        /// </summary>
        public event LayoutControlInitNewElementEventHandler InitNewElement;

        public static bool GetAllowHorizontalSizing(DependencyObject element)
        {
            return (bool)element.GetValue(AllowHorizontalSizingProperty);
        }

        public static void SetAllowHorizontalSizing(DependencyObject element, bool value)
        {
            element.SetValue(AllowHorizontalSizingProperty, value);
        }

        public static bool GetAllowVerticalSizing(DependencyObject element)
        {
            return (bool)element.GetValue(AllowVerticalSizingProperty);
        }

        public static void SetAllowVerticalSizing(DependencyObject element, bool value)
        {
            element.SetValue(AllowVerticalSizingProperty, value);
        }

        public static object GetCustomizationLabel(DependencyObject element)
        {
            return element.GetValue(CustomizationLabelProperty);
        }

        public static void SetCustomizationLabel(DependencyObject element, object value)
        {
            element.SetValue(CustomizationLabelProperty, value);
        }

        public static bool GetIsUserDefined(DependencyObject element)
        {
            return (bool)element.GetValue(IsUserDefinedProperty);
        }

        public static void SetIsUserDefined(DependencyObject element, bool value)
        {
            element.SetValue(IsUserDefinedProperty, value);
        }

        /// <summary>Writes the layout: the root, its groups and items, then the available items.</summary>
        public void WriteToXML(XmlWriter xml)
        {
            xml.WriteStartElement(GetType().Name);
            WriteId(this, xml);
            xml.WriteAttributeString("Orientation", Orientation.ToString());
            OnWriteElementToXML(this, xml);

            foreach (var child in Children.OfType<FrameworkElement>())
            {
                WriteElement(child, xml);
            }

            xml.WriteStartElement(AvailableItemsElementName);

            foreach (var item in AvailableItems)
            {
                WriteElement(item, xml);
            }

            xml.WriteEndElement();
            xml.WriteEndElement();
        }

        /// <summary>
        /// Builds the layout from XML written by <see cref="WriteToXML"/>: groups are made anew, items
        /// are taken by their ID from the available items or the named elements.
        /// </summary>
        public void ReadFromXML(XmlReader xml)
        {
            xml.MoveToContent();

            if (xml.NodeType != XmlNodeType.Element)
            {
                return;
            }

            var orientation = xml.GetAttribute("Orientation");

            if (!string.IsNullOrEmpty(orientation))
            {
                Orientation = (Orientation)Enum.Parse(typeof(Orientation), orientation);
            }

            OnReadElementFromXML(this, xml);
            ReadChildren(this, xml);
        }

        protected virtual void OnReadElementFromXML(FrameworkElement element, XmlReader xml)
        {
            ReadElementFromXML?.Invoke(this, new LayoutControlReadElementFromXMLEventArgs(element, xml));
        }

        protected virtual void OnWriteElementToXML(FrameworkElement element, XmlWriter xml)
        {
            WriteElementToXML?.Invoke(this, new LayoutControlWriteElementToXMLEventArgs(element, xml));
        }

        protected virtual void OnInitNewElement(FrameworkElement element)
        {
            InitNewElement?.Invoke(this, new LayoutControlInitNewElementEventArgs(element));
        }

        internal void OnLayoutChanged()
        {
            if (IsCustomization)
            {
                Controller.OnModelChanged(this, new LayoutControlModelStructureChangedEventArgs());
            }
        }

        private void WriteElement(FrameworkElement element, XmlWriter xml)
        {
            var group = element as LayoutGroup;

            if (group != null)
            {
                xml.WriteStartElement(GroupElementName);
                WriteId(group, xml);
                xml.WriteAttributeString("Header", Convert.ToString(group.Header, CultureInfo.InvariantCulture));
                xml.WriteAttributeString("IsCollapsed", group.IsCollapsed.ToString());
                xml.WriteAttributeString("ItemSpace", group.ItemSpace.ToString(CultureInfo.InvariantCulture));
                xml.WriteAttributeString("Orientation", group.Orientation.ToString());
                xml.WriteAttributeString("View", group.View.ToString());
                xml.WriteAttributeString("Width", group.Width.ToString(CultureInfo.InvariantCulture));
                xml.WriteAttributeString("Height", group.Height.ToString(CultureInfo.InvariantCulture));
                OnWriteElementToXML(group, xml);

                foreach (var child in group.Children.OfType<FrameworkElement>())
                {
                    WriteElement(child, xml);
                }

                xml.WriteEndElement();
                return;
            }

            xml.WriteStartElement(ItemElementName);
            WriteId(element, xml);
            xml.WriteAttributeString("HorizontalAlignment", element.HorizontalAlignment.ToString());
            xml.WriteAttributeString("VerticalAlignment", element.VerticalAlignment.ToString());
            xml.WriteAttributeString("Width", element.Width.ToString(CultureInfo.InvariantCulture));
            xml.WriteAttributeString("Height", element.Height.ToString(CultureInfo.InvariantCulture));

            var item = element as LayoutItem;

            if (item != null)
            {
                xml.WriteAttributeString("Label", Convert.ToString(item.Label, CultureInfo.InvariantCulture));
            }

            OnWriteElementToXML(element, xml);
            xml.WriteEndElement();
        }

        private static void WriteId(FrameworkElement element, XmlWriter xml)
        {
            if (!string.IsNullOrEmpty(element.Name))
            {
                xml.WriteAttributeString("ID", element.Name);
            }
        }

        /// <summary>Reads the child elements of the element the reader is on, and leaves the reader after it.</summary>
        private void ReadChildren(Panel parent, XmlReader xml)
        {
            if (xml.IsEmptyElement)
            {
                xml.Read();
                return;
            }

            xml.Read();

            while (!xml.EOF && xml.NodeType != XmlNodeType.EndElement)
            {
                if (xml.NodeType != XmlNodeType.Element)
                {
                    xml.Read();
                    continue;
                }

                switch (xml.LocalName)
                {
                    case GroupElementName:
                        ReadGroup(parent, xml);
                        break;
                    case ItemElementName:
                        ReadItem(parent, xml);
                        break;
                    case AvailableItemsElementName:
                        ReadAvailableItems(xml);
                        break;
                    default:
                        xml.Skip();
                        break;
                }
            }

            xml.Read();
        }

        private void ReadGroup(Panel parent, XmlReader xml)
        {
            var group = new LayoutGroup();
            var id = xml.GetAttribute("ID");

            if (!string.IsNullOrEmpty(id))
            {
                group.Name = id;
            }

            var header = xml.GetAttribute("Header");

            if (header != null)
            {
                group.Header = header;
            }

            ReadEnum<LayoutGroupView>(xml, "View", value => group.View = value);
            ReadEnum<Orientation>(xml, "Orientation", value => group.Orientation = value);
            ReadDouble(xml, "ItemSpace", value => group.ItemSpace = value);
            ReadDouble(xml, "Width", value => group.Width = value);
            ReadDouble(xml, "Height", value => group.Height = value);

            var isCollapsed = xml.GetAttribute("IsCollapsed");

            if (!string.IsNullOrEmpty(isCollapsed))
            {
                group.IsCollapsed = bool.Parse(isCollapsed);
            }

            parent.Children.Add(group);
            OnReadElementFromXML(group, xml);
            ReadChildren(group, xml);
        }

        private void ReadItem(Panel parent, XmlReader xml)
        {
            var element = TakeElement(xml.GetAttribute("ID"));

            if (element == null)
            {
                xml.Skip();
                return;
            }

            ReadEnum<HorizontalAlignment>(xml, "HorizontalAlignment", value => element.HorizontalAlignment = value);
            ReadEnum<VerticalAlignment>(xml, "VerticalAlignment", value => element.VerticalAlignment = value);
            ReadDouble(xml, "Width", value => element.Width = value);
            ReadDouble(xml, "Height", value => element.Height = value);

            var item = element as LayoutItem;
            var label = xml.GetAttribute("Label");

            if (item != null && label != null)
            {
                item.Label = label;
            }

            parent.Children.Add(element);
            OnReadElementFromXML(element, xml);
            xml.Skip();
        }

        private void ReadAvailableItems(XmlReader xml)
        {
            if (xml.IsEmptyElement)
            {
                xml.Read();
                return;
            }

            xml.Read();

            while (!xml.EOF && xml.NodeType != XmlNodeType.EndElement)
            {
                if (xml.NodeType == XmlNodeType.Element && xml.LocalName == ItemElementName)
                {
                    var element = TakeElement(xml.GetAttribute("ID"));

                    if (element != null)
                    {
                        AvailableItems.Add(element);
                    }

                    xml.Skip();
                }
                else if (xml.NodeType == XmlNodeType.Element)
                {
                    xml.Skip();
                }
                else
                {
                    xml.Read();
                }
            }

            xml.Read();
        }

        /// <summary>Finds the element with the name and takes it from where it is (the available items or a panel).</summary>
        private FrameworkElement TakeElement(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            var element = AvailableItems.FirstOrDefault(item => item.Name == name) ?? FindName(name) as FrameworkElement;

            if (element == null)
            {
                return null;
            }

            AvailableItems.Remove(element);
            (element.Parent as Panel)?.Children.Remove(element);
            return element;
        }

        private static void ReadEnum<T>(XmlReader xml, string attribute, Action<T> set) where T : struct
        {
            var text = xml.GetAttribute(attribute);
            T value;

            if (!string.IsNullOrEmpty(text) && Enum.TryParse(text, out value))
            {
                set(value);
            }
        }

        private static void ReadDouble(XmlReader xml, string attribute, Action<double> set)
        {
            var text = xml.GetAttribute(attribute);
            double value;

            if (!string.IsNullOrEmpty(text) && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                set(value);
            }
        }
    }
}
