using System;

namespace Dalritor.Wpf.Controls.Core
{
	/// <summary>
	/// Names the model property whose caption and description a view model property shows in the
	/// property grid.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class SystemNameAttribute : Attribute
	{
		public SystemNameAttribute(string systemName)
		{
			SystemName = systemName;
		}

		public string SystemName { get; }
	}
}
