// Stand-in for the queue-controller host that loads the plug-in. It is not the host: it keeps user
// and group properties, group member lists, user states and errors in memory and prints each call
// as one line. It holds no licences, so Register refuses every entry that requires one.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PlugInInterface;
using PlugInInterface.Enums;

namespace QueueController
{
    public class QueueController : IQueueController
    {
        private static readonly string[] SpecialSuffixes = { "(logon control)", "(supervisor)", "(view only)", "(view restricted)" };
        private static readonly string[] SpecialLists = { "MembersLogonControl", "MembersSupervisor", "MembersViewOnly", "MembersViewRestricted" };

        public readonly ConcurrentDictionary<string, ConcurrentDictionary<string, object>> Users = new ConcurrentDictionary<string, ConcurrentDictionary<string, object>>();
        public readonly ConcurrentDictionary<string, ConcurrentDictionary<string, object>> Groups = new ConcurrentDictionary<string, ConcurrentDictionary<string, object>>();
        public readonly ConcurrentDictionary<string, UserStateEx> UserStates = new ConcurrentDictionary<string, UserStateEx>();
        public readonly ConcurrentDictionary<string, string> Errors = new ConcurrentDictionary<string, string>();
        /// <summary>
        /// Every call, as the line printed for it.
        /// </summary>
        public readonly ConcurrentQueue<string> Calls = new ConcurrentQueue<string>();

        public RESULT Register(PlugInEntry PlugIn)
        {
            return Print(PlugIn.LicenseRequired ? RESULT.NotLicensed : RESULT.OK, nameof(Register), PlugIn.SourceType, PlugIn.Identifier);
        }

        public RESULT UnRegister(PlugInEntry PlugIn)
        {
            return Print(RESULT.OK, nameof(UnRegister), PlugIn?.SourceType, PlugIn?.Identifier);
        }

        public RESULT SetUserProperty(string VirtualName, string PropertyName, object PropertyValue, PlugInEntry PlugIn)
        {
            return Print(SetProperty(Users, VirtualName, PropertyName, PropertyValue), nameof(SetUserProperty), VirtualName, PropertyName, PropertyValue);
        }

        public object GetUserProperty(string VirtualName, string PropertyName, object DefaultValue, PlugInEntry PlugIn)
        {
            return GetProperty(Users, VirtualName, PropertyName, DefaultValue);
        }

        public RESULT DeleteUser(string VirtualName, PlugInEntry PlugIn)
        {
            return Print(Users.TryRemove(VirtualName, out _) ? RESULT.OK : RESULT.NotFound, nameof(DeleteUser), VirtualName);
        }

        public RESULT SetGroupProperty(string VirtualGroupName, string PropertyName, object PropertyValue, PlugInEntry PlugIn)
        {
            return Print(SetProperty(Groups, VirtualGroupName, PropertyName, PropertyValue), nameof(SetGroupProperty), VirtualGroupName, PropertyName, PropertyValue);
        }

        public object GetGroupProperty(string VirtualGroupName, string PropertyName, object DefaultValue, PlugInEntry PlugIn)
        {
            return GetProperty(Groups, VirtualGroupName, PropertyName, DefaultValue);
        }

        public RESULT DeleteGroup(string VirtualGroupName, PlugInEntry PlugIn)
        {
            return Print(Groups.TryRemove(VirtualGroupName, out _) ? RESULT.OK : RESULT.NotFound, nameof(DeleteGroup), VirtualGroupName);
        }

        public void LogOnUserToGroup(string VirtualGroupName, string VirtualName, PlugInEntry PlugIn)
        {
            string Special = SpecialList(VirtualGroupName);
            ChangeMembers(VirtualGroupName, Member(VirtualName, PlugIn), Special ?? "MembersLoggedOn", Special == null ? "MembersLoggedOff" : null);
            Print(RESULT.OK, nameof(LogOnUserToGroup), VirtualGroupName, VirtualName);
        }

        public void LogOffUserFromGroup(string VirtualGroupName, string VirtualName, PlugInEntry PlugIn)
        {
            string Special = SpecialList(VirtualGroupName);
            ChangeMembers(VirtualGroupName, Member(VirtualName, PlugIn), Special == null ? "MembersLoggedOff" : null, Special ?? "MembersLoggedOn");
            Print(RESULT.OK, nameof(LogOffUserFromGroup), VirtualGroupName, VirtualName);
        }

        public void RemoveUserFromGroup(string VirtualGroupName, string VirtualName, PlugInEntry PlugIn)
        {
            string Special = SpecialList(VirtualGroupName);
            ChangeMembers(VirtualGroupName, Member(VirtualName, PlugIn), null, Special ?? "MembersLoggedOn", Special == null ? "MembersLoggedOff" : null);
            Print(RESULT.OK, nameof(RemoveUserFromGroup), VirtualGroupName, VirtualName);
        }

        public RESULT SetUserState(string UserNameOrMailAddress, UserStateEx State, string StateText, PlugInEntry PlugIn)
        {
            UserStates[UserNameOrMailAddress] = State;
            return Print(RESULT.OK, nameof(SetUserState), UserNameOrMailAddress, State, StateText);
        }

