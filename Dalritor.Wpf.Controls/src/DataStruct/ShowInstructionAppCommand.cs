/*
 * Application menu command that opens one instruction entity. Its name, caption and tooltip texts
 * all come from the entity's ToString. Executing it calls OpenOrExecuteFile on the instruction's
 * content, using the long-operation executor and UI service given to the constructor. It sits
 * under the instructions item of the application menu, in the header ribbon place.
 */
using Dalritor.Core.Common;
using Dalritor.Core.Common.Commands;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.LongOperation;
using Dalritor.Wpf.Controls.AppCommands;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.Helpers;


namespace Dalritor.Wpf.Controls.DataStruct
{
	public class ShowInstructionAppCommand : AppCommandBase
	{
		private readonly InstructionEntity _instructionEntity;

		public ShowInstructionAppCommand(InstructionEntity instructionEntity, ILongOperationExecutor longOperationExecutor, IUIApplicationService uiApplicationService) : base(DataStructControlsModule.MODULENAME)
		{
			_instructionEntity = instructionEntity;
			// The async lambda awaits OpenOrExecuteFile each time the command runs. The services
			// are captured here, so they are not stored as fields.
			Command = new RelayCommand(async()=> { await _instructionEntity.Content.OpenOrExecuteFile(longOperationExecutor, uiApplicationService); });
		}
		/// <summary>
		/// Derived from the caption, so two instructions with the same ToString text get the same
		/// Name.
		/// </summary>
		public override string Name => Transliterator.Transliterate(Caption);

		public override string Caption => _instructionEntity.ToString();

		public override string TooltipHeader => _instructionEntity.ToString();

		public override string TooltipDescription => _instructionEntity.ToString();

		public override string TooltipImage { get; }

		public override string TooltipInfo { get; }

		/// <summary>
		/// A new AppCommandPlace is built on every read. The path item key is
		/// "AppMenu_Instructions", with category "Window", page "BmManage" and order 100.
		/// </summary>
		public override AppCommandPlace Place => new AppCommandPlace(new CommandPath(new CommandPathItem("AppMenu_Instructions", Dalritor.Common.Resource.Properties.Resources.AppMenu_Instructions, "show_instruction"), CommandCategory.GetCategoryByName("Window"), CommandPage.GetPageByName("BmManage"), 100), RibbonPlace.Header);

		public override RelayCommand Command { get; }
		/// <summary>
		/// Both icons are looked up through ImageResourceHelper on each access, from the
		/// Dalritor.Common.Resource assembly.
		/// </summary>
		public override System.Windows.Media.ImageSource Icon => Dalritor.Core.Common.ImageResourceHelper.GetImage("Image/new_dalritor/show_instruction_16.png", "Dalritor.Common.Resource");

		public override System.Windows.Media.ImageSource LargeIcon => Dalritor.Core.Common.ImageResourceHelper.GetImage("Image/new_dalritor/show_instruction_32.png", "Dalritor.Common.Resource");
	}
}
