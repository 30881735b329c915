using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MELVILIN.Converters;
using MELVILIN.InfraStructure;
using MELVILIN.Models;
using MELVILIN.Services;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MELVILIN.Tests
{
    /// <summary>The code below the views: the per-user cache, the service's request keys, the helpers.</summary>
    public class InfrastructureTests
    {
        [Fact]
        public async Task Cache_keeps_users_apart_and_answers_default_for_a_missing_key()
        {
            // The two caches differ only in the user name given to the constructor but share the
            // key "marks"; the asserts below require each to read back only its own list.
            var first = new Cache("user-a");
            var second = new Cache("user-b");
            await first.InsertObject("marks", new List<string> { "a" });
            await second.InsertObject("marks", new List<string> { "b" });

            Assert.Equal("a", (await first.GetObject<List<string>>("marks")).Single());
            Assert.Equal("b", (await second.GetObject<List<string>>("marks")).Single());
            // A key that was never inserted must give null, the default for List<string>, rather
            // than throw.
            Assert.Null(await first.GetObject<List<string>>("never-stored"));

            // Removing "marks" from the first cache must leave the second cache's "marks" in
            // place, so removal is also scoped by user.
            await first.RemoveObject("marks");
            Assert.Null(await first.GetObject<List<string>>("marks"));
            Assert.Equal("b", (await second.GetObject<List<string>>("marks")).Single());
        }

        /// <summary>
        /// Plays the server: it keeps the path and JSON body of the last request and always answers
        /// 200 with an envelope whose Status is "Success" and whose Response holds one item, which
        /// the service has to unwrap into a list.
        /// </summary>
        class Recorder : HttpMessageHandler
        {
            public string Path;
            public JObject Body;
            protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                Path = request.RequestUri.AbsolutePath;
                // The body is parsed as a JSON object, so the service is expected to post JSON
                // rather than a form.
                Body = JObject.Parse(await request.Content.ReadAsStringAsync());
                return new HttpResponseMessage(HttpStatusCode.OK)
                {
                    Content = new StringContent("{\"Status\":\"Success\",\"Response\":[{\"Title\":\"t\",\"Description\":\"d\",\"Modified\":\"m\"}]}", Encoding.UTF8, "application/json")
                };
            }
        }

        [Fact]
        public async Task SchoolServices_sends_the_user_under_the_api_keys_and_reads_the_envelope()
        {
            var recorder = new Recorder();
            var setting = new StudentSetting
            {
                userInfo = new UserInfoData { CivilID = "281", ClassName = "10_2", UserLoginName = "u", UserPassword = "p", UserRole = "Student", UserType = "DepartmentHead", userSID = "7", SubjectName = "Math", LinkUrl = "l", SiteUrl = "s" }
            };
            var service = SchoolServiceFactory.GetSchoolService(setting, new HttpClient(recorder) { BaseAddress = new Uri("http://school.test") });

            var list = await service.GetSchoolAnnouncements();

            Assert.Equal("t", list.Single().Title);
            // Asking for announcements posts to /getSchoolAnnouncements, and the single item's
            // Title "t" comes back from the envelope's Response.
            Assert.Equal("/getSchoolAnnouncements", recorder.Path);
            // The userInfo fields reach the body under the same key names, for example CivilID
            // "281" and ClassName "10_2".
            Assert.Equal("281", (string)recorder.Body["CivilID"]);
            Assert.Equal("10_2", (string)recorder.Body["ClassName"]);
            Assert.Equal("Student", (string)recorder.Body["UserRole"]);
            // "UserType" carries the role; the factory copies the role into UserType too, so DocTitle does as well.
            Assert.Equal("Student", (string)recorder.Body["UserType"]);
            Assert.Equal("Student", (string)recorder.Body["DocTitle"]);
            // userSID keeps its lower-case key.
            Assert.Equal("7", (string)recorder.Body["userSID"]);
        }

        [Fact]
        public void StripHTML_removes_each_tag_and_keeps_the_text()
        {
            // The space between the two tags survives, so "Hi" and "there" stay apart once the
            // tags are removed.
            Assert.Equal("Hi there", Utilities.StripHTML("<b>Hi</b> <i>there</i>"));
            // The entity stays encoded as "&amp;": tags are removed but nothing is decoded.
            Assert.Equal("a &amp; b", Utilities.StripHTML("<p>a &amp; b</p>"));
        }

        [Fact]
        public void NegateBooleanConverter_inverts_both_ways_and_treats_null_as_false()
        {
            var converter = new NegateBooleanConverter();
            // Parameter and culture are null, so the converter must work without them.
            Assert.Equal(false, converter.Convert(true, typeof(bool), null, null));
            // null must convert to true, that is, it counts as false before the negation.
            Assert.Equal(true, converter.Convert(null, typeof(bool), null, null));
            // ConvertBack negates as well, so a two-way binding stays inverted both ways.
            Assert.Equal(true, converter.ConvertBack(false, typeof(bool), null, null));
        }
    }
}
