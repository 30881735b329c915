using System;
using System.Collections.Generic;
using System.Xml.Linq;
using MELVILIN.Models;
using MELVILIN.Services;
using Plugin.Connectivity;
using IO = System.IO;

namespace MELVILIN.InfraStructure
{
    using System.Text.RegularExpressions;
    using Plugin.Media.Abstractions;
    using Newtonsoft.Json;
    using MELVILIN.Services;
    using MELVILIN.Models;
    /// <summary>
    /// Static helpers shared across the app.
    /// </summary>
    public class Utilities
    {
        public static bool DoIHaveInternet()
        {
            // Where the connectivity plugin is unsupported, the device is treated as online.
            if (!CrossConnectivity.IsSupported)
                return true;
            var connectivity = CrossConnectivity.Current;
            try
            {
                return connectivity.IsConnected;
            }
            finally
            {
                // The plugin's current instance is disposed after every check, even when
                // IsConnected throws.
                CrossConnectivity.Dispose();
            }
        }

        /// <summary>
        /// Remove all HTML tags from the input.
        /// </summary>
        public static string StripHTML(string input)
        {
            // The non-greedy pattern removes each tag on its own, so "<b>Hi</b> there" becomes "Hi
            // there". A tag spanning a line break is kept, entities such as &amp; are left as they
            // are, and null input throws.
            return Regex.Replace(input, "<.*?>",
                   string.Empty);
        }

        /// <summary>
        /// Reads the whole photo into memory, then disposes the MediaFile, so callers must not use
        /// the file afterwards.
        /// </summary>
        public static byte[] GetBytesFromMediaFile(MediaFile file)
        {
            using (var memoryStream = new IO.MemoryStream())
            {
                file.GetStream().CopyTo(memoryStream);
                file.Dispose();
                return memoryStream.ToArray();
            }
        }

        /// <summary>
        /// The server-address setting: when the environment variable MELVILIN_SERVER is set (for
        /// example http://127.0.0.1:5080), a server address keeps its path and goes to that
        /// scheme, host and port. Unset, the address stays as written.
        /// </summary>
        public static string ServerAddress(string address)
        {
            var server = Environment.GetEnvironmentVariable("MELVILIN_SERVER");
            if (string.IsNullOrWhiteSpace(server))
                return address;
            var target = new Uri(server);
            return new UriBuilder(new Uri(address.Trim())) { Scheme = target.Scheme, Host = target.Host, Port = target.Port }.Uri.AbsoluteUri;
        }

        public static string ToStr(object input)
        {
            try
            {
                // Null becomes an empty string, and any conversion error also yields "".
                return Convert.ToString(input);
            }
            catch (Exception ex)
            {
                return "";
            }
        }

    }

    public static class Extensions
    {
        /// <summary>
        /// An extension method to clone objects using a JSON serializer a deserializer.
        /// </summary>
        /// <typeparam name="T">The type of T.</typeparam>
        /// <param name="instance">The instance.</param>
        /// <returns>The clone of T.</returns>
        public static T Clone<T>(this T instance)
        {
            // serialize the object into JSON and stores it to string
            string serialized = JsonConvert.SerializeObject(instance);

            // Convert the string into your object again
            return JsonConvert.DeserializeObject<T>(serialized);
        }
    }
}
