using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;
using DevExpress.XtraScheduler.UI;

namespace Dalritor.Wpf.Controls.Scheduler
{
	/// <summary>
	/// Расширение возможностей DevExpress-контроллера
	///  Чтобы засунуть контроллер в наше расширение
	/// </summary>
	public class DalritorResourceFilterController : ResourceFilterController
	{
		public DalritorResourceFilterController(IResourceFilterControl control) : base(control)
		{
		}

		/// <summary>
		/// Makes the protected members of the base class public so that the custom combo box can
		/// reach them.
		/// </summary>
		public ResourceBaseCollection AvailableResources => base.AvailableResources;

		/// <summary>
		///		Чтобы вставить отфильтрованные данные внутрь контроллера (для выдачи в контрол)
		/// </summary>
		public IInnerSchedulerControlOwner InnerControlOwner
		{
			get => base.InnerControlOwner;
			set => base.InnerControlOwner = value;
		}

		/// <summary>
		/// Чтобы возвращать false, если ресурс не соответствует фильтру
		/// </summary>
		/// <param name="resource"></param>
		/// <returns></returns>
		public bool GetResourceVisible(Resource resource)
		{
			return base.GetResourceVisible(resource);
		}
	}
}
