/*
 * Builds framed UDP packets from an address, an operation code and a payload, appends a CRC and
 * sends them on the socket for the chosen PortType. InitSocket for that type and localIPAddress
 * must be set first, since each packet begins with the address bytes.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;

namespace Communication
{
    public enum PortType { LAN, WAN }

    public delegate void DataCompletedHandler(ref byte[] addtional);

    [ComSourceInterfaces(typeof(ICommunicationEvent))]
    public class Communication : ICommunication
    {
        public event DataCompletedHandler SendDataCompleted;
        /// <summary>
        /// Indexed by the PortType value, LAN at 0 and WAN at 1.
        /// </summary>
        readonly UdpClient[] sockets = new UdpClient[2];
        public string localIPAddress { get; set; }
        public string macAddress { get; set; }

        /// <summary>
        /// A negative index returns every IPv4 address; otherwise only the one at that position, or
        /// an empty array.
        /// </summary>
        public string[] GetLocalIPAddressList(int index = -1) => Dns.GetHostAddresses("")
            .Where(a => a.AddressFamily == AddressFamily.InterNetwork).Select(a => a.ToString())
            .Where((a, i) => index < 0 || i == index).ToArray();

        public bool InitSocket(PortType pt)
        {
            // The LAN socket binds port 6000; WAN takes any free port.
            sockets[(int)pt] = new UdpClient(pt == PortType.LAN ? 6000 : 0) { EnableBroadcast = true };
            return true;
        }

        public bool Send_LAN(byte subnetID, byte deviceID, int operateCode, ref byte[] addtional) =>
            Send(PortType.LAN, subnetID, deviceID, operateCode, addtional);
        public bool Send_WAN(byte subnetID, byte deviceID, int operateCode, ref byte[] addtional) =>
            Send(PortType.WAN, subnetID, deviceID, operateCode, addtional);
        public bool LAN_Scan_Device_Online() => LAN_Scan_Device_Online(255, 255);
        public bool LAN_Scan_Device_Online(byte subnetID, byte deviceID) => Send(PortType.LAN, subnetID, deviceID, 0x000E, []);
        public bool WAN_Scan_Device_Online() => WAN_Scan_Device_Online(255, 255);
        public bool WAN_Scan_Device_Online(byte subnetID, byte deviceID) => Send(PortType.WAN, subnetID, deviceID, 0x000E, []);

        bool Send(PortType pt, byte subnetID, byte deviceID, int operateCode, byte[] addtional)
        {
            // The length byte counts itself through the CRC: two payload bytes give 11 + 2 = 13.
            byte[] data = [.. IPAddress.Parse(localIPAddress).GetAddressBytes(), .. "HDLMIRACLE"u8, 0xAA, 0xAA,
                (byte)(11 + addtional.Length), 0xFE, 0xFE, 0xFF, 0xFE, (byte)(operateCode >> 8), (byte)operateCode,
                subnetID, deviceID, .. addtional, 0, 0];
            int crc = 0;
            // For an IPv4 address, index 16 is the length byte, so the CRC covers it up to the two
            // zero placeholders, taken high bit first.
            foreach (byte b in data[16..^2])
                for (int bit = 7; bit >= 0; bit--)
                    crc = (crc << 1 ^ ((crc >> 15 ^ b >> bit) & 1) * 0x1021) & 0xFFFF;
            (data[^2], data[^1]) = ((byte)(crc >> 8), (byte)crc);
            // COMMUNICATION_LAN or COMMUNICATION_WAN, as address:port, replaces the broadcast
            // target.
            string to = Environment.GetEnvironmentVariable("COMMUNICATION_" + pt) ?? "255.255.255.255:6000";
            sockets[(int)pt].Send(data, data.Length, IPEndPoint.Parse(to));
            SendDataCompleted?.Invoke(ref data);
            return true;
        }
    }
}
