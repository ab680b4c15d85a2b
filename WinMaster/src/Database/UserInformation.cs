/*
 * Stores one user's name, access level, hash and salt as a serializable record. The class keeps
 * these values only, and computing or checking a hash against the salt is left to its callers.
 */
namespace WinMaster.Database
{
    using System;
    using WinMaster.Security;

    [Serializable]
    public class UserInformation
    {
        private StarterAccess accessLevel;
        /// <summary>
        /// This class never creates or compares the stored hash and salt strings, and both stay
        /// null until they are set.
        /// </summary>
        private string hash;
        private string salt;
        private string userName;

        public StarterAccess UserAccessLevel
        {
            get
            {
                return this.accessLevel;
            }
            set
            {
                this.accessLevel = value;
            }
        }

        public string Hash
        {
            get
            {
                return this.hash;
            }
            set
            {
                this.hash = value;
            }
        }

        public string Salt
        {
            get
            {
                return this.salt;
            }
            set
            {
                this.salt = value;
            }
        }

        public string UserName
        {
            get
            {
                return this.userName;
            }
            set
            {
                this.userName = value;
            }
        }
    }
}
