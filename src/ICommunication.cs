/*
 * Defines an IDispatch (late-bound) COM interface. Callers can list local IP addresses, open a
 * socket for a given port type, send commands addressed by subnet and device ID over LAN or WAN,
 * and scan for devices online.
 */
using System;
using System.Runtime.InteropServices;

namespace Communication
{
    [Guid("EB20830C-C8C6-43B5-B7CD-261B68DDCCEF")]
    [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface ICommunication
    {
        string[] GetLocalIPAddressList(int index = -1);
        string localIPAddress { get; set; }
        string macAddress { get; set; }

        bool InitSocket(PortType pt);
        /// <summary>
        /// The byte array is passed by ref, so it is marshalled in both directions across the COM
        /// boundary.
        /// </summary>
        bool Send_LAN(byte subnetID, byte deviceID, int operateCode, ref byte[] addtional);
        bool Send_WAN(byte subnetID, byte deviceID, int operateCode, ref byte[] addtional);

        bool LAN_Scan_Device_Online();
        bool LAN_Scan_Device_Online(byte subnetID, byte deviceID);

        bool WAN_Scan_Device_Online();
        bool WAN_Scan_Device_Online(byte subnetID, byte deviceID);
    }
}
