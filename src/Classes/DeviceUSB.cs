/*
 * Offers each serial port that opens, in the order GetPortNames lists them, to Device as a
 * candidate stream; Device keeps the first one that answers and closes the ones it tried that did
 * not.
 */
namespace ZalveRex.SSCXL.Panel.Classes
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.IO.Ports;

    /// <summary>
    /// The device over USB: the serial port (115200 8N1) that answers as the device.
    /// </summary>
    public class DeviceUSB : Device
    {
        protected override IEnumerable<Stream> OpenStreams()
        {
            foreach (string name in SerialPort.GetPortNames())
            {
                SerialPort port = new SerialPort(name, 115200, Parity.None, 8, StopBits.One)
                {
                    ReadTimeout = KeepAliveTimeout,
                    WriteTimeout = ReplyTimeout
                };
                try
                {
                    port.Open();
                }
                catch (Exception)
                {
                    continue;
                }
                // Yielded lazily: Device stops iterating at the first port that answers, so the
                // ports after it are never opened.
                yield return port.BaseStream;
            }
        }
    }
}
