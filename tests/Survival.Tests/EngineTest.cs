/*
 * Gives every test a fresh engine in its constructor, which xUnit runs once per test. It also
 * offers helpers that add a named component under an optional parent and that capture what an
 * action prints.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Survival.Tests
{
    /// <summary>
    /// Each test starts on an empty scene, a clock at zero and its own save folder.
    /// </summary>
    public abstract class EngineTest
    {
        protected EngineTest()
        {
            EngineHost.Reset();
            // A new GUID folder for each test keeps the saved files of one test out of the next.
            EngineHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "survival-tests", Guid.NewGuid().ToString());
        }

        protected static T Add<T>(GameObject parent, string name) where T : Component
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent?.transform, false);
            return go.AddComponent<T>();
        }

        protected static string Logged(Action act)
        {
            // Console.Out is shared by the whole process, so the finally restores it even when act
            // throws.
            TextWriter console = Console.Out;
            var log = new StringWriter();
            Console.SetOut(log);
            try
            {
                act();
            }
            finally
            {
                Console.SetOut(console);
            }

            return log.ToString();
        }
    }
}
