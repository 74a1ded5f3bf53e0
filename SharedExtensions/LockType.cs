/*
 * Defines the three lock kinds as plain enum values.
 */
namespace SharedExtensions
{
    /// <summary>
    /// With no explicit values, Reader is 0, Writer 1 and UpgradableReader 2.
    /// </summary>
    public enum LockType { Reader, Writer, UpgradableReader }
}
