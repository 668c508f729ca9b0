using System;

namespace PoINT.Net
{
    /// <summary>
    /// The object defining a user's permission set.
    /// </summary>
    [Serializable()]
    public class UserPermissions
    {
        /// <summary>
        /// All three values start at 0 until they are set.
        /// </summary>
        private UInt32 m_ownPermissions;
        private UInt32 m_alienPermissions;
        private UInt32 m_limit;

        /// <summary>
        /// Gets or sets a bit mask for the owner's permission set.
        /// </summary>
        public UInt32 OwnerPermissions
        {
            get { return m_ownPermissions; }
            set { m_ownPermissions = value; }
        }

        /// <summary>
        /// Gets or sets a bit mask for the alien's permission set.
        /// </summary>
        public UInt32 AlienPermissions
        {
            get { return m_alienPermissions; }
            set { m_alienPermissions = value; }
        }

        /// <summary>
        /// Gets or sets the user's print job limit.
        /// </summary>
        public UInt32 Limit
        {
            get { return m_limit; }
            set { m_limit = value; }
        }

        /// <summary>
        /// Nothing is set here, so a new instance has empty permission masks and a limit of 0.
        /// </summary>
        public UserPermissions()
        {
        }
    }
}
