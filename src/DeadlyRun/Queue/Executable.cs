/*
 * Pairs a queue command with the coroutine enumerator that runs it; both can be replaced after
 * construction.
 */
using System.Collections;

namespace DeadlyRun.Queue
{
  public class Executable
  {
    public Executable(IExecutionCommand command, IEnumerator routine)
    {
      Command = command;
      Routine = routine;
    }

    public IExecutionCommand Command {get;set;}
    public IEnumerator Routine {get;set;}
  }
}
