/*
 * Base contract for every plug-in: it exposes its PlugInEntry and must be disposable.
 */
#nullable enable
using System;

namespace PlugInInterface
{
    public interface IPlugIn : IDisposable
    {
        PlugInEntry Entry { get; }
    }
}
