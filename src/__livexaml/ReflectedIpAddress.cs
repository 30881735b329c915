using System;

namespace __livexaml {
    internal class ReflectedIpAddress {
        static bool initialized;
        static System.Reflection.ConstructorInfo ipAddressConstructor;

        public static object Any {
            get {
                if (!initialized) Initialize();
                // Each read builds a new instance. The int 0 goes to the long parameter.
                return ipAddressConstructor.Invoke(new object[] { 0 });
            }
        }

        static void Initialize() {
            var ipAddressType = Q.FindType("System.Net.IPAddress");

            ipAddressConstructor = W.FindConstructor(ipAddressType, typeof(long));
            // The throw comes before initialized is set, so the next read of Any retries the
            // lookup.
            if (ipAddressConstructor == null)
                throw new Exception("IPAddress constructor not found");

            initialized = true;
        }
    }
}
