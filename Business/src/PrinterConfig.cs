/*
 * Plain print settings holder; 打印机 wraps the printer name and the other members are strings.
 */
namespace Business
{
    /// <summary>
    /// 打印设置：打印机、纸型、表头、表尾
    /// </summary>
    public class PrinterConfig
    {
        public PrintSetting 打印机 { get; set; }
        public string 纸型 { get; set; }
        public string 表头 { get; set; }
        public string 表尾 { get; set; }
    }
}
