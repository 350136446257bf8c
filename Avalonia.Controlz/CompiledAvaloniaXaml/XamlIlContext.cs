/*
 * Supplies the services a markup extension asks for while a theme tree is being built. Context
 * answers its four provider interfaces and the name scope itself. Otherwise it falls back to its
 * static providers and then to the parent provider, so lookups climb outward from the current
 * build. Callers push the object under construction before providing a value and pop it
 * afterwards; the top of that stack is what TargetObject and Instance report. XamlIlHelpers and
 * SharedServiceInstances hold fixed values that every build shares.
 */
namespace CompiledAvaloniaXaml
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using global::Avalonia.Controls;
    using global::Avalonia.Markup.Xaml;
    using global::Avalonia.Markup.Xaml.XamlIl.Runtime;
    using global::Avalonia.Styling;

    /// <summary>The runtime context that the compiled themes create while they build.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static class XamlIlContext
    {
        /// <summary>
        /// The service provider of one build: parent stack, root object, provide-value target and
        /// name scope, then its static providers and its parent provider.
        /// </summary>
        public class Context<TTarget> : ITypeDescriptorContext, IAvaloniaXamlIlParentStackProvider, IRootObjectProvider, IProvideValueTarget
        {
            private readonly IServiceProvider m_parent;
            private readonly object[] m_staticProviders;
            /// <summary>
            /// Objects are pushed in build order, so the last entry is the innermost object.
            /// </summary>
            private readonly List<object> m_parents = new();

            public Context(IServiceProvider parent, object[] staticProviders, string baseUri)
            {
                this.m_parent = parent;
                // A null list becomes empty, so GetService can search it without a check. The name
                // scope is the parent's if it offers one; otherwise it is a fresh scope private to
                // this build.
                this.m_staticProviders = staticProviders ?? [];
                this.AvaloniaNameScope = parent?.GetService(typeof(INameScope)) as INameScope ?? new NameScope();
            }

            public TTarget RootObject { get; set; }

            public object IntermediateRoot { get; set; }

            /// <summary>The property whose value a markup extension is providing.</summary>
            public object ProvideTargetProperty { get; set; }

            public INameScope AvaloniaNameScope { get; }

            /// <summary>The objects being built, innermost first, then those of the parent provider.</summary>
            public IEnumerable<object> Parents
            {
                get
                {
                    // With no parent, or a parent without a parent stack, only the local stack is
                    // returned. The local list is reversed because it is stored outermost first.
                    var outer = (this.m_parent?.GetService(typeof(IAvaloniaXamlIlParentStackProvider)) as IAvaloniaXamlIlParentStackProvider)?.Parents ?? [];
                    return Enumerable.Reverse(this.m_parents).Concat(outer);
                }
            }

            object IRootObjectProvider.RootObject => this.RootObject;

            object IRootObjectProvider.IntermediateRootObject => this.IntermediateRoot;

            /// <summary>
            /// Null when nothing is pushed.
            /// </summary>
            object IProvideValueTarget.TargetObject => this.m_parents.LastOrDefault();

            object IProvideValueTarget.TargetProperty => this.ProvideTargetProperty;

            IContainer ITypeDescriptorContext.Container => null;

            object ITypeDescriptorContext.Instance => this.m_parents.LastOrDefault();

            PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor => null;

            public void PushParent(object parent) => this.m_parents.Add(parent);

            /// <summary>
            /// Must pair with an earlier PushParent, because on an empty stack RemoveAt(-1) throws.
            /// </summary>
            public void PopParent() => this.m_parents.RemoveAt(this.m_parents.Count - 1);

            public object GetService(Type serviceType)
            {
                if (serviceType == typeof(IAvaloniaXamlIlParentStackProvider)
                    || serviceType == typeof(IRootObjectProvider)
                    || serviceType == typeof(IProvideValueTarget)
                    || serviceType == typeof(ITypeDescriptorContext))
                {
                    return this;
                }

                if (serviceType == typeof(INameScope))
                {
                    return this.AvaloniaNameScope;
                }

                // The first static provider of the requested type wins. The parent is asked only
                // when none matches, and the result is null when there is no parent.
                return this.m_staticProviders.FirstOrDefault(serviceType.IsInstanceOfType)
                    ?? this.m_parent?.GetService(serviceType);
            }

            bool ITypeDescriptorContext.OnComponentChanging() => false;

            void ITypeDescriptorContext.OnComponentChanged()
            {
            }
        }
    }

    /// <summary>Values that the compiled themes ask for.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static class XamlIlHelpers
    {
        /// <summary>
        /// The PropertyInfo of Setter.Value, looked up once.
        /// </summary>
        private static readonly object SetterValue = typeof(Setter).GetProperty(nameof(Setter.Value));

        /// <summary>The target of a markup extension given to a style setter: its Value property.</summary>
        public static object GetProvideTargetProperty() => SetterValue;
    }

    /// <summary>The static provider of the themes: the XML namespaces they were written in.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class SharedServiceInstances : IAvaloniaXamlIlXmlNamespaceInfoProvider
    {
        public static readonly SharedServiceInstances Singleton = new();

        /// <summary>
        /// The empty prefix maps to Avalonia.Controls, and the controlz prefix maps to this
        /// library's controls namespace.
        /// </summary>
        public IReadOnlyDictionary<string, IReadOnlyList<AvaloniaXamlIlXmlNamespaceInfo>> XmlNamespaces { get; } =
            new Dictionary<string, IReadOnlyList<AvaloniaXamlIlXmlNamespaceInfo>>
            {
                [string.Empty] = [new AvaloniaXamlIlXmlNamespaceInfo { ClrNamespace = "Avalonia.Controls", ClrAssemblyName = "Avalonia.Controls" }],
                ["controlz"] = [new AvaloniaXamlIlXmlNamespaceInfo { ClrNamespace = "Avalonia.Controlz.Controls", ClrAssemblyName = "Avalonia.Controlz" }],
            };
    }
}
