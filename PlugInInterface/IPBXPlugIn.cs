/*
 * Contract for a plug-in that manages groups and group membership; each call takes names as
 * strings and returns a RESULT code. CreateGroup and DeleteGroup also take a GroupType, so each
 * kind of group is created or deleted separately.
 */
#nullable enable
using System;
using PlugInInterface.Enums;

namespace PlugInInterface
{
    public interface IPBXPlugIn : IPlugIn, IDisposable
    {
        RESULT LogOnUserToGroup(string GroupName, string UserName);
        RESULT LogOffUserFromGroup(string GroupName, string UserName);
        RESULT CreateGroup(string GroupName, GroupType Type);
        RESULT DeleteGroup(string GroupName, GroupType Type);
        RESULT SyncCheck(string GroupName);
        RESULT SortGroupMembers(string GroupName);
    }
}
