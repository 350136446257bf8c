/*
 * Gives view models a ReactiveUI activator, an optional logger and a localized text lookup keyed
 * by the view model's runtime type name.
 */
using NLog;

using ReactiveUI;

namespace USBHIDConfig.Core.ViewModels
{
    public class BaseViewModel : ReactiveObject, IActivatableView
    {
        public ViewModelActivator Activator { get; } = new ViewModelActivator();

        public BaseViewModel() { }

        protected BaseViewModel(ILogger logger) => Logger = logger;
        protected ILogger Logger { get; }

        /// <summary>
        /// A new lookup object is made on every read, with an empty namespace and the runtime type
        /// name, so each subclass gets keys prefixed with its own name.
        /// </summary>
        public I18NString TextSource { get => new I18NString(string.Empty, GetType().Name); }
    }

    public class I18NString
    {
        private readonly string m_name;
        private readonly string m_namespace;

        public I18NString(string objNamespace, string name)
        {
            this.m_namespace = objNamespace;
            this.m_name = name;
        }

        /// <summary>
        /// Prefixes are added inner first: name "MainViewModel" and key "Title" give
        /// "MainViewModel.Title". A namespace would go before that. A missing resource yields null.
        /// </summary>
        public string GetText(string key)
        {
            string searchKey = key;

            if (!string.IsNullOrEmpty(m_name))
            {
                searchKey = m_name + "." + searchKey;
            }
            if (!string.IsNullOrEmpty(m_namespace))
            {
                searchKey = m_namespace + "." + searchKey;
            }
            return USBHIDConfig.Core.i18n.Strings.ResourceManager?.GetString(
                searchKey,
                System.Globalization.CultureInfo.CurrentUICulture
            );
        }
    }
}
