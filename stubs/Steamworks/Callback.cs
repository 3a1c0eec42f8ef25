// Stand-in for Steamworks.NET (Steamworks.Callback<T>): a registered handler for one kind of
// service answer, called from SteamAPI.RunCallbacks.
using System.Collections.Generic;

namespace Steamworks
{
    public sealed class Callback<T>
    {
        public delegate void DispatchDelegate(T param);

        static readonly List<Callback<T>> Registered = new List<Callback<T>>();

        DispatchDelegate _func;

        static Callback()
        {
            SteamAPI.ResetActions.Add(() => Registered.Clear());
        }

        Callback(DispatchDelegate func)
        {
            _func = func;
            Registered.Add(this);
        }

        public static Callback<T> Create(DispatchDelegate func)
        {
            return new Callback<T>(func);
        }

        internal static void Dispatch(T data)
        {
            foreach (Callback<T> callback in Registered.ToArray())
                callback._func?.Invoke(data);
        }
    }
}
