// Stands in for the phone's own services behind Frame.IDevice: hardware id, network, camera permission,
// the paired Bluetooth printer (what it prints goes to the output), the soft keyboard and closing the app.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Business;
using Frame;

namespace PhoneHost
{
    public sealed class PhoneDevice : IDevice
    {
        const string Printer = "蓝牙打印机";

        public void CloseApp() => Phone.Current.Quit();

        public Task GetBlueList(PrinterConfig printerConfig, string re)
        {
            Phone.Current.Emit("打印 " + (printerConfig?.打印机?.打印机名称 ?? Printer));
            foreach (var line in re.TrimEnd().Split('\n')) Phone.Current.Emit(line.TrimEnd('\r'));
            return Task.CompletedTask;
        }

        public bool GetIsOpenBlue() => true;
        public bool GrantedCamera() => true;
        public List<PrintSetting> getPrintSetting() => new List<PrintSetting> { new PrintSetting { 打印机名称 = Printer } };

        /// <summary>Made once and kept in the data folder, so it stays the same across starts.</summary>
        public string Get设备硬件序列号()
        {
            string file = Path.Combine(Phone.DataDir, "hardware-id");
            if (!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant());
            return File.ReadAllText(file).Trim();
        }

        public bool Is可以网络通信() => true;
        public void 关闭软键盘() => Phone.Current.Loop.Post(() => Phone.Current.Focus(null));
    }
}
