/*
 * Declares the operations a caller uses to drive a panel device: connecting, assigning and pushing
 * buttons, uploading configuration as an object or as XML bytes, reading and setting the PTT
 * delay, selecting a band and toggling modes.
 */
using DevExpress.XtraEditors;
using ZalveRex.SSCXL.Panel.Classes;

namespace ZalveRex.SSCXL.Panel.Interfaces
{
    public interface IDevice
    {
        bool Attached { get; }
        void StartConnection();
        void StopConnection();
        void ClearButtons(byte number);
        bool SetButton(string group, string band, Configuration.Button button, int no);
        void PushButton(Configuration.Button button);
        bool UploadToDevice(Configuration configuration);
        /// <summary>
        /// The nullable return lets an implementation report no delay instead of a number.
        /// </summary>
        int? GetPTTDelay();
        bool SetPTTDelay(int delay);
        DeviceIP GetIP();
        void SetBand(int bandID);
        void SetSplitSignals(Configuration configuration);
        byte ExtractLed(string led);

        bool UploadXMLToDevice(byte[] configuration);
        byte[] DownloadXMLFromDevice();
        /// <summary>
        /// Three-valued result: true, false or null.
        /// </summary>
        bool? CheckHash();

        void UploadToDeviceStartup(Configuration configuration);

        void InterlockToggle();
        void PriorityToggle();
        void InBandToggle();
        void ReadFirmwareVersion();
    }
}
