/*
 * Base class for the view models. It raises PropertyChanged for a named property, offers a
 * debug-only check that a property name exists, and routes Dispose to an overridable OnDispose
 * hook.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace TTM.Base.ViewModels
{
    [Serializable]
    public abstract class ViewModelBase : INotifyPropertyChanged, IDisposable
    {
        [XmlIgnore]
        public virtual string Id { get; protected set; }

        [XmlIgnore]
        public virtual string DisplayName { get; protected set; }

        #region Debugging Aides

        /// <summary>
        /// Because of Conditional("DEBUG"), calls to this method are removed from builds compiled
        /// without the DEBUG symbol.
        /// </summary>
        [Conditional("DEBUG"), DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            if (!string.IsNullOrEmpty(propertyName) && TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                var msg = "Invalid property name: " + propertyName;

                // The private setter keeps this false unless a subclass overrides the getter, so
                // by default an unknown name is only noticed and ignored.
                if (ThrowOnInvalidPropertyName)
                {
                    throw new Exception(msg);
                }
            }
        }

        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Reading the delegate into a local first keeps the null check and the call on the
            // same delegate, even if a handler is removed in between.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        #endregion

        public void Dispose()
        {
            OnDispose();
        }

        protected virtual void OnDispose()
        {
        }
    }
}
