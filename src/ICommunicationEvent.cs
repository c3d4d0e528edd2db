/*
 * Defines the IDispatch event interface that COM clients implement to receive incoming frames and
 * send and receive completion notices; each DispId fixes the dispatch identifier a late-bound
 * client binds to.
 */
using System.Runtime.InteropServices;

namespace Communication
{
    [Guid("D097C551-1828-4AD9-8C67-CE3C7AD729C7")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ICommunicationEvent
    {
        [DispId(1)]
        void DataArrival(byte subnetID, byte deviceID, int deviceType, int operateCode, int lengthOfAddtional, 
            ref byte[] addtional);
        [DispId(2)]
        void SendDataCompleted(ref byte[] addtional);
        [DispId(3)]
        void ReceiveDataCompleted(ref byte[] addtional);
    }
}
