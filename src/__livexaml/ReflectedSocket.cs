/*
 * Wraps an existing System.Net.Sockets.Socket, held only as object. It forwards receive calls and
 * the ReceiveTimeout and Blocking properties to that socket through reflection. Method and
 * property handles are looked up once per wrapper, in the constructor, so each later call is a
 * single Invoke, GetValue or SetValue on Object. Instances are made only through FromObject.
 */
using System;
using System.Reflection;

namespace __livexaml {
    internal class ReflectedSocket {
        readonly MethodInfo beginReceiveMethod;
        readonly MethodInfo endReceiveMethod;
        readonly MethodInfo receiveMethod;

        readonly PropertyInfo receiveTimeoutProperty;
        readonly PropertyInfo blockingProperty;

        public object Object { get; }

        public int ReceiveTimeout {
            // The casts unbox the values that reflection returns. ReceiveTimeout is in
            // milliseconds.
            get => (int)receiveTimeoutProperty.GetValue(Object);
            set => receiveTimeoutProperty.SetValue(Object, value);
        }

        public bool Blocking {
            get => (bool)blockingProperty.GetValue(Object);
            set => blockingProperty.SetValue(Object, value);
        }

        ReflectedSocket(object socket) {
            Object = socket;
            var socketType = Q.FindType("System.Net.Sockets.Socket");
            var socketFlagsType = Q.FindType("System.Net.Sockets.SocketFlags");

            // Receive(byte[]) fills the buffer from index 0 and returns the number of bytes read.
            receiveMethod = W.GetMethod(socketType, "Receive", true, typeof(byte[]));
            beginReceiveMethod = W.GetMethod(socketType, "BeginReceive", true, typeof(byte[]), typeof(int), typeof(int), socketFlagsType, typeof(AsyncCallback), typeof(object));
            endReceiveMethod = W.GetMethod(socketType, "EndReceive", true, typeof(IAsyncResult));
            receiveTimeoutProperty = System.Reflection.RuntimeReflectionExtensions.GetRuntimeProperty(socketType, "ReceiveTimeout");
            blockingProperty = System.Reflection.RuntimeReflectionExtensions.GetRuntimeProperty(socketType, "Blocking");
        }

        public static ReflectedSocket FromObject(object socket) => new ReflectedSocket(socket);

        public int Receive(byte[] buffer) => (int)receiveMethod.Invoke(Object, new object[] { buffer });

        /// <summary>
        /// socketFlags is a plain int passed to the SocketFlags parameter, so callers give the
        /// enum's numeric value, for example 0 for no flags.
        /// </summary>
        public IAsyncResult BeginReceive(byte[] buffer, int offset, int size, int socketFlags, AsyncCallback callback, object state)
            => (IAsyncResult)beginReceiveMethod.Invoke(Object, new object[] { buffer, offset, size, socketFlags, callback, state });

        /// <summary>
        /// Returns the number of bytes received by the operation that BeginReceive started.
        /// </summary>
        public int EndReceive(IAsyncResult asyncResult) => (int)endReceiveMethod.Invoke(Object, new object[] { asyncResult });
    }
}
