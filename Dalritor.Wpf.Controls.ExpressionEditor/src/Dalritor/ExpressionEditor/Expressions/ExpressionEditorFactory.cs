/*
 * Builds expression editor controls, each set up for one kind of expression: a boolean filter over
 * an entity type context, a general expression, a link filter between child and parent types, or a
 * string pattern. Every builder except the pattern one constructs ExpressionEditorControl with the
 * same injected services plus this factory and a ControlType. It then fills the control's context
 * menus with properties and functions, creates the buttons, sets the parameter flags and calls
 * UpdateToolbar last. ShowFilterEditor seeds a filter editor with an existing filter and hands
 * back the edited string only when the dialog is confirmed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Wpf.Controls;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Controls.Interfaces;
using Dalritor.Wpf.Controls.DataStruct;
using Dalritor.Wpf.Controls.DataStruct.Commands;
using Dalritor.Wpf.Controls.DataStruct.Expressions;
using Dalritor.Wpf.Controls.EditorForm;
using Dalritor.Wpf.Controls.Expressions;
using ContextMenuStrip = System.Windows.Forms.ContextMenuStrip;
using FontStyle = System.Drawing.FontStyle;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;

namespace Dalritor.ExpressionEditor.Expressions
{
    /// <summary>
    /// The thirteen services are kept only to be handed to the controls built here; none of them is
    /// called directly by this class.
    /// </summary>
    public class ExpressionEditorFactory : IExpressionEditorFactory
    {
        private readonly IUIApplicationService _uiApplicationService;
        private readonly IConfigurationService _configurationService;
        private readonly IDataStructService _dataStructService;
        private readonly IEntityManager _entityManager;
        private readonly IExpressionEvaluator _expressionEvaluator;
        private readonly IExpressionParsing _expressionParsing;
        private readonly IExpressionValidator _expressionValidator;
        private readonly IEntityCommandFactory _entityCommandFactory;
        private readonly IEntityRepositoryFactory _entityRepositoryFactory;
        private readonly IDesignerFormService _designerFormService;
        private readonly IExpressionConverter _expressionConverter;
        private readonly IFormManager _formManager;
        private readonly IEntityIconTable _entityIconTable;

        public ExpressionEditorFactory(
            IUIApplicationService uiApplicationService,
            IConfigurationService configurationService,
            IDataStructService dataStructService,
            IEntityManager entityManager,
            IExpressionEvaluator expressionEvaluator,
            IExpressionParsing expressionParsing,
            IExpressionValidator expressionValidator,
            IEntityCommandFactory entityCommandFactory,
            IEntityRepositoryFactory entityRepositoryFactory,
            IDesignerFormService designerFormService,
            IExpressionConverter expressionConverter,
            IFormManager formManager,
            IEntityIconTable entityIconTable)
        {
            _uiApplicationService = uiApplicationService;
            _configurationService = configurationService;
            _dataStructService = dataStructService;
            _entityManager = entityManager;
            _expressionEvaluator = expressionEvaluator;
            _expressionParsing = expressionParsing;
            _expressionValidator = expressionValidator;
            _entityCommandFactory = entityCommandFactory;
            _entityRepositoryFactory = entityRepositoryFactory;
            _designerFormService = designerFormService;
            _expressionConverter = expressionConverter;
            _formManager = formManager;
            _entityIconTable = entityIconTable;
        }

        /// <summary>
        /// Filter editor over a full context; ordinary and report parameters are both switched off
        /// for it.
        /// </summary>
        public IExpressionEditorControl CreateFilterEditorControl(EntityTypeContext entityTypes, bool allowDirectReferences = false)
        {
            var ec = new ExpressionEditorControl(_uiApplicationService, _configurationService, _dataStructService, _entityManager, 
                 _expressionEvaluator, this, _expressionParsing, _expressionValidator, _entityCommandFactory, _entityRepositoryFactory,
                 _designerFormService, _expressionConverter, _formManager, _entityIconTable, ExpressionEditorControl.ControlType.Filter, null)
                 {IsInnerEditor = false, EntityTypes = entityTypes};
            
            // No ExpressionHelper is assigned in this initializer, so BoolType comes from the
            // helper the control already holds, and the filter must evaluate to a boolean.
            ec.InternalReturnType = ec.ExpressionHelper.BoolType;

            // Source menu order is array containers (ArrayContainers called with true), container
            // properties, a separator, then the properties of the context's own type.
            ec.FillArrayContainerProperties(ec.sourcePropertyContextMenuStrip.Items, entityTypes.ArrayContainers(true));
            ec.FillContainerProperties(ec.sourcePropertyContextMenuStrip.Items, entityTypes.Container);
            ec.sourcePropertyContextMenuStrip.Items.Add(new ToolStripSeparator());
            ec.FillProperties(ec.sourcePropertyContextMenuStrip.Items, entityTypes.This, ec.sourcePropertyContextMenuItem_Click);

            // Filters get both array-intersect and list functions whatever the entity type is.
            ec.FillArrayIntersectFunctions();
            ec.FillListFunctions();
            ec.CreateButtons();

            // These flags are set after the buttons exist, and UpdateToolbar is the final step
            // before the control is returned.
            ec.AllowParameters = false;
            ec.AllowReportParameters = false;
            ec.UpdateToolbar();
            return ec;
        }

        /// <summary>
        /// General expression editor. Only this builder forwards standardFunctionsFilter to the
        /// control; the others pass null.
        /// </summary>
        public IExpressionEditorControl CreateExpressionEditorControl(EntityTypeContext entityTypes, bool isState = false, bool allowReportParameters = false, Func<Type, bool> standardFunctionsFilter = null)
        {
            var ec = new ExpressionEditorControl(_uiApplicationService, _configurationService, _dataStructService, _entityManager,
                _expressionEvaluator, this, _expressionParsing, _expressionValidator, _entityCommandFactory, _entityRepositoryFactory,
                _designerFormService, _expressionConverter, _formManager, _entityIconTable, ExpressionEditorControl.ControlType.Expression, standardFunctionsFilter)
                {IsInnerEditor = false,
                 ExpressionHelper = new ExpressionHelper(entityTypes.This), EntityTypes = entityTypes};
            
            // EmptyType is read from the helper the initializer built for entityTypes.This, so the
            // return type is not forced to BoolType as in the filter builders.
            ec.InternalReturnType = ec.ExpressionHelper.EmptyType;
            ec.IsState = isState;

            // The report parameter menu is filled only when both the flag is set and the context
            // has parameters. AllowReportParameters below still follows the flag alone.
            if (allowReportParameters && entityTypes.Parameters != null)
            {
                ec.FillReportParameters(ec.reportParametersContextMenu.Items, entityTypes.Parameters);
            }
            
            // Unlike the filter, array containers are requested with false, and no container
            // properties or separator precede the entity's own properties.
            ec.FillArrayContainerProperties(ec.sourcePropertyContextMenuStrip.Items, entityTypes.ArrayContainers(false));
            ec.FillProperties(ec.sourcePropertyContextMenuStrip.Items, entityTypes.This, ec.sourcePropertyContextMenuItem_Click);

            // The destination menu is built only when the context has a link parent: a this entry
            // for the parent, a separator, then the parent's properties.
            if (entityTypes.HasLinkParent)
            {
                ec.AddThisProperty(ec.destPropertyContextMenuStrip.Items, entityTypes.LinkParent, ec.destPropertyContextMenuItem_Click);
                ec.destPropertyContextMenuStrip.Items.Add(new ToolStripSeparator());
                ec.FillProperties(ec.destPropertyContextMenuStrip.Items, entityTypes.LinkParent, ec.destPropertyContextMenuItem_Click);
            }

            // The expression editor is the only one here that fills the array property menu.
            ec.FillArrayProperties(ec.arrayPropertyContextMenuStrip.Items, entityTypes.This, ec.arrayPropertyContextMenuItem_Click);

            // When This is a ValueEntityType, list and array-intersect functions are left out of
            // the editor.
            if (!(entityTypes.This is ValueEntityType))
            {
                ec.FillListFunctions();
                ec.FillArrayIntersectFunctions();
            }

            ec.CreateButtons();

            ec.AllowParameters = false;
            ec.AllowReportParameters = allowReportParameters;
            ec.UpdateToolbar();
            return ec;
        }

        /// <summary>
        /// Wraps a single entity type in a new context, so report parameters stay off and no
        /// function filter applies.
        /// </summary>
        public IExpressionEditorControl CreateExpressionEditorControl(EntityType entityType, bool isState = false)
        {
            return CreateExpressionEditorControl(new EntityTypeContext(entityType), isState);
        }


        /// <summary>
        /// Link filter editor with a boolean result, built from the link child and, when present,
        /// the link parent.
        /// </summary>
        public IExpressionEditorControl CreateLinkFilterEditorControl(EntityTypeContext entityTypes)
        {
            var ec = new ExpressionEditorControl(_uiApplicationService, _configurationService, _dataStructService, _entityManager,
                _expressionEvaluator, this, _expressionParsing, _expressionValidator, _entityCommandFactory, _entityRepositoryFactory,
                _designerFormService, _expressionConverter, _formManager, _entityIconTable, ExpressionEditorControl.ControlType.LinkFilter, null)
                {IsInnerEditor = false, EntityTypes = entityTypes};
            ec.InternalReturnType = ec.ExpressionHelper.BoolType;


            // The source menu here describes LinkChild, not This: a this entry, a separator, then
            // the child's properties.
            ec.AddThisProperty(ec.sourcePropertyContextMenuStrip.Items, entityTypes.LinkChild, ec.sourcePropertyContextMenuItem_Click);
            ec.sourcePropertyContextMenuStrip.Items.Add(new ToolStripSeparator());
            ec.FillProperties(ec.sourcePropertyContextMenuStrip.Items, entityTypes.LinkChild, ec.sourcePropertyContextMenuItem_Click);

            if (entityTypes.HasLinkParent)
            {
                ec.AddThisProperty(ec.destPropertyContextMenuStrip.Items, entityTypes.LinkParent, ec.destPropertyContextMenuItem_Click);
                ec.destPropertyContextMenuStrip.Items.Add(new ToolStripSeparator());
                ec.FillProperties(ec.destPropertyContextMenuStrip.Items, entityTypes.LinkParent, ec.destPropertyContextMenuItem_Click);
            }

            // Link filters get list functions but no array-intersect functions.
            ec.FillListFunctions();
            ec.CreateButtons();

            ec.AllowParameters = false;
            ec.AllowReportParameters = false;
            ec.UpdateToolbar();
            return ec;
        }

        /// <summary>
        /// Wraps one entity type in a new context for CreateFilterEditorControl; ShowFilterEditor
        /// builds its editor through this method.
        /// </summary>
        public IExpressionEditorControl CreateBaseFilterEditorControl(EntityType entityType, bool allowDirectReferences = false)
        {
            return CreateFilterEditorControl(new EntityTypeContext(entityType), allowDirectReferences);
        }
        
        /// <summary>
        /// Показыает окно редактора фильтра.
        /// </summary>
        public bool ShowFilterEditor(EntityType entityType, string oldFilter, out string newFilter, string caption = null)
        {
            // Assigned first so that the out value equals oldFilter, even a null one, whenever the
            // dialog is not confirmed.
            newFilter = oldFilter;
            var editor = CreateBaseFilterEditorControl(entityType);
            // A null filter is shown as empty text, but newFilter still stays null if the dialog
            // is cancelled.
            editor.SetExpression(oldFilter ?? string.Empty);
            var result = editor.ShowDialog(caption);

            // Only OK counts. For example, oldFilter "A" followed by Cancel returns false with
            // newFilter still "A".
            if (result == DalritorDialogResult.OK)
            {
                newFilter = editor.ExpressionString;
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// The pattern editor comes from a static builder on StringExpressionEditorControl. It
        /// receives the entity type and seven of the services, but not this factory.
        /// </summary>
        public IStringExpressionEditorControl CreateStringExpressionEditorControl(EntityType entityType)
        {
            return StringExpressionEditorControl.CreatePatternEditorControl(entityType, 
                _uiApplicationService, _expressionEvaluator, _expressionParsing, _formManager,
                _entityManager, _expressionConverter, _entityIconTable);
        }
    }
}
