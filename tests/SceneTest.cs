using System;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>
    /// The tests share the one scene and standard output, so they run in one collection. Each test
    /// reads what was logged during it, and leaves the scene empty.
    /// </summary>
    public abstract class SceneTest : IDisposable
    {
        readonly StringWriter output = new StringWriter();
        readonly TextWriter console = Console.Out;

        protected SceneTest()
        {
            Console.SetOut(output);
        }

        protected string Output
        {
            get { return output.ToString(); }
        }

        protected static void ClearScene()
        {
            for (Transform found = Object.FindObjectOfType<Transform>(); found; found = Object.FindObjectOfType<Transform>())
            {
                Object.Destroy(found.gameObject);
            }
        }

        public void Dispose()
        {
            ClearScene();
            Console.SetOut(console);
        }
    }
}
