/*
 * Holds the signed-in user's site and identity values and turns them into dictionaries of request
 * parameters. Each call builds a new Dictionary keyed by fixed strings, with values taken from the
 * properties at call time, nulls included. The first method puts UserRole under both UserType and
 * UserRole and adds a DocTitle key holding UserType. The second puts UserRole under UserType and
 * UserType under UserRole, and it has no DocTitle key.
 */
using System.Collections.Generic;

namespace MELVILIN.Models
{
    public class UserInfoData
    {
        public string LinkUrl { get; set; }

        public string UserLoginName { get; set; }

        public string UserPassword { get; set; }

        public string SiteUrl { get; set; }

        public string CivilID { get; set; }

        public string ClassName { get; set; }

        public string SubjectName { get; set; }

        public string userSID { get; set; }

        public string UserType { get; set; }

        public string UserRole { get; set; }

       
        public Dictionary<string, object> GetUserInfoAsDictionaryForCallingApi()
        {
            // Add throws on a duplicate key; every key here is a different literal, so adding a
            // repeated key would be the only way to make it throw.
            Dictionary<string, object> dictionary = new Dictionary<string, object>();

            dictionary.Add("LinkUrl", LinkUrl);

            dictionary.Add("UserLoginName", UserLoginName);

            dictionary.Add("UserPassword", UserPassword);

            dictionary.Add("SiteUrl", SiteUrl);

            dictionary.Add("CivilID", CivilID);

            dictionary.Add("userSID", userSID);

            dictionary.Add("UserType", UserRole);

            dictionary.Add("UserRole", UserRole);

            dictionary.Add("ClassName", ClassName);

            dictionary.Add("SubjectName", SubjectName);

            dictionary.Add("DocTitle", UserType);


            // Example: with UserRole "r" and UserType "t", this returns UserType "r", UserRole "r"
            // and DocTitle "t".
            return dictionary;
        }

        public Dictionary<string, object> GetUserInfoAsDictionaryForCallingApiWithUserType()
        {
            Dictionary<string, object> dictionary = new Dictionary<string, object>();

            dictionary.Add("LinkUrl", LinkUrl);

            dictionary.Add("UserLoginName", UserLoginName);

            dictionary.Add("UserPassword", UserPassword);

            dictionary.Add("SiteUrl", SiteUrl);

            dictionary.Add("CivilID", CivilID);

            dictionary.Add("userSID", userSID);

            dictionary.Add("UserType", UserRole);

            // With UserRole "r" and UserType "t", this gives UserType "r" and UserRole "t".
            dictionary.Add("UserRole", UserType);

            dictionary.Add("ClassName", ClassName);

            dictionary.Add("SubjectName", SubjectName);

            return dictionary;
        }
    }
}
