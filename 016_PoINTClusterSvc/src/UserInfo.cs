/*
 * Holds a user's security identifier together with two rights flag sets, own and alien, and is
 * marked serializable. The identifier is kept as its string form and rebuilt on each read, so the
 * object itself carries only a string and two enum values.
 */
using System;
using System.Security.Principal;

namespace PoINT.ClusterSvc
{
    [Serializable]
    public class UserInfo
    {
        private string _securityIdentifier;
        private UserRights _ownRights;
        private UserRights _alienRights;

        public UserInfo(SecurityIdentifier securityIdentifier)
        {
            // Both constructors reject a null identifier before reading its Value.
            if(securityIdentifier == null)
            {
                throw new ArgumentNullException("securityIdentifier");
            }

            _securityIdentifier = securityIdentifier.Value;
            // The one-argument form starts with no rights in either set.
            _ownRights = UserRights.NotSet;
            _alienRights = UserRights.NotSet;
        }

        public UserInfo(SecurityIdentifier securityIdentifier, UserRights ownRights, UserRights alienRights)
        {
            if (securityIdentifier == null)
            {
                throw new ArgumentNullException("securityIdentifier");
            }

            _securityIdentifier = securityIdentifier.Value;
            _ownRights = ownRights;
            _alienRights = alienRights;
        }

        public SecurityIdentifier SecurityIdentifier
        {
           get 
           {
               // Each read parses the stored string into a new SecurityIdentifier instance.
               return new SecurityIdentifier(_securityIdentifier);
           }
        }

        public UserRights OwnRights
        {
            get { return _ownRights; }
            set { _ownRights = value; }
        }

        public UserRights AlienRights
        {
            get { return _alienRights; }
            set { _alienRights = value; }
        }
    }
}
