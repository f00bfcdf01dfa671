// Stand-in for the laboratory's network instruments (devices) as the connection manager's discovery
// (069 UDPMessageListener) sees them: it answers the discovery queries ("TARGET All",
// "TARGET InstrumentType=...", "TARGET SerialNumber=...", "TARGET CheckAddress=...") that reach it on
// UDP port 50500 with two announcements: a network thermal instrument (NGDSC, the XML advertisement
// of header id 44) and a rheometer (DHR2, the binary instrument-information packet of header id
// 4103). It listens on a loopback address only and answers only senders on the loopback. Its serial
// numbers count from that address: 127.0.0.1 has DSC-0044 and DHR-4103, 127.0.0.2 DSC-0045 and DHR-4104.
// Start: CalroVex.Start.exe StandIns.NetworkInstrument [loopback address, 127.0.0.1 by default]
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace StandIns
{
    public sealed class NetworkInstrument : IDisposable
    {
        public const int QueryPort = 50500;
        public const string ThermalType = "NGDSC";
        public const string RheometerType = "DHR2";

        private readonly UdpClient _socket;
        private readonly IPAddress _address;

        public NetworkInstrument(IPAddress address)
        {
            if (!IPAddress.IsLoopback(address))
                throw new ArgumentException("The stand-in instrument listens on a loopback address only.");
            _address = address;
            int number = address.GetAddressBytes()[3] - 1;
            ThermalSerial = "DSC-" + (44 + number).ToString("D4");
            RheometerSerial = "DHR-" + (4103 + number).ToString("D4");
            _socket = new UdpClient(new IPEndPoint(address, QueryPort));
            new Thread(Answer) { IsBackground = true, Name = "Stand-in instrument" }.Start();
        }

        public string ThermalSerial { get; }
        public string RheometerSerial { get; }

        public static void Main(string[] args)
        {
            var address = IPAddress.Parse(args.Length > 0 ? args[0] : "127.0.0.1");
            using (var instrument = new NetworkInstrument(address))
            {
                Console.WriteLine("Stand-in instruments {0} ({1}) and {2} ({3}) answer discovery on {4}:{5}.",
                    instrument.ThermalSerial, ThermalType, instrument.RheometerSerial, RheometerType, address, QueryPort);
                Thread.Sleep(Timeout.Infinite);
            }
        }

        public void Dispose()
        {
            _socket.Close();
        }

        private void Answer()
        {
            while (true)
            {
                IPEndPoint sender = null;
                byte[] query;
                try
                {
                    query = _socket.Receive(ref sender);
                }
                catch (Exception)
                {
                    return; // closed
                }
                if (!IPAddress.IsLoopback(sender.Address))
                    continue;
                string text = Encoding.UTF8.GetString(query);
                foreach (byte[] answer in new[]
                {
                    Wanted(text, ThermalSerial, ThermalType) ? ThermalAdvertisement() : null,
                    Wanted(text, RheometerSerial, RheometerType) ? RheometerPacket() : null,
                })
                {
                    if (answer != null)
                        _socket.Send(answer, answer.Length, sender);
                }
            }
        }

        /// <summary>Whether a query asks for the instrument of this serial number and type.</summary>
        private bool Wanted(string query, string serial, string type)
        {
            if (!query.StartsWith("TARGET ", StringComparison.Ordinal))
                return false;
            string target = query.Substring("TARGET ".Length).Trim();
            if (target == "All")
                return true;
            int equals = target.IndexOf('=');
            if (equals < 0)
                return false;
            string key = target.Substring(0, equals), value = target.Substring(equals + 1);
            switch (key)
            {
                case "SerialNumber":
                    return value == serial;
                case "InstrumentType":
                    return string.Equals(value, type, StringComparison.OrdinalIgnoreCase);
                case "CheckAddress":
                    return value.Split(':')[0] == _address.ToString();
                default:
                    return false;
            }
        }

        /// <summary>The XML advertisement of a network thermal instrument: the header (id 44), the
        /// Advertisement document, and the 4 closing bytes the listener leaves out.</summary>
        private byte[] ThermalAdvertisement()
        {
            string xml = "<?xml version=\"1.0\" encoding=\"utf-8\"?><Advertisement>" +
                "<PortNumber>8080</PortNumber><InstrumentId>1</InstrumentId><AccessoryBits>0</AccessoryBits>" +
                "<Temperature>25.4</Temperature><TemperatureUnits>°C</TemperatureUnits><NetMask>255.0.0.0</NetMask>" +
                "<InstrumentSerialNumber>" + ThermalSerial + "</InstrumentSerialNumber><InstrumentType>DSC</InstrumentType>" +
                "<InstrumentName>Stand-in DSC</InstrumentName><InstrumentLocation>Loopback</InstrumentLocation>" +
                "<InstrumentLocale>en-US</InstrumentLocale><InstrumentVersion>1.0.0.44</InstrumentVersion>" +
                "<ShortStatus>Idle</ShortStatus><NumberOfConnections>0</NumberOfConnections></Advertisement>";
            return Packet(44, w => w.Write(Encoding.UTF8.GetBytes(xml)), new byte[4]);
        }

        /// <summary>The binary instrument-information packet of a rheometer: the header (id 4103) and
        /// its records, each an id, a type, a size and the value; the address and net mask come first.</summary>
        private byte[] RheometerPacket()
        {
            return Packet(4103, w =>
            {
                Record(w, 8218, _address.GetAddressBytes());                            // IP address
                Record(w, 8195, new byte[] { 255, 0, 0, 0 });                           // net mask
                Record(w, 8215, BitConverter.GetBytes(54u));                            // module id: DHR2
                Record(w, 8217, BitConverter.GetBytes(0x00010000u));                    // version 1.0
                Record(w, 8194, Encoding.Unicode.GetBytes(RheometerSerial + "\0"));     // serial number
                Record(w, 8192, Encoding.Unicode.GetBytes("Stand-in DHR\0"));           // name
                Record(w, 8219, Encoding.Unicode.GetBytes("Loopback\0"));               // location
                Record(w, 8221, Encoding.Unicode.GetBytes("Idle\0"));                   // state
            }, new byte[0]);
        }

        private static void Record(BinaryWriter w, uint id, byte[] value)
        {
            w.Write(id);
            w.Write(0u);
            w.Write((uint)value.Length);
            w.Write(value);
        }

        private static byte[] Packet(uint id, Action<BinaryWriter> body, byte[] tail)
        {
            var content = new MemoryStream();
            var w = new BinaryWriter(content);
            body(w);
            w.Write(tail);
            var packet = new MemoryStream();
            var h = new BinaryWriter(packet);
            h.Write(new byte[] { (byte)'T', (byte)'A', (byte)'I' }); // token
            h.Write((byte)0);                                         // socket
            h.Write((uint)(32 + content.Length));                     // size
            h.Write(0u);                                              // command
            h.Write(0u);                                              // status
            h.Write(id);
            h.Write(0u);                                              // window
            h.Write(0u);                                              // item type
            h.Write(1u);                                              // item count
            h.Write(content.ToArray());
            return packet.ToArray();
        }
    }
}
