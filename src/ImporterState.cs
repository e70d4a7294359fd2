/*
 * Defines the importer's lifecycle states as shared static instances told apart by Value:
 * Uninitialized 1, Initialized 2, Running 3 and Stopped 4.
 */
using System;
using BelneVo.Core.Classes;

namespace BelneVo.Importer
{
    [Serializable]
    public class ImporterState: StateWithErrorSupport
    {
        public ImporterState()
        {
        }

        public static ImporterState Uninitialized = new ImporterState { Value = 1 };
        public static ImporterState Initialized = new ImporterState { Value = 2 };
        public static ImporterState Running = new ImporterState { Value = 3 };
        public static ImporterState Stopped = new ImporterState { Value = 4 };
    }
}
