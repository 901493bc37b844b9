// Stand-in for Xamarin.Essentials' DeviceInfo: an Android phone run on this machine (a virtual device).
using System;
using System.IO;

namespace Xamarin.Essentials
{
    public enum DeviceType
    {
        Unknown,
        Physical,
        Virtual
    }

    public readonly struct DevicePlatform
    {
        private readonly string _name;

        private DevicePlatform(string name)
        {
            _name = name;
        }

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public override string ToString() => _name ?? string.Empty;
    }

    public readonly struct DeviceIdiom
    {
        private readonly string _name;

        private DeviceIdiom(string name)
        {
            _name = name;
        }

        public static DeviceIdiom Phone { get; } = new DeviceIdiom("Phone");

        public override string ToString() => _name ?? string.Empty;
    }

    public static class DeviceInfo
    {
        public static string Model => ReadMachineInfo("product_name");

        public static string Manufacturer => ReadMachineInfo("sys_vendor");

        public static string Name => Environment.MachineName;

        public static string VersionString => Environment.OSVersion.Version.ToString();

        /// <summary>
        /// Fixed here, where the real values describe the device the app runs on.
        /// </summary>
        public static DevicePlatform Platform => DevicePlatform.Android;

        public static DeviceIdiom Idiom => DeviceIdiom.Phone;

        public static DeviceType DeviceType => DeviceType.Virtual;

        /// <summary>
        /// Reads the host's Linux DMI files; any failure gives "Unknown".
        /// </summary>
        private static string ReadMachineInfo(string name)
        {
            try
            {
                return File.ReadAllText(Path.Combine("/sys/class/dmi/id", name)).Trim();
            }
            catch (Exception)
            {
                return "Unknown";
            }
        }
    }
}
