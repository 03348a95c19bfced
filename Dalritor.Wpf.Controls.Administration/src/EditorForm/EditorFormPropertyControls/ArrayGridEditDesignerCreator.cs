/*
 * Builds the grid designer that shows an array-valued property on the form layout design surface.
 * The EntitiesGridDesign it returns uses the layout view model as its data context and the
 * injected collection-viewers provider, and the designer form service then adds its grid bindings.
 */
using System.Windows;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.EditorForm.Controls;
using Dalritor.Wpf.Controls.EditorForm.Design;
using Dalritor.Wpf.Controls.EditorForm.DesignViewModels;

namespace Dalritor.Wpf.Controls.EditorForm.EditorFormPropertyControls
{
    class ArrayGridEditDesignerCreator : EditorFormControlDesignCreator
    {
        private readonly ICustomCollectionViewersProvider _customCollectionViewersProvider;
        private readonly IDesignerEntityFormService _designerEntityFormService;

        public ArrayGridEditDesignerCreator(EditorFormControlCreator creator, ICustomCollectionViewersProvider customCollectionViewersProvider, IDesignerEntityFormService designerEntityFormService)
            : base(creator)
        {
            _customCollectionViewersProvider = customCollectionViewersProvider;
            _designerEntityFormService = designerEntityFormService;
        }
        
        /// <summary>
        /// Each call returns a new grid, capped at 500 pixels high and stretched both ways. The
        /// caller's layout view model becomes the grid's DataContext before SetGridDesignBindings
        /// runs, and the grid is returned without a parent.
        /// </summary>
        public override FrameworkElement CreateControl(IRuntimePropertyInfo entityPropertyInfo, EditorLayoutDesignViewModel viewModel)
        {
            EntitiesGridDesign editControl = new EntitiesGridDesign
            {
                MaxHeight = 500,
            };
            editControl.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Stretch);
            editControl.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Stretch);
            editControl.CustomListViewsProvider = _customCollectionViewersProvider;
            editControl.DataContext = viewModel;
            
            _designerEntityFormService.SetGridDesignBindings(editControl);
  
            return editControl;
        }         
    }
}
