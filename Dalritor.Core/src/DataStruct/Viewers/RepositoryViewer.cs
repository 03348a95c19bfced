/*
 * Describes a list viewer by its Type, a display name taken from DisplayNameAttribute when
 * present, and a short name, built either from a Type or from a stored string. A string is first
 * resolved with Type.GetType; otherwise a comma marks an unresolved assembly-qualified name, and
 * anything else is read as a namespace segment and a type name joined by '/'.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.DataStruct.Viewers
{
	//Модель просмотрщика репозитория
	public class RepositoryViewer
	{
		//Данные о просмотрщике
		private Type _viewer;
		private string _displayName;
		private string _name;

		/// <summary>
		/// Создание экземпляра класса
		/// </summary>
		/// <param name="viewerTypeFullName"></param>
		public RepositoryViewer(string viewerTypeFullName)
		{
			var viewer = Type.GetType(viewerTypeFullName);
			if (viewer != null)
			{
				Init(viewer);
				return;
			}
			// For an unresolved assembly-qualified name the viewer stays null and the short name
			// is the text before the first comma.
			var data = viewerTypeFullName.Split(',');
			if (data.Length > 1)
			{
				_viewer = null;
				_displayName = Resources.ViewerRepository_NotDetectedViewer;
				_name = data[0];
				return;
			}
			var namePair = viewerTypeFullName.Split('/');
			var viewerType = typeof(IRuntimeListViewer);
			// Only assemblies whose name contains "Dalritor." are scanned, and only types assignable
			// to IRuntimeListViewer.
			var viewerTypes = AppDomain.CurrentDomain.GetAssemblies().Where(a => a.FullName.Contains("Dalritor.")).SelectMany(a => a.GetTypes()).Where(viewerType.IsAssignableFrom);
			// Needs a namespace segment equal to the part before '/' and a type name equal to the
			// part after; with no match the viewer is null and the display name is the whole
			// string.
			_viewer = viewerTypes.FirstOrDefault(t => t.Namespace != null && t.Namespace.Split('.').Contains(namePair[0]) && t.Name == namePair[1]);
			var attribute = _viewer?.GetCustomAttribute<DisplayNameAttribute>(false);
			_displayName = attribute == null ? viewerTypeFullName : attribute.DisplayName;
			_name = viewerTypeFullName;
		}

		//Создание экземпляра класса
		public RepositoryViewer(Type viewer)
		{
			Init(viewer);
		}

		//Инициализация полей класса
		private void Init(Type viewer)
		{
			_viewer = viewer;
			var attribute = viewer.GetCustomAttribute<DisplayNameAttribute>(false);
			_displayName = attribute != null ? attribute.DisplayName : viewer.Name;
			var namePair = viewer.FullName.Split('.');
			// Joins the second and fifth dot-separated segments of the full name, so A.B.C.D.E
			// gives B/E, the segment/name form the string constructor looks up.
			_name = namePair[1] + "/" + namePair[4];
		}

		//Тип просщмотщика
		public Type Viewer
		{
			get { return _viewer; }
		}

		//Отображаемое имя просмотрщика
		public string DisplayName
		{
			get { return _displayName; }
		}

		//Имя просмотрщика
		public string Name
		{
			get { return _name; }
		}
	}
}
