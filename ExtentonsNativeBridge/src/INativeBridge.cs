/*
 * Declares calls made by method name, with optional arguments, returning nothing or a typed value.
 */
using UnityEngine;

namespace Extentons.NativeBridge
{
    public interface INativeBridge
    {
        void Invoke(string method);
        void Invoke(string method, params object[] value);

        T Invoke<T>(string method);

        T Get<T>(string method);
    }
}
