// Stand-in for WMI (System.Management), which Mono leaves unimplemented: only the
// Win32_NetworkAdapterConfiguration class that part 002 asks for, read from this machine's
// real network interfaces.
using System.Collections;
using System.Net.NetworkInformation;

namespace System.Management
{
    public class ManagementClass
    {
        private readonly string mPath;

        public ManagementClass(string path)
        {
            mPath = path;
        }

        public ManagementObjectCollection GetInstances()
        {
            if (mPath != "Win32_NetworkAdapterConfiguration")
                throw new NotSupportedException("WMI class " + mPath);
            ArrayList list = new ArrayList();
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                // Loopback and address-less adapters are skipped here, while WMI also lists such
                // adapters, with a null MACAddress.
                if (nic.NetworkInterfaceType == NetworkInterfaceType.Loopback) continue;
                byte[] mac = nic.GetPhysicalAddress().GetAddressBytes();
                if (mac.Length == 0) continue;
                ManagementObject adapter = new ManagementObject();
                // WMI gives the address as six upper-case hex pairs joined by colons.
                adapter.Properties["MacAddress"] = BitConverter.ToString(mac).Replace("-", ":");
                adapter.Properties["IPEnabled"] = nic.OperationalStatus == OperationalStatus.Up
                    && nic.GetIPProperties().UnicastAddresses.Count > 0;
                list.Add(adapter);
            }
            return new ManagementObjectCollection(list);
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly ArrayList mItems;

        internal ManagementObjectCollection(ArrayList items)
        {
            mItems = items;
        }

        public IEnumerator GetEnumerator()
        {
            return mItems.GetEnumerator();
        }
    }

    public class ManagementObject
    {
        internal readonly Hashtable Properties = new Hashtable();

        public object this[string propertyName]
        {
            // An unknown property name gives null here, while WMI throws ManagementException.
            get { return Properties[propertyName]; }
        }
    }
}
