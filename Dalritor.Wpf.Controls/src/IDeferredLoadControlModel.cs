/*
 * Model that loads on demand through Load, reports Loaded, and is told whether it is visible.
 */
namespace Dalritor.Wpf.Controls
{
	public interface IDeferredLoadControlModel
	{
		bool Loaded { get; }

		void Load();

		void SetVisibleToUser(bool visible);
	}
}
