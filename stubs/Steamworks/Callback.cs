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

        public Callback(DispatchDelegate func)
        {
            Register(func);
        }

        public static Callback<T> Create(DispatchDelegate func)
        {
            return new Callback<T>(func);
        }

        public void Register(DispatchDelegate func)
        {
            _func = func;
            if (!Registered.Contains(this))
                Registered.Add(this);
        }

        public void Unregister()
        {
            Registered.Remove(this);
        }

        internal static void Dispatch(T data)
        {
            foreach (Callback<T> callback in Registered.ToArray())
                callback._func?.Invoke(data);
        }
    }
}
