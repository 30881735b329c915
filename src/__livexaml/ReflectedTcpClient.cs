/*
 * Creates a System.Net.Sockets.TcpClient through reflection and exposes its asynchronous connect
 * and its underlying socket. The constructor resolves ConnectAsync(string, int) and the Client
 * property, then builds the client with no arguments. Client wraps that socket in a
 * ReflectedSocket on first read.
 */
using System;
using System.Threading.Tasks;

namespace __livexaml {
    internal class ReflectedTcpClient {
        readonly System.Reflection.MethodInfo connectAsyncMethod;
        readonly System.Reflection.PropertyInfo clientProperty;

        ReflectedSocket client;
        object TcpClientObject {
            get;
        }

        public ReflectedSocket Client {
            get {
                if (TcpClientObject == null)
                    throw new InvalidOperationException("Object is not initialized yet");

                // The wrapper is created once and cached, so later reads return the same
                // ReflectedSocket.
                return client ?? (client = ReflectedSocket.FromObject(clientProperty.GetValue(TcpClientObject)));
            }
        }

        public ReflectedTcpClient() {
            var tcpClientType = Q.FindType("System.Net.Sockets.TcpClient");

            if (tcpClientType == null) {
                M.p("Couldn't find TcpClient type. Please make sure linking is disabled for iOS/Android project.");
            }

            var constructor = Q.GetConstructor(tcpClientType);

            connectAsyncMethod = W.GetMethod(tcpClientType, "ConnectAsync", true, typeof(string), typeof(int));
            clientProperty = System.Reflection.RuntimeReflectionExtensions.GetRuntimeProperty(tcpClientType, "Client");
            TcpClientObject = constructor.Invoke(new object[0]);
        }

        /// <summary>
        /// The returned Task completes when the connection attempt finishes.
        /// </summary>
        internal Task ConnectAsync(string host, int port) => (Task)connectAsyncMethod.Invoke(TcpClientObject, new object[] { host, port });
    }
}
