/*
 * Holds sign-in settings and in-memory lookup tables for Microsoft Graph users, presence, teams
 * and groups. Each table is a ConcurrentDictionary, so several threads can read and write one
 * table without extra locking. The same user or presence can be reached by id, by name or by mail
 * address, each through its own table.
 */
using Microsoft.Graph.Models;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace TeamsPlugin
{
    public class ObjectData
    {
        /// <summary>
        /// These fields start as empty strings rather than null, so a read before assignment yields
        /// "".
        /// </summary>
        public string TenantId = string.Empty;
        public string ClientId = string.Empty;
        public string UserName = string.Empty;
        public string Password = string.Empty;
        public ConcurrentDictionary<string, string> UserIDToMailAddress = new ConcurrentDictionary<string, string>();
        public ConcurrentDictionary<string, string> UserNameToMailAddress = new ConcurrentDictionary<string, string>();
        public ConcurrentDictionary<string, User> UserIDToUser = new ConcurrentDictionary<string, User>();
        public ConcurrentDictionary<string, User> UserNameToUser = new ConcurrentDictionary<string, User>();
        public ConcurrentDictionary<string, Presence> UserIDToPresence = new ConcurrentDictionary<string, Presence>();
        public ConcurrentDictionary<string, Presence> UserNameToPresence = new ConcurrentDictionary<string, Presence>();
        public ConcurrentDictionary<string, Presence> UserMailAddressToPresence = new ConcurrentDictionary<string, Presence>();
        public ConcurrentDictionary<string, PlugInInterface.Enums.UserStateEx> UserPresenceSubscription = new ConcurrentDictionary<string, PlugInInterface.Enums.UserStateEx>();
        public ConcurrentDictionary<string, User> UserPhotoSubscription = new ConcurrentDictionary<string, User>();
        public ConcurrentDictionary<string, Team> TeamSubscription = new ConcurrentDictionary<string, Team>();
        public ConcurrentDictionary<string, Group> GroupSubscription = new ConcurrentDictionary<string, Group>();
        /// <summary>
        /// Each value is a plain List, so the dictionary guards adding and finding an entry but not
        /// changes made to the list itself.
        /// </summary>
        public ConcurrentDictionary<string, List<User>> GroupNameToUsers = new ConcurrentDictionary<string, List<User>>();
    }
}
