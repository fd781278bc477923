// Stand-in for the Zenject dependency-injection library (the container, installers and the scene context),
// written from the calls that the game makes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Zenject
{
    public class DiContainer
    {
        private readonly List<Binder> _bindings = new List<Binder>();
        private readonly Dictionary<Type, object> _singles = new Dictionary<Type, object>();
        private readonly HashSet<Type> _building = new HashSet<Type>();

        public DiContainer()
        {
            BindInstance(this);
        }

        public Binder Bind<T>() => Add(new Binder(typeof(T)));

        public Binder BindInterfacesAndSelfTo<T>() => Add(new Binder(typeof(T).GetInterfaces().Append(typeof(T)).ToArray())).To<T>();

        public Binder BindInstance<T>(T instance) => Bind<T>().FromInstance(instance);

        public void DeclareSignal<T>() => Bind<T>().AsSingle();

        public T Resolve<T>() => (T)Resolve(typeof(T), null);

        public T ResolveId<T>(object id) => (T)Resolve(typeof(T), id);

        /// <summary>
        /// A new object of T with its constructor arguments taken from extraArgs by type, else resolved.
        /// </summary>
        public T Instantiate<T>(params object[] extraArgs) => (T)Instantiate(typeof(T), extraArgs.ToList());

        /// <summary>
        /// Sets the [Inject] fields of an object made elsewhere (a scene object).
        /// </summary>
        public void Inject(object target)
        {
            // This stub injects only fields, while Zenject also fills [Inject] properties and
            // calls [Inject] methods.
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    InjectAttribute inject = field.GetCustomAttribute<InjectAttribute>();
                    if (inject != null)
                    {
                        field.SetValue(target, Resolve(field.FieldType, inject.Id));
                    }
                }
            }
        }

        internal void ResolveNonLazy() => _bindings.Where(b => b.IsNonLazy).ToList().ForEach(b => Get(b));

        private Binder Add(Binder binder)
        {
            _bindings.Add(binder);
            return binder;
        }

        private object Resolve(Type type, object id)
        {
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type element = type.GetGenericArguments()[0];
                var list = (System.Collections.IList)Activator.CreateInstance(type);
                _bindings.Where(b => b.Contracts.Contains(element)).ToList().ForEach(b => list.Add(Get(b)));
                return list;
            }

            // This stub takes the first matching binding, while Zenject throws when more than one
            // binding matches a single resolve.
            Binder binding = _bindings.FirstOrDefault(b => b.Contracts.Contains(type) && Equals(b.Id, id));
            if (binding == null)
            {
                // Zenject throws its own ZenjectException here, not an InvalidOperationException.
                throw new InvalidOperationException("Unable to resolve " + type.Name + (id == null ? "" : " with id " + id));
            }

            return Get(binding);
        }

        private object Get(Binder binding)
        {
            if (binding.Instance != null)
            {
                return binding.Instance;
            }

            if (binding.FromHierarchy)
            {
                return binding.Instance = UnityEngine.Object.FindObjectsOfType<Component>(true).FirstOrDefault(binding.Concrete.IsInstanceOfType);
            }

            if (!binding.Single)
            {
                return Instantiate(binding.Concrete, new List<object>());
            }

            if (!_singles.TryGetValue(binding.Concrete, out object single))
            {
                _singles[binding.Concrete] = single = Instantiate(binding.Concrete, new List<object>());
            }

            return single;
        }

        private object Instantiate(Type type, List<object> extraArgs)
        {
            if (!_building.Add(type))
            {
                throw new InvalidOperationException("Circular dependency on " + type.Name);
            }

            try
            {
                ConstructorInfo[] constructors = type.GetConstructors();
                ConstructorInfo constructor = constructors.FirstOrDefault(c => c.IsDefined(typeof(InjectAttribute)))
                    ?? constructors.OrderByDescending(c => c.GetParameters().Length).First();
                object[] args = constructor.GetParameters().Select(p =>
                {
                    object extra = extraArgs.FirstOrDefault(p.ParameterType.IsInstanceOfType);
                    if (extra != null)
                    {
                        extraArgs.Remove(extra);
                        return extra;
                    }

                    return Resolve(p.ParameterType, p.GetCustomAttribute<InjectAttribute>()?.Id);
                }).ToArray();
                object instance = constructor.Invoke(args);
                Inject(instance);
                return instance;
            }
            finally
            {
                _building.Remove(type);
            }
        }
    }

    /// <summary>
    /// One binding: its contracts and id, and where the object comes from.
    /// </summary>
    public class Binder
    {
        internal readonly Type[] Contracts;
        internal Type Concrete;
        internal object Id;
        internal object Instance;
        internal bool FromHierarchy;
        internal bool Single;
        internal bool IsNonLazy;

        internal Binder(params Type[] contracts)
        {
            Contracts = contracts;
            Concrete = contracts.Last();
        }

        public Binder To<TConcrete>()
        {
            Concrete = typeof(TConcrete);
            return this;
        }

        public Binder WithId(object id)
        {
            Id = id;
            return this;
        }

        public Binder FromInstance(object instance)
        {
            Instance = instance;
            return this;
        }

        public Binder FromComponentInHierarchy()
        {
            FromHierarchy = true;
            return this;
        }

        public Binder AsSingle()
        {
            Single = true;
            return this;
        }

        public Binder NonLazy()
        {
            IsNonLazy = true;
            return this;
        }
    }

    public abstract class MonoInstaller : MonoBehaviour
    {
        [Inject] protected DiContainer Container;

        public abstract void InstallBindings();
    }

    /// <summary>
    /// Runs the installers on its object, injects the scene's behaviours, builds the non-lazy bindings, calls
    /// Initialize, then ticks every frame.
    /// </summary>
    public class SceneContext : MonoBehaviour
    {
        private List<ITickable> _tickables = new List<ITickable>();

        public DiContainer Container { get; private set; }

        private void Awake()
        {
            Container = new DiContainer();
            foreach (MonoInstaller installer in GetComponents<MonoInstaller>())
            {
                Container.Inject(installer);
                installer.InstallBindings();
            }

            foreach (MonoBehaviour behaviour in FindObjectsOfType<MonoBehaviour>(true))
            {
                Container.Inject(behaviour);
            }

            Container.ResolveNonLazy();
            _tickables = Container.Resolve<List<ITickable>>();
            // This stub runs Initialize in Awake, while Zenject's scene kernel runs it in Start.
            Container.Resolve<List<IInitializable>>().ForEach(i => i.Initialize());
        }

        private void Update()
        {
            // This stub drives only Tick, while Zenject also calls ILateTickable and
            // IFixedTickable.
            _tickables.ForEach(t => t.Tick());
        }
    }
}
