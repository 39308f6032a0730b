/*
 * Gathers the platform-specific calls the shared code needs: closing the app, Bluetooth printers,
 * camera permission, the hardware serial number, the network check and the soft keyboard.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Business;

namespace Frame
{
    /// <summary>
    /// 平台相关的设备服务，由各平台实现并注册到 DependencyService
    /// </summary>
    public interface IDevice
    {
        void CloseApp();
        Task GetBlueList(PrinterConfig printerConfig, string re);
        bool GetIsOpenBlue();
        bool GrantedCamera();
        List<PrintSetting> getPrintSetting();
        string Get设备硬件序列号();
        bool Is可以网络通信();
        void 关闭软键盘();
    }
}
