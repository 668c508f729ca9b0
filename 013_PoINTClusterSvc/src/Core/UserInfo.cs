/*
 * Wraps a PoINT.ClusterSvc.UserInfo record and presents each permission as a bool property. Each
 * getter masks either OwnRights or AlienRights with one UserRights flag. Only the own-rights
 * properties have setters, and they route through ModifyFlag to change a single bit on the wrapped
 * record. The alien-rights properties are read-only here. InfoObject hands the wrapped record back
 * to UserManagement, which stores it and persists its raw rights.
 */
using System;
using System.Security.Principal;

namespace PoINT.ClusterSvc.Core
{
    /// <summary>
    /// Very easy object wrapper for UserInfo member. Provides easy Can[Own]* properties
    /// to test against various actions
    /// </summary>
    internal class UserInfo
    {
        /// <summary>
        /// Never null once construction succeeds, so every property below dereferences it without a
        /// check.
        /// </summary>
        private PoINT.ClusterSvc.UserInfo _userInfo = null;
        public UserInfo(PoINT.ClusterSvc.UserInfo userInfo)
        {
            // Rejecting null here is what lets all the wrapper properties skip their own null
            // checks.
            if (userInfo == null)
                throw new ArgumentNullException("userInfo");
            _userInfo = userInfo;
        }

        #region  Wrapper Methods
        public SecurityIdentifier SecurityIdentifier
        {
            get { return _userInfo.SecurityIdentifier; }
        }

        public bool CanConnect
        {
            // The bit test is nonzero only when Connect is present; for example, OwnRights =
            // Connect | Start gives true, while OwnRights = Add gives false.
            get { return ((int)_userInfo.OwnRights & (int)UserRights.Connect) != 0; }
            set
            {
                this.ModifyFlag(value, UserRights.Connect);
            }
        }

        public bool CanAdd
        {
            get { return ((int)_userInfo.OwnRights & (int)UserRights.Add) != 0; }
            set
            {
                this.ModifyFlag(value, UserRights.Add);
            }
        }

        public bool CanDelete
        {
            get { return ((int)_userInfo.OwnRights & (int)UserRights.Delete) != 0; }
            set
            {
                this.ModifyFlag(value, UserRights.Delete);
            }
        }

        /// <summary>
        /// The alien variants read AlienRights instead of OwnRights and offer no setter, so alien
        /// rights cannot be changed through this wrapper.
        /// </summary>
        public bool CanDeleteAlien
        {
            get { return ((int)_userInfo.AlienRights & (int)UserRights.Delete) != 0; }
        }

        public bool CanModify
        {
            get { return ((int)_userInfo.OwnRights & (int)UserRights.Modify) != 0; }
            set
            {
                this.ModifyFlag(value, UserRights.Modify);
            }
        }

        public bool CanModifyAlien
        {
            get { return ((int)_userInfo.AlienRights & (int)UserRights.Modify) != 0; }
        }

        public bool CanStart
        {
            get { return ((int)_userInfo.OwnRights & (int)UserRights.Start) != 0; }
            set
            {
                this.ModifyFlag(value, UserRights.Start);
            }
        }

        public bool CanStartAlien
        {
            get { return ((int)_userInfo.AlienRights & (int)UserRights.Start) != 0; }
        }

        public bool CanStop
        {
            get { return ((int)_userInfo.OwnRights & (int)UserRights.Stop) != 0; }
            set
            {
                this.ModifyFlag(value, UserRights.Stop);
            }
        }

        public bool CanStopAlien
        {
            get { return ((int)_userInfo.AlienRights & (int)UserRights.Stop) != 0; }
        }

        /// <summary>
        /// Setting ORs the flag in and clearing ANDs with its complement, so other bits stay
        /// untouched; for example, OwnRights = Connect | Add with Add cleared leaves Connect.
        /// </summary>
        private void ModifyFlag(bool bSet, UserRights rights)
        {
            if (bSet)
                _userInfo.OwnRights |= rights;
            else
                _userInfo.OwnRights &= ~rights;
        }
        #endregion

        #region Special
        /// <summary>
        /// Lets UserManagement store the wrapped record in its dictionary and read its raw
        /// OwnRights and AlienRights when writing the configuration.
        /// </summary>
        internal PoINT.ClusterSvc.UserInfo InfoObject
        {
            get { return _userInfo; }
        }
        #endregion
    }
}
