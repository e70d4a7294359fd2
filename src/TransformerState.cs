/*
 * Processing states of a transformer, told apart by Values 1 to 4 on shared static instances.
 */
using System;
using BelneVo.Core.Classes;

namespace BelneVo.Importer
{
  [Serializable]
  public class TransformerState : StateWithErrorSupport
	{
	  public static TransformerState Uninitialized = new TransformerState {Value = 1};
    public static TransformerState Initialized = new TransformerState {Value = 2};
    public static TransformerState Processing = new TransformerState {Value = 3};
    public static TransformerState Completed = new TransformerState {Value = 4};
	}
}
