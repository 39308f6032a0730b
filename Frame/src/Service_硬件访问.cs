/*
 * Thin static wrappers over the platform: dialling opens a tel: URI, while the keyboard,
 * serial-number and network checks are forwarded to the IDevice implementation found through
 * DependencyService.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 硬件访问：电话、软键盘、设备序列号、网络状态
    /// </summary>
    public static class Service_硬件访问
    {
        public static void PlacePhoneCall(string number)
        {
            Device.OpenUri(new Uri("tel:" + number));
        }

        public static void do_安卓关闭软键盘()
        {
            // If the lookup gives null, nothing is called.
            ToolHepler.Get_接口对应的实例<IDevice>()?.关闭软键盘();
        }

        public static Task<string> Get_设备硬件序列号()
        {
            // Wraps the synchronous result in an already completed task.
            return Task.FromResult(ToolHepler.Get_接口对应的实例<IDevice>().Get设备硬件序列号());
        }

        public static bool is可以网络通信()
        {
            return ToolHepler.Get_接口对应的实例<IDevice>().Is可以网络通信();
        }
    }
}
