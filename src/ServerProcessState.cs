/*
 * Lifecycle states of a server process, told apart by Values 1 to 4 on shared static instances.
 */
using System;
using BelneVo.Core.Classes;

namespace BelneVo.Importer
{
  [Serializable]
  public class ServerProcessState : StateWithErrorSupport
  {
    public static ServerProcessState Uninitialized = new ServerProcessState {Value = 1};
    public static ServerProcessState Initialized = new ServerProcessState {Value = 2};
    public static ServerProcessState Running = new ServerProcessState {Value = 3};
    public static ServerProcessState Stopped = new ServerProcessState {Value = 4};
  }
}
