using Microsoft.Win32;

namespace SharedExtensions
{
    /// <summary>
    /// Reads and writes values in the 32-bit view of the registry. Key names start with the hive,
    /// e.g. "HKEY_LOCAL_MACHINE\SOFTWARE\Vendor".
    /// </summary>
    public static class Registry32
    {
        // Mono keeps the registry in files and fails on a key opened and closed by several threads at
        // once ("marked for deletion"), so the calls take turns.
        private static readonly object Lock = new object();

        public static object GetValue(string KeyName, string ValueName, object DefaultValue)
        {
            lock (Lock)
            using (RegistryKey Key = OpenBaseKey(KeyName, out string SubKeyName).OpenSubKey(SubKeyName))
            {
                return Key == null ? DefaultValue : Key.GetValue(ValueName, DefaultValue);
            }
        }

        public static void SetValue(string KeyName, string ValueName, object Value, RegistryValueKind ValueKind)
        {
            lock (Lock)
            using (RegistryKey Key = OpenBaseKey(KeyName, out string SubKeyName).CreateSubKey(SubKeyName))
            {
                Key.SetValue(ValueName, Value, ValueKind);
            }
        }

        private static RegistryKey OpenBaseKey(string KeyName, out string SubKeyName)
        {
            string[] Parts = KeyName.Split(new[] { '\\' }, 2);
            SubKeyName = Parts.Length > 1 ? Parts[1] : string.Empty;
            RegistryHive Hive = Parts[0] == "HKEY_CURRENT_USER" ? RegistryHive.CurrentUser : RegistryHive.LocalMachine;
            return RegistryKey.OpenBaseKey(Hive, RegistryView.Registry32);
        }
    }
}
