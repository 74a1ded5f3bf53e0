/*
 * Defines the string keys for device information fields, each value spelling its own identifier,
 * such as Key = "Key". As with the other field classes these are const, so callers hold copies of
 * the text fixed when they were compiled. Some keys share text with other classes: Name and ID
 * also exist in GroupInfoFields, and IsDeleted in both GroupInfoFields and CallInfoFields. A key
 * alone therefore does not say which kind of object it belongs to.
 */
#nullable enable
namespace PlugInInterface.Enums
{
    public static class DeviceInfoFields
    {
        public const string Key = "Key";
        public const string Root = "Root";
        public const string Vendor = "Vendor";
        public const string Type = "Type";
        public const string Name = "Name";
        public const string Host = "Host";
        public const string UserName = "UserName";
        public const string Password = "Password";
        public const string Secret = "Secret";
        public const string Tenant = "Tenant";
        public const string ID = "ID";
        public const string Token = "Token";
        public const string Info = "Info";
        public const string Filter = "Filter";
        /// <summary>
        /// Association keys come in two sets, one for a user and one for a queue, each with a flag
        /// key plus name and ID keys.
        /// </summary>
        public const string AssociatedToUser = "AssociatedToUser";
        public const string AssociatedUserName = "AssociatedUserName";
        public const string AssociatedUserID = "AssociatedUserID";
        public const string AssociatedToQueue = "AssociatedToQueue";
        public const string AssociatedQueueID = "AssociatedQueueID";
        public const string AssociatedQueueName = "AssociatedQueueName";
        public const string CurrentColor = "CurrentColor";
        public const string CurrentBrightness = "CurrentBrightness";
        public const string CreateRoutingRecord = "CreateRoutingRecord";
        public const string NumberPrefix = "NumberPrefix";
        public const string TrunkGroupName = "TrunkGroupName";
        public const string Voices = "Voices";
        public const string Announcement = "Announcement";
        public const string Voice = "Voice";
        public const string Languages = "Languages";
        public const string Language = "Language";
        public const string LanguageCode = "LanguageCode";
        public const string Gender = "Gender";
        public const string Speed = "Speed";
        public const string Pitch = "Pitch";
        public const string Volume = "Volume";
        /// <summary>
        /// Four numbered counters and four matching CounterMonth keys follow; Counter1 pairs with
        /// CounterMonth1 and so on only by name.
        /// </summary>
        public const string Counter1 = "Counter1";
        public const string Counter2 = "Counter2";
        public const string Counter3 = "Counter3";
        public const string Counter4 = "Counter4";
        public const string CounterMonth1 = "CounterMonth1";
        public const string CounterMonth2 = "CounterMonth2";
        public const string CounterMonth3 = "CounterMonth3";
        public const string CounterMonth4 = "CounterMonth4";
        /// <summary>
        /// The option keys run from 1 to 6, unlike the counters, which stop at 4.
        /// </summary>
        public const string Option1 = "Option1";
        public const string Option2 = "Option2";
        public const string Option3 = "Option3";
        public const string Option4 = "Option4";
        public const string Option5 = "Option5";
        public const string Option6 = "Option6";
        public const string LastTriggered = "LastTriggered";
        public const string TriggerDeadTime = "TriggerDeadTime";
        public const string Reachable = "Reachable";
        public const string Refresh = "Refresh";
        public const string Expanded = "Expanded";
        public const string MasterObject = "MasterObject";
        public const string SlaveObject = "SlaveObject";
        public const string IsDeleted = "IsDeleted";
    }
}
