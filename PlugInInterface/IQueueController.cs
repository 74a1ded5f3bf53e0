/*
 * Services offered to plug-ins: registration, user and group properties, group membership, user
 * state, call properties, error reporting and starting call processing for a Teams call. Most
 * calls take the caller's PlugInEntry. Because PlugInEntry equality compares only Identifier, any
 * entry with the same Identifier counts as the same plug-in.
 */
#nullable enable
using System;
using PlugInInterface.Enums;

namespace PlugInInterface
{
    public interface IQueueController
    {
        RESULT Register(PlugInEntry PlugIn);
        RESULT UnRegister(PlugInEntry PlugIn);
        RESULT SetUserProperty(string VirtualName, string PropertyName, object? PropertyValue, PlugInEntry PlugIn);
        /// <summary>
        /// The getters take a DefaultValue argument and return object?, so callers must cast the
        /// result themselves.
        /// </summary>
        object? GetUserProperty(string VirtualName, string PropertyName, object? DefaultValue, PlugInEntry PlugIn);
        RESULT DeleteUser(string VirtualName, PlugInEntry PlugIn);
        RESULT SetGroupProperty(string VirtualGroupName, string PropertyName, object? PropertyValue, PlugInEntry PlugIn);
        object? GetGroupProperty(string VirtualGroupName, string PropertyName, object? DefaultValue, PlugInEntry PlugIn);
        RESULT DeleteGroup(string VirtualGroupName, PlugInEntry PlugIn);
        void LogOnUserToGroup(string VirtualGroupName, string VirtualName, PlugInEntry PlugIn);
        void LogOffUserFromGroup(string VirtualGroupName, string VirtualName, PlugInEntry PlugIn);
        void RemoveUserFromGroup(string VirtualGroupName, string VirtualName, PlugInEntry PlugIn);
        RESULT SetUserState(string UserNameOrMailAddress, UserStateEx State, string? StateText, PlugInEntry PlugIn);
        RESULT SetCallProperty(string CallID, string VirtualName, string PropertyName, object? PropertyValue, PlugInEntry PlugIn);
        /// <summary>
        /// AddError and RemoveError both take an ErrorNumber string; Timeout defaults to 0 and
        /// AdditionalInformation to an empty string.
        /// </summary>
        void AddError(string ErrorNumber, Exception? Exception = null, int Timeout = 0, string AdditionalInformation = "");
        void RemoveError(string ErrorNumber);
        int StartCallProcessing(ITeamsCall TeamsCall);
    }
}
