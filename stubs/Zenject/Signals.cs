// Stand-in for the Zenject dependency-injection library (legacy signals and the injection markers), written
// from the calls that the game makes.
using System;
using System.Collections.Generic;

namespace Zenject
{
    public interface ITickable
    {
        void Tick();
    }

    public interface IInitializable
    {
        void Initialize();
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Constructor | AttributeTargets.Parameter)]
    public class InjectAttribute : Attribute
    {
        public object Id { get; set; }
    }

    /// <summary>
    /// Listeners are called in the order they listened; a listener added or removed while firing takes effect
    /// from the next Fire.
    /// </summary>
    public abstract class SignalBase<TAction> where TAction : Delegate
    {
        private readonly List<TAction> _listeners = new List<TAction>();

        public void Listen(TAction listener) => _listeners.Add(listener);

        public void Unlisten(TAction listener) => _listeners.Remove(listener);

        protected void Each(Action<TAction> call) => Array.ForEach(_listeners.ToArray(), call);
    }

    public abstract class Signal<TDerived> : SignalBase<Action> where TDerived : Signal<TDerived>
    {
        public void Fire() => Each(l => l());
    }

    public abstract class Signal<TParam1, TDerived> : SignalBase<Action<TParam1>> where TDerived : Signal<TParam1, TDerived>
    {
        public void Fire(TParam1 p1) => Each(l => l(p1));
    }

    public abstract class Signal<TParam1, TParam2, TDerived> : SignalBase<Action<TParam1, TParam2>>
        where TDerived : Signal<TParam1, TParam2, TDerived>
    {
        public void Fire(TParam1 p1, TParam2 p2) => Each(l => l(p1, p2));
    }

    public abstract class Signal<TParam1, TParam2, TParam3, TDerived> : SignalBase<Action<TParam1, TParam2, TParam3>>
        where TDerived : Signal<TParam1, TParam2, TParam3, TDerived>
    {
        public void Fire(TParam1 p1, TParam2 p2, TParam3 p3) => Each(l => l(p1, p2, p3));
    }

    public abstract class Signal<TParam1, TParam2, TParam3, TParam4, TDerived> : SignalBase<Action<TParam1, TParam2, TParam3, TParam4>>
        where TDerived : Signal<TParam1, TParam2, TParam3, TParam4, TDerived>
    {
        public void Fire(TParam1 p1, TParam2 p2, TParam3 p3, TParam4 p4) => Each(l => l(p1, p2, p3, p4));
    }
}
