/*
 * Content view for an income or payment record that resets a cleared amount entry to "0" and lets
 * taps open the name and date pickers.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;

namespace Stock
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class IncomeOrPayView : ContentView
	{
		public IncomeOrPayView ()
		{
			InitializeComponent ();
		}

		void Entry_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
		{
			if (this.BindingContext == null || this == null)
			{
				return;
			}  

			// A lone "-" is reset too, so the amount never stays empty or as just a minus sign
			// while typing a negative number.
			if (Entry_金额.Text == null || Entry_金额.Text.Length < 1 || Entry_金额.Text.Equals("") || Entry_金额.Text.Equals("-"))
			{
				Entry_金额.Text = "0";
			}
		}

		void TapGestureRecognizer_Tapped (object sender, System.EventArgs e)
		{
			// Focusing a picker opens its selection list.
			this.namepicker.Focus();
		}

		void TapGestureRecognizer_Tapped_1 (object sender, System.EventArgs e)
		{
			this.datepicker.Focus();
		}

	}
}
