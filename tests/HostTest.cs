using UnityEngine;
using Xunit;

// The engine stand-in keeps its state in statics: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty host: no objects, scenes, resources or PlayerPrefs.
/// </summary>
public abstract class HostTest
{
    protected HostTest()
    {
        Host.Reset();
    }
}
