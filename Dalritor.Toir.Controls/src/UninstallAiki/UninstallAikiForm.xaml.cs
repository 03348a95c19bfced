using System.Windows;
using DevExpress.Xpf.Core;

namespace Dalritor.Toir.Controls.UninstallAiki
{
	/// <inheritdoc cref="DXWindow" />
	/// <summary>
	/// Форма для ввода параметров операции Демонтаж АиКИ с ВС
	/// </summary>
	public partial class UninstallAikiForm
	{
		/// <summary>
		/// Конструктор
		/// </summary>
		public UninstallAikiForm()
		{
			InitializeComponent();
		}

		private void ButtonOk_OnClick(object sender, RoutedEventArgs e)
		{
			// Closes the window only when the removal succeeded; a false result keeps the form
			// open for corrections.
			if (((UninstallAikiViewModel)DataContext).DoUninstall() == true)
				DialogResult = true;
		}
	}
}
