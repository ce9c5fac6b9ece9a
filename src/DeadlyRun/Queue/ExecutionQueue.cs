using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Utils;

namespace DeadlyRun.Queue
{
    /// <summary>
    /// Runs queued executables one after another: each command gets its dependencies, then its routine runs as a
    /// coroutine to the end. A routine that throws is logged and the queue goes on.
    /// </summary>
    public class ExecutionQueue
    {
        private readonly MassInjector injector;
        private readonly Queue<Executable> queue = new Queue<Executable>();
        private bool running;

        public ExecutionQueue(MassInjector injector)
        {
            this.injector = injector;
        }

        public void Enqueue(Executable executable)
        {
            queue.Enqueue(executable);
            if (!running)
            {
                running = true;
                Coroutiner.StartGlobalCoroutine(Run());
            }
        }

        private IEnumerator Run()
        {
            while (queue.Count > 0)
            {
                var executable = queue.Dequeue();
                if (executable.Command != null)
                {
                    injector.Inject(executable.Command);
                }

                var routine = executable.Routine;
                while (routine != null)
                {
                    bool more;
                    try
                    {
                        more = routine.MoveNext();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                        more = false;
                    }

                    if (!more)
                    {
                        break;
                    }

                    yield return routine.Current;
                }
            }

            running = false;
        }
    }
}
