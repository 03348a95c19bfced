/*
 * Holds one row of a grid of structure elements, flattening a
 * BaseElementOfRealToirObjectStructureModel into display-ready values. The constructor copies the
 * text fields directly and turns each counter value into its StringPresentation text. It also
 * picks highlight brushes for the two remainder columns from flags on the model. Every property
 * except the two brushes is written through ViewModelBase.SetPropertyValue under its own name.
 */
using System.Windows.Media;
using Dalritor.Core.Common;
using Dalritor.Toir.Entities.Models.BaseElementOfRealToirObjectStructureList;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Toir.Controls.CustomGrids.BaseElementOfRealToirObjectStructureListViewer
{
	internal class BaseElementOfRealToirObjectStructureViewModel : ViewModelBase
{
		private string _folder;

		private string _numberInFolder;

		private string _nameRus;

		private string _placement;

		private string _drawingNumber;

		private string _serialNumber;

		private string _parentObjectName;

		private string _totalPpr;

		private string _totalSne;

		private string _remainderPpr;

		private string _remainderSne;

		private string _unitOfMeasure;

		private IUniqueIdentifier _counterClassUid;

		private BaseElementOfRealToirObjectStructure _aiki;

		public BaseElementOfRealToirObjectStructure Aiki
{
			get
{
				return _aiki;
			}

			set
{
				// The property name is passed as a literal string here and in every setter below,
				// so renaming a property means updating its string too.
				SetPropertyValue(ref _aiki, value, "Aiki"	);
			}
		}

		public string Folder
{
			get
{
				return _folder;
			}

			set
{
				SetPropertyValue(ref _folder, value, "Folder"	);
			}
		}

		public string NumberInFolder
{
			get
{
				return _numberInFolder;
			}

			set
{
				SetPropertyValue(ref _numberInFolder, value, "NumberInFolder"	);
			}
		}

		public string NameRus
{
			get
{
				return _nameRus;
			}

			set
{
				SetPropertyValue(ref _nameRus, value, "NameRus"	);
			}
		}

		public string Placement
{
			get
{
				return _placement;
			}

			set
{
				SetPropertyValue(ref _placement, value, "Placement"	);
			}
		}

		public string DrawingNumber
{
			get
{
				return _drawingNumber;
			}

			set
{
				SetPropertyValue(ref _drawingNumber, value, "DrawingNumber"	);
			}
		}

		public string SerialNumber
{
			get
{
				return _serialNumber;
			}

			set
{
				SetPropertyValue(ref _serialNumber, value, "SerialNumber"	);
			}
		}

		public string ParentObjectName
{
			get
{
				return _parentObjectName;
			}

			set
{
				SetPropertyValue(ref _parentObjectName, value, "ParentObjectName"	);
			}
		}

		public string TotalPpr
{
			get
{
				return _totalPpr;
			}

			set
{ 
				SetPropertyValue(ref _totalPpr, value, "TotalPpr"	);
			}
		}

		public string TotalSne
{
			get
{
				return _totalSne;
			}

			set
{
				SetPropertyValue(ref _totalSne, value, "TotalSne"	);
			}
		}

		public string RemainderPpr
{
			get
{
				return _remainderPpr;
			}

			set
{
				SetPropertyValue(ref _remainderPpr, value, "RemainderPpr"	);
			}
		}

		public string RemainderSne
{
			get
{
				return _remainderSne;
			}

			set
{
				SetPropertyValue(ref _remainderSne, value, "RemainderSne"	);
			}
		}

		public string UnitOfMeasure
{
			get
{
				return _unitOfMeasure;
			}

			set
{
				SetPropertyValue(ref _unitOfMeasure, value, "UnitOfMeasure"	);
			}
		}

		public IUniqueIdentifier CounterClassUid
{
			get
{
				return _counterClassUid;
			}

			set
{
				SetPropertyValue(ref _counterClassUid, value,	"CounterClassUid"	);
			}
		}

		/// <summary>
		/// Plain auto-properties, set only in the constructor; later assignments bypass
		/// SetPropertyValue, unlike every other property of this class.
		/// </summary>
		public Brush RemainderPprBrush
{
			get; set;
		}

		public Brush RemainderSneBrush
{
			get; set;
		}

		public BaseElementOfRealToirObjectStructureViewModel(BaseElementOfRealToirObjectStructureModel model)
{
			// The model is dereferenced without a check, so a null model throws here.
			Aiki = model.Aiki;
			Folder = model.Folder;
			NumberInFolder = model.NumberInFolder;
			NameRus = model.NameRus;
			Placement = model.Placement;
			DrawingNumber = model.DrawingNumber;
			SerialNumber = model.SerialNumber;
			ParentObjectName = model.ParentObjectName;

			// A missing counter value shows as an empty cell rather than throwing. For example, a
			// null TotalPpr gives string.Empty, while a present value gives its StringPresentation
			// text.
			TotalPpr = model.TotalPpr != null ? model.TotalPpr.StringPresentation : string.Empty;
			TotalSne = model.TotalSne != null ? model.TotalSne.StringPresentation : string.Empty;
			RemainderPpr = model.RemainderPpr != null ? model.RemainderPpr.StringPresentation : string.Empty;
			// Red wins over yellow: when both flags are true, only the negative-or-zero branch
			// runs. If neither flag is set, the brush stays null and the column gets no highlight
			// brush.
			if (model.RemainderPprIsNegativeOrZero)
			{
				RemainderPprBrush = new SolidColorBrush(Colors.Red);
			}
			else if (model.RemainderPprIsFewHours)
			{
				RemainderPprBrush = new SolidColorBrush(Colors.Yellow);
			}
			RemainderSne = model.RemainderSne != null ? model.RemainderSne.StringPresentation : string.Empty;
			// This uses the same red-then-yellow precedence as the PPR remainder but is evaluated
			// independently, so one row can show a red PPR remainder and a yellow SNE remainder.
			if (model.RemainderSneIsNegativeOrZero)
			{
				RemainderSneBrush = new SolidColorBrush(Colors.Red);
			}
			else if (model.RemainderSneIsFewHours)
			{
				RemainderSneBrush = new SolidColorBrush(Colors.Yellow);
			}
			UnitOfMeasure = model.UnitOfMeasure;
			CounterClassUid = model.CounterClassUid;
		}
	}
}
