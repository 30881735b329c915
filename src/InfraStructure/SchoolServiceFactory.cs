/*
 * Builds SchoolServices instances whose UserInfobj is filled from the userInfo of a
 * StudentSetting. The two overloads run the same field-by-field copy. One of them also passes a
 * caller-supplied HttpClient to the service's constructor. Because each field is assigned
 * separately, reassigning a field on stdSettings.userInfo afterwards does not change the service's
 * copy. Any field added to or dropped from the copy has to be changed in both overloads to keep
 * them matching.
 */
namespace MELVILIN.InfraStructure
{
    using MELVILIN.Models;
    using MELVILIN.Services;
    using System.Net.Http;

    public class SchoolServiceFactory
    {
        /// <summary>
        /// Get  SchoolService object
        /// </summary>
        /// <returns>The school service.</returns>
        public static SchoolServices GetSchoolService(StudentSetting stdSettings)
        {
            // The assignments below write straight into UserInfobj, so they rely on the
            // constructor having created it. A null stdSettings or userInfo throws
            // NullReferenceException here.
            SchoolServices schoolservice = new SchoolServices();
            schoolservice.UserInfobj.CivilID = stdSettings.userInfo.CivilID;
            schoolservice.UserInfobj.ClassName = stdSettings.userInfo.ClassName;
            schoolservice.UserInfobj.LinkUrl = stdSettings.userInfo.LinkUrl;
            schoolservice.UserInfobj.SiteUrl = stdSettings.userInfo.SiteUrl;
            schoolservice.UserInfobj.SubjectName = stdSettings.userInfo.SubjectName;
            schoolservice.UserInfobj.UserLoginName = stdSettings.userInfo.UserLoginName;
            schoolservice.UserInfobj.UserPassword = stdSettings.userInfo.UserPassword;
            schoolservice.UserInfobj.UserRole = stdSettings.userInfo.UserRole;
            schoolservice.UserInfobj.userSID = stdSettings.userInfo.userSID;
            // UserType is filled from UserRole, so both end up with the same value.
            schoolservice.UserInfobj.UserType = stdSettings.userInfo.UserRole;
            schoolservice.UserInfobj.ClassName = stdSettings.userInfo.ClassName;
            return schoolservice;
        }

        /// <summary>
        /// Get  SchoolService object wth HttpClient
        /// </summary>
        /// <returns>The school service.</returns>
        public static SchoolServices GetSchoolService(StudentSetting stdSettings, HttpClient client)
        {
            // This does the same copy as the overload above. The only difference is that the
            // caller's HttpClient is handed to the SchoolServices constructor.
            SchoolServices schoolservice = new SchoolServices(client);
            schoolservice.UserInfobj.CivilID = stdSettings.userInfo.CivilID;
            schoolservice.UserInfobj.ClassName = stdSettings.userInfo.ClassName;
            schoolservice.UserInfobj.LinkUrl = stdSettings.userInfo.LinkUrl;
            schoolservice.UserInfobj.SiteUrl = stdSettings.userInfo.SiteUrl;
            schoolservice.UserInfobj.SubjectName = stdSettings.userInfo.SubjectName;
            schoolservice.UserInfobj.UserLoginName = stdSettings.userInfo.UserLoginName;
            schoolservice.UserInfobj.UserPassword = stdSettings.userInfo.UserPassword;
            schoolservice.UserInfobj.UserRole = stdSettings.userInfo.UserRole;
            schoolservice.UserInfobj.userSID = stdSettings.userInfo.userSID;
            schoolservice.UserInfobj.UserType = stdSettings.userInfo.UserRole;
            schoolservice.UserInfobj.ClassName = stdSettings.userInfo.ClassName;
            return schoolservice;
        }
    }
}