        public RESULT SetCallProperty(string CallID, string VirtualName, string PropertyName, object PropertyValue, PlugInEntry PlugIn)
        {
            return Print(RESULT.OK, nameof(SetCallProperty), CallID, VirtualName, PropertyName, PropertyValue);
        }

        public void AddError(string ErrorNumber, Exception Exception = null, int Timeout = 0, string AdditionalInformation = "")
        {
            Errors[ErrorNumber] = AdditionalInformation;
            Print(RESULT.OK, nameof(AddError), ErrorNumber, Exception?.Message, AdditionalInformation);
        }

        public void RemoveError(string ErrorNumber)
        {
            Errors.TryRemove(ErrorNumber, out _);
            Print(RESULT.OK, nameof(RemoveError), ErrorNumber);
        }

        public int StartCallProcessing(ITeamsCall TeamsCall)
        {
            Print(RESULT.NotImplemented, nameof(StartCallProcessing), TeamsCall.CallId);
            return 0;
        }

        /// <summary>
        /// The device table as the host hands it to the plug-in, one row per device.
        /// </summary>
        public static DataTable CreateDeviceTable()
        {
            DataTable Devices = new DataTable("Device");
            foreach (string Name in new[] { DeviceInfoFields.Vendor, DeviceInfoFields.Type, DeviceInfoFields.Name, DeviceInfoFields.Token, DeviceInfoFields.Host, DeviceInfoFields.Tenant, DeviceInfoFields.ID, DeviceInfoFields.UserName, DeviceInfoFields.Password, DeviceInfoFields.Secret, DeviceInfoFields.TrunkGroupName, DeviceInfoFields.NumberPrefix })
            {
                Devices.Columns.Add(Name, typeof(string)).DefaultValue = string.Empty;
            }
            foreach (string Name in new[] { DeviceInfoFields.Option1, DeviceInfoFields.Option2, DeviceInfoFields.Option3, DeviceInfoFields.Option4, DeviceInfoFields.Option5, DeviceInfoFields.CreateRoutingRecord })
            {
                Devices.Columns.Add(Name, typeof(bool)).DefaultValue = false;
            }
            return Devices;
        }

        public static DataTable ReadDevices(string FileName)
        {
            DataSet Configuration = new DataSet("Devices");
            Configuration.Tables.Add(CreateDeviceTable());
            Configuration.ReadXml(FileName, XmlReadMode.IgnoreSchema);
            // A column the file leaves out takes its default, as in the host's own table.
            foreach (DataRow Device in Configuration.Tables[0].Rows)
            {
                foreach (DataColumn Column in Configuration.Tables[0].Columns.Cast<DataColumn>().Where(Column => Device.IsNull(Column)))
                {
                    Device[Column] = Column.DefaultValue;
                }
            }
            return Configuration.Tables[0];
        }

        private static string Member(string VirtualName, PlugInEntry PlugIn)
        {
            return string.Format("{0}_{1:B}", VirtualName, PlugIn.Identifier);
        }

        private static string SpecialList(string VirtualGroupName)
        {
            int Index = Array.FindIndex(SpecialSuffixes, Suffix => VirtualGroupName.EndsWith(Suffix, StringComparison.OrdinalIgnoreCase));
            return Index < 0 ? null : SpecialLists[Index];
        }

        private void ChangeMembers(string VirtualGroupName, string Member, string AddTo, params string[] RemoveFrom)
        {
            ConcurrentDictionary<string, object> Properties = Groups.GetOrAdd(VirtualGroupName, _ => new ConcurrentDictionary<string, object>());
            lock (Properties)
            {
                foreach (string List in RemoveFrom.Where(List => List != null && List != AddTo))
                {
                    Properties[List] = ((List<string>)GetProperty(Groups, VirtualGroupName, List, new List<string>())).Where(Name => Name != Member).ToList();
                }
                if (AddTo != null)
                {
                    Properties[AddTo] = ((List<string>)GetProperty(Groups, VirtualGroupName, AddTo, new List<string>())).Union(new[] { Member }).ToList();
                }
            }
        }

        private static RESULT SetProperty(ConcurrentDictionary<string, ConcurrentDictionary<string, object>> Table, string Name, string PropertyName, object PropertyValue)
        {
            bool Created = false;
            Table.GetOrAdd(Name, _ => { Created = true; return new ConcurrentDictionary<string, object>(); })[PropertyName] = PropertyValue;
            return Created ? RESULT.Created : RESULT.AlreadyExists;
        }

        private static object GetProperty(ConcurrentDictionary<string, ConcurrentDictionary<string, object>> Table, string Name, string PropertyName, object DefaultValue)
        {
            return Table.TryGetValue(Name, out ConcurrentDictionary<string, object> Properties) && Properties.TryGetValue(PropertyName, out object Value) ? Value : DefaultValue;
        }

        private RESULT Print(RESULT Result, string Call, params object[] Arguments)
        {
            string Line = Call + " " + string.Join(" | ", Arguments.Select(Argument => Argument is byte[] Bytes ? "byte[" + Bytes.Length + "]" : Argument)) + " -> " + Result;
            Calls.Enqueue(Line);
            Console.WriteLine(Line);
            return Result;
        }
    }
}
