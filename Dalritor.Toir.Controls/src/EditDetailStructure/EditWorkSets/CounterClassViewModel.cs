using Dalritor.Wpf.Controls.Core;
using Dalritor.Toir.Entities.FlexibleResource;

namespace Dalritor.Toir.Controls.EditDetailStructure.EditWorkSets
{
	/// <summary>
	/// Счётчик, по которому задаётся наработка набора работ.
	/// </summary>
	public class CounterClassViewModel : ViewModelBase
	{
		public Schetchik Counter { get; }

		public CounterClassViewModel(Schetchik counter)
		{
			Counter = counter;
			// Shown by the counter's kind, as the work time of a set is given per counter kind.
			DisplayName = counter.Spravochnik_schetchikov?.ToString() ?? counter.ToString();
		}

		public string DisplayName { get; }

		public override string ToString() => this.DisplayName;
	}
}
