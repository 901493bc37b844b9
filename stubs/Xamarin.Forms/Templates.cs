// Stand-in for Xamarin.Forms' templates: ElementTemplate, DataTemplate (with template bindings/values), DataTemplateSelector and ControlTemplate.
using System;
using System.Collections.Generic;

namespace Xamarin.Forms
{
    public interface IDataTemplate
    {
        Func<object> LoadTemplate { get; set; }
    }

    public class ElementTemplate : IDataTemplate
    {
        internal ElementTemplate()
        {
        }

        internal ElementTemplate(Type type)
            : this(() => Activator.CreateInstance(type ?? throw new ArgumentNullException(nameof(type))))
        {
        }

        internal ElementTemplate(Func<object> loadTemplate)
        {
            LoadTemplate = loadTemplate ?? throw new ArgumentNullException(nameof(loadTemplate));
        }

        public Func<object> LoadTemplate { get; set; }

        public object CreateContent()
        {
            if (LoadTemplate == null)
            {
                throw new InvalidOperationException("LoadTemplate should not be null");
            }

            if (this is DataTemplateSelector)
            {
                throw new InvalidOperationException("Cannot call CreateContent directly on a DataTemplateSelector");
            }

            var content = LoadTemplate();
            OnContentCreated(content);
            return content;
        }

        internal virtual void OnContentCreated(object content)
        {
        }
    }

    public class DataTemplate : ElementTemplate
    {
        public DataTemplate()
        {
        }

        public DataTemplate(Type type)
            : base(type)
        {
        }

        public DataTemplate(Func<object> loadTemplate)
            : base(loadTemplate)
        {
        }

        public IDictionary<BindableProperty, BindingBase> Bindings { get; } = new Dictionary<BindableProperty, BindingBase>();

        public IDictionary<BindableProperty, object> Values { get; } = new Dictionary<BindableProperty, object>();

        public void SetBinding(BindableProperty property, BindingBase binding)
        {
            if (property == null)
            {
                throw new ArgumentNullException(nameof(property));
            }

            Values.Remove(property);
            Bindings[property] = binding ?? throw new ArgumentNullException(nameof(binding));
        }

        public void SetValue(BindableProperty property, object value)
        {
            if (property == null)
            {
                throw new ArgumentNullException(nameof(property));
            }

            Bindings.Remove(property);
            Values[property] = value;
        }

        internal override void OnContentCreated(object content)
        {
            if (content is BindableObject bindable)
            {
                foreach (var pair in Values)
                {
                    bindable.SetValue(pair.Key, pair.Value);
                }

                foreach (var pair in Bindings)
                {
                    bindable.SetBinding(pair.Key, pair.Value.Clone());
                }
            }
        }
    }

    public abstract class DataTemplateSelector : DataTemplate
    {
        /// <summary>
        /// Unlike Xamarin.Forms, this stub does not cache the chosen template per item type when
        /// the container is a ListView using RecycleElementAndDataTemplate caching.
        /// OnSelectTemplate runs on every call.
        /// </summary>
        public DataTemplate SelectTemplate(object item, BindableObject container)
        {
            var template = OnSelectTemplate(item, container);
            if (template is DataTemplateSelector)
            {
                throw new NotSupportedException("DataTemplateSelector.OnSelectTemplate must not return another DataTemplateSelector");
            }

            return template;
        }

        protected abstract DataTemplate OnSelectTemplate(object item, BindableObject container);
    }

    public class ControlTemplate : ElementTemplate
    {
        public ControlTemplate()
        {
        }

        public ControlTemplate(Type type)
            : base(type)
        {
        }

        public ControlTemplate(Func<object> createTemplate)
            : base(createTemplate)
        {
        }
    }
}
