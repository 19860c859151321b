/*
 * Base for bindable objects: CheckPropertyChanged stores a new value into the caller's backing
 * field and raises PropertyChanged only when the value really differs.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Velneto.RISr2.DataWindow.DataWindowBase.ControllerBase
{
    [DataContract]
    public abstract class NotifyProperyChangedBase : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Protected Methods

        /// <summary>
        /// Returns false when both values are null or equal. Otherwise it writes newValue into the
        /// caller's field through the ref parameter, raises the event and returns true.
        /// </summary>
        protected bool CheckPropertyChanged<T>(string propertyName, ref T oldValue, ref T newValue)
        {
            if (null == oldValue && null == newValue)
            {
                return false;
            }

            if ((null != oldValue || null == newValue) && oldValue.Equals(newValue))
            {
                return false;
            }

            oldValue = newValue;
            this.FirePropertyChanged(propertyName);
            return true;
        }

        protected void FirePropertyChanged(string propertyName)
        {
            // Checking for subscribers first keeps raising the event with no handlers from
            // throwing.
            if (null != this.PropertyChanged)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
