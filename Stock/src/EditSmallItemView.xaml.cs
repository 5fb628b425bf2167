/*
 * Edits one SmallItems record in a dialog. InitializeAsync sets Data from the navigation argument,
 * or a new record if there is none. The save command passes Data to Save_小资料, shows any error as a
 * toast, and otherwise sets a return value and closes the dialog.
 */
using Business;
using Frame;
using System;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EditSmallItemView : ContentView
	{
		public EditSmallItemView ()
		{
			InitializeComponent ();
		}
	}

	public class EditSmallItemViewModel : ViewModelBase
	{
		private SmallItems _Data;
		public ICommand SaveSmallItem_Command
		{
			get
			{
				// Each read of the property builds a new Command.
				return new Xamarin.Forms.Command(async (obj) =>
				{
					if(Data == null)
					{
                        Toast("保存的数据为空");
                        return; 
					}
					BizResult<bool> result = Business.Biz_所有业务.doc_小资料.Save_小资料(Data);
					// Success is judged only by an empty ErrorMessage.
					if(!string.IsNullOrEmpty(result.ErrorMessage))
					{
						Toast(result.ErrorMessage);
                         return;
					}
					SetReturnValue(false);
					await Service_界面跳转.CloseDialog();
				});
			}
		}

		public SmallItems Data
		{
			set
			{
				_Data = value;
				OnPropertyChanged("Data");
			}

			get
			{
				return this._Data;
			}
		}

		public override void InitializeAsync(Object navigationData)
		{
			if(navigationData != null)
			{
				// A non-null argument that is not SmallItems throws InvalidCastException here.
				Data = (SmallItems)navigationData;
			}
			else
			{
				Data = new SmallItems();
			}
		}
	}
}
