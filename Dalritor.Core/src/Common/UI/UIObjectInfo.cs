/*
 * Supplies display data for any object: captions, description, category, icon and hotkeys.
 * UIObjectInfo is both the plain carrier of that data and the static entry point. GetInfo returns
 * the object's own IUIObjectInfo, otherwise asks the provider named by the
 * UIObjectInfoProviderAttribute on its type, and otherwise falls back to ToString. Providers come
 * in through Initialize, which must run before a lookup on an attributed type reaches GetProvider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.Common.UI
{
    public class UIObjectInfo : IRawImageUIObjectInfo, IUIObjectInfo
    {
        /// <summary>
        /// Provider instances set by Initialize and shared by all lookups; each is matched to an
        /// attribute by its exact runtime type.
        /// </summary>
        private static IEnumerable<UIObjectInfoProvider> _providerInstances;

        #region Конструкторы

        public UIObjectInfo(System.Windows.Media.ImageSource icon, string caption)
            : this(icon, caption, caption, caption) { }

        /// <summary>
        /// The short forms reuse the caption as the full caption and the description.
        /// </summary>
        public UIObjectInfo(int? iconId, string caption)
            : this(iconId, caption, caption, caption) { }

        /// <summary>
        /// Chains with a null icon and then sets IconId, so an info built by these constructors
        /// carries at most one of an image or an id.
        /// </summary>
        public UIObjectInfo(int? iconId, string caption, string fullCaption, string description,
                                    string category = "", string hotkeys = "")
            : this((System.Windows.Media.ImageSource)null, caption, fullCaption, description, category, hotkeys)
        {
            IconId = iconId;
        }      

        public UIObjectInfo(System.Windows.Media.ImageSource icon, string caption, string fullCaption, string description,
                                    string category = "", string hotkeys = "")
        {
            Caption = caption;
            FullCaption = fullCaption;
            Description = description;
            Category = category;
            Icon = icon;
            Hotkeys = hotkeys;
        }

        #endregion

        #region IUIObjectInfo Members

        public string Caption { get; private set; }

        public string FullCaption { get; private set; }

        public string Description { get; private set; }

        public string Category { get; private set; }

        public System.Windows.Media.ImageSource Icon { get; private set; }

        public int? IconId { get; private set; }
        public string Hotkeys { get; private set; }

        #endregion

        #region Инициализация и получение провайдера объекта
        
        public static bool HasInfo(object obj)
        {
            return obj != null && (obj is IUIObjectInfo || GetProvider(obj.GetType()) != null);
        }

        /// <summary>
        /// Reads the provider attribute from the type. A provider is returned only if the attribute
        /// names a subclass of UIObjectInfoProvider and an instance of exactly that class was
        /// registered; otherwise the result is null.
        /// </summary>
        private static UIObjectInfoProvider GetProvider(Type @type)
        {
            var result = default(UIObjectInfoProvider);
            if (type != null)
            {
                var att = type.GetCustomAttribute<UIObjectInfoProviderAttribute>(true);
                result = att != null && att.ProviderType.IsSubclassOf(typeof(UIObjectInfoProvider))
                    ? _providerInstances.FirstOrDefault(p => p.GetType() == att.ProviderType) : null;
            }
            return result;
        }

        public static void Initialize(IEnumerable<UIObjectInfoProvider> uiObjectInfoProviders)
        {
            _providerInstances = uiObjectInfoProviders;
        }

        #endregion

        #region Методы получения информации об объекте

        /// <summary>
        /// The order is: the object's own info, then a non-null answer from a provider, then a new
        /// info captioned with ToString. A null object gives the shared Null instance.
        /// </summary>
        public static IUIObjectInfo GetInfo(object obj)
        {
            if (obj is IUIObjectInfo) return obj as IUIObjectInfo;
            if (obj != null)
            {
                var prov = GetProvider(obj.GetType());
                if (prov != null)
                {
                    var res = prov.GetInfo(obj);
                    if (res != null) return res;
                }
            }
            return obj == null ? Null : new UIObjectInfo((int?)null, obj.ToString());
        }

        /// <summary>
        /// Always returns false; obj is never read.
        /// </summary>
        public static bool GetCheckedState(object obj)
        {
            return false;
        }

        #endregion

        public static UIObjectInfo Null { get; } = new UIObjectInfo((int?)null, "<null>");
    }

    public abstract class UIObjectInfoProvider
    {
        public abstract IUIObjectInfo GetInfo(object obj);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class UIObjectInfoProviderAttribute : Attribute
    {
        /// <summary>
        /// Keeps the provider's assembly-qualified name and resolves it on each read of
        /// ProviderType; Type.GetType returns null when that name cannot be loaded.
        /// </summary>
        private readonly string _providerTypeName;

        public UIObjectInfoProviderAttribute(Type providerType)
        {
            _providerTypeName = providerType.AssemblyQualifiedName;
        }

        public Type ProviderType
        {
            get { return Type.GetType(_providerTypeName); }
        }
    }
}
