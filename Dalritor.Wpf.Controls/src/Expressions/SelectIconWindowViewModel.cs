/*
 * View model for choosing an entity icon. It lists every icon from the icon table sorted by name,
 * with a "none" placeholder at index 0, and lets the user add an icon from a file, remove the
 * selected one, or save its raw bytes to a file. Setting the selection to null stores the
 * placeholder instead. Remove and download are enabled only while something other than the
 * placeholder is selected. The last folder used for adding is kept in a static field, so it
 * carries over to later instances.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Extensions;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;
using Image = System.Windows.Media.ImageSource;
namespace Dalritor.Wpf.Controls.Expressions
{
	public class SelectIconWindowViewModel : ViewModelBase
	{
		/// <summary>
		/// One list row. EntityIcon is null only for the placeholder row.
		/// </summary>
		public class ImageViewModel
		{
			public Image Image { get; set; }
			public string Label { get; set; }

			public IEntityIcon EntityIcon { get; set; }

			public override string ToString()
			{
				return Label;
			}
		}

		private readonly IUIApplicationService _uiApplicationService;
		private readonly IEntityIconTable _entityIconTable;
		private ImageViewModel _selectedImageViewModel;
		/// <summary>
		/// Static, so every instance shares it. Only a successful add sets it. Both dialogs fall
		/// back to My Pictures while it is null or empty.
		/// </summary>
		private static string _lastDirectory;

		/// <summary>
		/// Placeholder row with no image and no icon. Reference comparisons against this exact
		/// instance drive command enabling.
		/// </summary>
		private readonly ImageViewModel _nullValue =
			new ImageViewModel { Label = Dalritor.Common.Resource.Properties.Resources.ModelName_None };

		public SelectIconWindowViewModel(IUIApplicationService uiApplicationService, IEntityIconTable entityIconTable)
		{
			_uiApplicationService = uiApplicationService;
			_entityIconTable = entityIconTable;
			AddImageCommand = new RelayCommand(AddImage);
			// The check is against the placeholder rather than null, because the selection setter
			// turns null into _nullValue.
			RemoveImageCommand = new RelayCommand(RemoveImage, () => SelectedImageViewModel != _nullValue);
			DownloadImageCommand = new RelayCommand(DownloadImage, () => SelectedImageViewModel != _nullValue);
			ImageSource =
				new ObservableCollection<ImageViewModel>(
					_entityIconTable.GetAllIcons().Select(entityIcon =>
							new ImageViewModel
							{
								Label = entityIcon.Name,
								Image = entityIcon.Bitmap,
								EntityIcon = entityIcon
							})
						.OrderBy(ivm => ivm.Label));
			// Inserted after sorting, so the placeholder stays first regardless of labels.
			ImageSource.Insert(0, _nullValue);
		}

		private void DownloadImage()
		{
			// The field is still null before the first assignment, since the setter's null mapping
			// has not run yet.
			if (SelectedImageViewModel == null)
				return;
			try
			{
				using (var sfg = new SaveFileDialog())
				{
					sfg.InitialDirectory = _lastDirectory.IsNullOrEmpty() ? System.Environment.GetFolderPath(Environment.SpecialFolder.MyPictures) : _lastDirectory;
					sfg.Filter = Dalritor.Common.Resource.Properties.Resources.Filters_Png;
					sfg.OverwritePrompt = true;
					// The suggested file name is the icon's name. The bytes are written exactly as
					// stored, with no conversion to the PNG filter's format.
					sfg.FileName = SelectedImageViewModel.EntityIcon.Name;
					if (sfg.ShowDialog() == DialogResult.OK)
					{
						File.WriteAllBytes(sfg.FileName, SelectedImageViewModel.EntityIcon.RawData);
					}
				}
			}
			catch (Exception ex)
			{
				// Any failure, from the dialog or the write, is reported as a message rather than
				// thrown.
				_uiApplicationService.ShowMessage(ex.Message);
			}
		}

		private void RemoveImage()
		{
			// Nothing happens unless the user confirms the removal.
			if (SelectedImageViewModel != null &&
				_uiApplicationService.ShowRemovalConfirmation(
					SelectedImageViewModel, Dalritor.Common.Resource.Properties.Resources.Image, Dalritor.Common.Resource.Properties.Resources.Images))
			{
				try
				{
					// The table is updated first. If removal throws, the list and the selection
					// stay unchanged.
					_entityIconTable.RemoveIconById(SelectedImageViewModel.EntityIcon.Id);
					ImageSource.Remove(SelectedImageViewModel);
					// Null is stored as the placeholder, which also disables remove and download
					// again.
					SelectedImageViewModel = null;
				}
				catch (Exception ex)
				{
					_uiApplicationService.ShowMessage(ex.Message);
				}
			}
		}

		private void AddImage()
		{
			using (var opf = new OpenFileDialog())
			{
				try
				{
					opf.Multiselect = false;
					opf.InitialDirectory =
						_lastDirectory.IsNullOrEmpty()
							? System.Environment.GetFolderPath(Environment.SpecialFolder.MyPictures)
							: _lastDirectory;
					opf.Filter = Dalritor.Common.Resource.Properties.Resources.Filters_PngGifJpg;
					
					if (opf.ShowDialog() == DialogResult.OK)
					{
						var imageBytes = File.ReadAllBytes(opf.FileName);
						// The icon is created in the table before the duplicate check. The check
						// relies on the returned Id matching an existing row when the content is
						// already present.
						var entityIcon = _entityIconTable.CreateIcon(Path.GetFileNameWithoutExtension(opf.FileName), imageBytes);

						// Set only after reading and creating succeed, so a failed add keeps the
						// previous folder.
						_lastDirectory = Path.GetDirectoryName(opf.FileName);

						// If a row already has the same Id, that row is selected and an info
						// message is shown instead of adding a second row.
						var imageViewModel = ImageSource.FirstOrDefault(vm => vm.EntityIcon?.Id == entityIcon.Id);
						if (imageViewModel != null)
						{
							_uiApplicationService.ShowInfo("Иконка с таким содержанием уже существует.");
							SelectedImageViewModel = imageViewModel;
							return;
						}

						var imageVm = new ImageViewModel
						{
							Label = entityIcon.Name,
							Image = entityIcon.Bitmap,
							EntityIcon = entityIcon
						};
						ImageSource.Add(imageVm);
						SelectedImageViewModel = imageVm;
					}
				}
				catch (Exception ex)
				{
					_uiApplicationService.ShowMessage(ex.Message);
				}
			}
		}

		public RelayCommand AddImageCommand { get; }
		public RelayCommand RemoveImageCommand { get; }
		public RelayCommand DownloadImageCommand { get; }

		public ObservableCollection<ImageViewModel> ImageSource { get; set; }

		public ImageViewModel SelectedImageViewModel
		{
			get
			{
				return _selectedImageViewModel;
			}
			set
			{
				// Null becomes the placeholder, and SelectedImage is cleared along with it.
				var setValue = value;
				if (value != null)
					SelectedImage = value.Image;
				else
				{
					setValue = _nullValue;
					SelectedImage = null;
				}
				// Raises change notifications for both properties. Command availability is
				// re-evaluated only when the stored value actually changes.
				if (SetPropertyValue(ref _selectedImageViewModel, setValue, "SelectedImageViewModel", "SelectedImage"))
				{
					RemoveImageCommand.OnCanExecuteChanged();
					DownloadImageCommand.OnCanExecuteChanged();
				}
			}
		}

		public Image SelectedImage { get; private set; }

		/// <summary>
		/// Reads null while the placeholder is selected, because its EntityIcon is null.
		/// </summary>
		public IEntityIcon SelectedEntityIcon
		{
			get
			{
				return SelectedImageViewModel?.EntityIcon;
			}
			set
			{
				// Matches by Id against the loaded rows. An unknown Id or a null value selects the
				// placeholder.
				SelectedImageViewModel = value == null ? null : ImageSource.FirstOrDefault(i => Equals(i.EntityIcon?.Id, value.Id));
			}
		}

		public void SelectIcon(int id)
		{
			// Selects the row whose icon has this Id, or the placeholder when none matches.
			SelectedImageViewModel = ImageSource.FirstOrDefault(i => i.EntityIcon?.Id == id);
		}

	}
}
