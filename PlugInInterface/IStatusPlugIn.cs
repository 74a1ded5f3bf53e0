/*
 * Contract for a plug-in that is given user state changes by user name, each with a
 * PostProcessingCause.
 */
#nullable enable
using System;
using PlugInInterface.Enums;

namespace PlugInInterface
{
    public interface IStatusPlugIn : IPlugIn, IDisposable
    {
        RESULT SetUserState(string UserName, UserStateEx State, PostProcessingCause Cause);
    }
}
