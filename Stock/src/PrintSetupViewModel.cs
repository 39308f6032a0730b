/*
 * Edits the printer, paper type, 表头 and 表尾 held in global_Set.Instance.printerConfig.
 * InitializeAsync seeds defaults, loads printers from the platform IDevice and then overlays any
 * saved config. Save_Command packs the current selections into a new PrinterConfig, replaces the
 * global one and closes the window.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.NetworkInformation;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
	public class PrintSetupViewModel : ViewModelBase
	{
		private ObservableCollection<string> _纸型列表;
		private string _企业名称;
		private string _ZhiXing_Now;
		private string _表头;
		private string _表尾;
		private List<PrintSetting> _Printers;
		private PrintSetting _Printer_Now;
		
		/// <summary>
		/// Each read of this property builds a new Command. Its handler reads the bound properties
		/// when it runs, so whatever is selected at that moment is what gets saved.
		/// </summary>
		public ICommand Save_Command
		{
			get
			{
				return new Command<object>(async(obj)=> 
				{
					PrinterConfig printerConfig = new PrinterConfig();
					printerConfig.打印机 = this.Printer_Now;
					printerConfig.纸型 = this.ZhiXing_Now;
					// Null texts become empty strings. They are written back through the
					// properties, so the bound fields update as well.
					if (this.表头==null)
					{
						this.表头 = "";
					}
					if (this.表尾 == null)
					{
						this.表尾 = "";
					}
					printerConfig.表头 = this.表头;
					printerConfig.表尾 = this.表尾;

					global_Set.Instance.printerConfig = printerConfig;

					this.Toast("保存成功");
					await Service_导航.CloseWindows();
				});
			}
		}
		public ObservableCollection<string> 纸型列表 
		{
			get
			{
				return this._纸型列表;
			}
			set
			{
				this._纸型列表 = value;
				this.OnPropertyChanged("纸型列表");
			}
		}
		public string 企业名称
		{
			get
			{
				return this._企业名称;
			}
			set
			{
				this._企业名称 = value;
				this.OnPropertyChanged("企业名称");
			}
		}
		public string ZhiXing_Now
		{
			get
			{
				return this._ZhiXing_Now;
			}
			set
			{
				this._ZhiXing_Now = value;
				this.OnPropertyChanged("ZhiXing_Now");
			}
		}
		
		public string 表头
		{
			get
			{
				return this._表头;
			}
			set
			{
				this._表头 = value;
				this.OnPropertyChanged("表头");
			}
		}
		public string 表尾
		{
			get
			{
				return this._表尾;
			}
			set
			{
				this._表尾 = value;
				this.OnPropertyChanged("表尾");
			}
		}
		public List<PrintSetting> Printers
		{
			get
			{
				return this._Printers;
			}
			set
			{
				this._Printers = value;
				this.OnPropertyChanged("Printers");
			}
		}
		public PrintSetting Printer_Now
		{
			get
			{
				return this._Printer_Now;
			}
			set
			{
				this._Printer_Now = value;
				this.OnPropertyChanged("Printer_Now");
			}
		}
        public async override void InitializeAsync(object navigationData)
        {
			PrinterConfig printerConfig = global_Set.Instance.printerConfig;
			this.企业名称 = global_Set.Instance.seriviceGlobalSet.企业名称;
			纸型列表 = new ObservableCollection<string>() { "POS机纸宽58MM","POS机纸宽80MM" };
			ZhiXing_Now = 纸型列表[0];

			// A missing IDevice counts the same as GetIsOpenBlue returning false, so the early
			// return below also keeps a null device from being used.
			IDevice device = ToolHepler.Get_接口对应的实例<IDevice>();
			bool isOpenBlue = false;
            if (device!=null)
            {
				isOpenBlue = device.GetIsOpenBlue();
			}
            if (!isOpenBlue)
            {
				this.Toast("请打开蓝牙");
				// Returning here skips loading printers and restoring the saved config, so
				// Printers and Printer_Now keep whatever values they had before.
				return;
            }
			Printers = device.getPrintSetting();
            if (Printers.Count > 0)
            {
				Printer_Now = Printers[0];
            }

            // A saved config overrides the defaults set above. Its 纸型 replaces the first list
            // entry even if it is not one of the two listed values.
            if (printerConfig != null)
            {
				this.表头 = printerConfig.表头;
				this.表尾 = printerConfig.表尾;
				ZhiXing_Now = printerConfig.纸型;

				if (this.Printers.Count < 1) return;
				if (printerConfig.打印机 == null) return;
				// The saved printer is matched by 打印机名称 rather than by reference. With no match,
				// Printer_Now stays Printers[0].
				foreach (var item in Printers)
				{
					if (printerConfig.打印机.打印机名称.Equals(item.打印机名称))
					{
						Printer_Now = item;
						break;
					}
				}
				return;
			}
		}
	}
}
