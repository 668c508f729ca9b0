/*
 * Generic EventArgs that wraps one value of type T; the constructor rejects null, so CustomObject
 * is never null for a reference type.
 */
using System;

namespace PoINT.ClusterSvc.Core
{
    internal class CustomEventArgs<T> : EventArgs
    {
        #region Members
        private T _customObject = default(T);
        #endregion // Members

        #region Constructor
        public CustomEventArgs(T customObject)
        {
            // For a non-nullable value type T this comparison is always false, so any value,
            // including default, is accepted.
            if (customObject == null)
            {
                throw new ArgumentNullException("customObject");
            }
            _customObject = customObject;
        }
        #endregion // Constructor

        #region Internal Properties
        internal T CustomObject
        {
            get { return _customObject; }
        }
        #endregion // Internal Properties
    }
}
