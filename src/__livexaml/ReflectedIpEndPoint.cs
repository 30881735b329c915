/*
 * Builds a System.Net.IPEndPoint through reflection from an address object and a port, and exposes
 * the result as Object.
 */
using System;

namespace __livexaml {
    internal class ReflectedIpEndPoint {
        public object Object { get; }

        public ReflectedIpEndPoint(object address, int port) {
            var endPointType = Q.FindType("System.Net.IPEndPoint");
            var ipAddressType = Q.FindType("System.Net.IPAddress");

            var constructor = W.FindConstructor(endPointType, ipAddressType, typeof(int));

            // address must be an IPAddress instance, such as the one ReflectedIpAddress.Any
            // returns.
            Object = constructor.Invoke(new object[] { address, port });
        }
    }
}
