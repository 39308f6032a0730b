namespace Business
{
    /// <summary>
    /// 蓝牙打印机
    /// </summary>
    public class PrintSetting
    {
        public string 打印机名称 { get; set; }
    }
}
