// Stand-in for the live-XAML tool's reflection and log helpers (Q, W, M) that the files in
// src/__livexaml call: types found by name in the loaded assemblies, constructors and methods
// found by their parameter types, messages written to standard error. Nothing in the app
// starts those files.
using System;
using System.Linq;
using System.Reflection;

namespace __livexaml
{
    public static class Q
    {
        public static Type FindType(string fullName)
            => Type.GetType(fullName) ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(fullName)).FirstOrDefault(t => t != null);

        public static ConstructorInfo GetConstructor(Type type, params Type[] parameterTypes)
            => type?.GetConstructor(parameterTypes);
    }

    public static class W
    {
        public static ConstructorInfo FindConstructor(Type type, params Type[] parameterTypes)
            => type?.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, parameterTypes, null);

        public static MethodInfo GetMethod(Type type, string name, bool instance, params Type[] parameterTypes)
            => type?.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | (instance ? BindingFlags.Instance : BindingFlags.Static), null, parameterTypes, null);
    }

    public static class M
    {
        public static void p(string message) => Console.Error.WriteLine(message);
    }
}
