/*
 * Sends one LAN packet to loopback, captures it through SendDataCompleted and compares its hex
 * with a fixed string, exiting 0 on match.
 */
#:project ../src
using Communication;

Environment.SetEnvironmentVariable("COMMUNICATION_LAN", "127.0.0.1:6000");
var c = new Communication.Communication { localIPAddress = "127.0.0.1" };
byte[] sent = [], addtional = [1, 100];
c.SendDataCompleted += (ref byte[] data) => sent = data;
c.InitSocket(PortType.LAN);
c.Send_LAN(1, 2, 0x31, ref addtional);
bool passed = Convert.ToHexString(sent) == "7F00000148444C4D495241434C45AAAA0DFEFEFFFE00310102016466F8";
Console.WriteLine(passed ? "1 passed, 0 failed" : "0 passed, 1 failed");
return passed ? 0 : 1;
