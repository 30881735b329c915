/*
 * Opens a System.Net.Sockets.UdpClient bound to the given port, through reflection, and forwards
 * its BeginReceive/EndReceive pair. A caller starts a receive with BeginReceive. In the callback,
 * it passes the IAsyncResult to EndReceive to get the datagram and the sender.
 */
using System;

namespace __livexaml {
    internal class ReflectedUdpClient {
        readonly System.Reflection.MethodInfo beginReceiveMethod;
        readonly System.Reflection.MethodInfo endReceiveMethod;

        public object Object { get; private set; }

        public ReflectedUdpClient(int port) {
            var udpClientType = Q.FindType("System.Net.Sockets.UdpClient");

            var constructor = Q.GetConstructor(udpClientType, typeof(int));

            var endPointType = Q.FindType("System.Net.IPEndPoint");
            beginReceiveMethod = W.GetMethod(udpClientType, "BeginReceive", true, typeof(AsyncCallback), typeof(object));
            // MakeByRefType matches EndReceive's ref IPEndPoint parameter.
            endReceiveMethod = W.GetMethod(udpClientType, "EndReceive", true, typeof(IAsyncResult), endPointType.MakeByRefType());
            Object = constructor.Invoke(new object[] { port });
        }

        public void BeginReceive(AsyncCallback callback, object state) {
            beginReceiveMethod.Invoke(Object, new object[] { callback, state });
        }

        public byte[] EndReceive(IAsyncResult asyncResult, ref object remoteEndPoint) {
            var arguments = new object[] { asyncResult, remoteEndPoint };
            var data = (byte[])endReceiveMethod.Invoke(Object, arguments);
            // Reflection writes the by-ref result back into the arguments array, so the sender's
            // endpoint is copied out from there.
            remoteEndPoint = arguments[1];
            return data;
        }
    }
}
