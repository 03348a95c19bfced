/*
 * Holds an editable copy of one trigger for the triggers editor. The constructor copies the name,
 * condition and child-type settings into local fields and wraps each action in a view model, so
 * edits stay off the stored trigger until committed. HasChanges compares those local values and
 * the action list against the wrapped trigger. CommitChanges writes them back into that trigger,
 * while ApplyChanges and Validate write into a separate trigger built through the editor's
 * factory, leaving the stored one untouched. Child types are edited as one semicolon-separated
 * string and turned back into a list on every write.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using DevExpress.Mvvm.DataAnnotations;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.EntityTypeTriggers;
using Dalritor.Core.Extensions;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.Helpers;
using Dalritor.Wpf.Controls.Properties;

namespace Dalritor.Wpf.Controls.TypeEditors.TriggersEditor
{
    public class TriggerViewModel : ViewModelBase
    {
        /// <summary>
        /// The stored trigger this view model edits; it is both the baseline HasChanges compares
        /// against and the target of CommitChanges.
        /// </summary>
        protected readonly ITrigger Trigger;
        private readonly string _iconName;
        [Browsable(false)]
        public TriggersEditorViewModel EditorViewModel { get; }

        [Browsable(false)]
        public ObservableCollection<ActionViewModel> Actions { get; set; } = new ObservableCollection<ActionViewModel>();

        public TriggerViewModel(TriggersEditorViewModel triggersEditorViewModel, ITrigger trigger, string iconName, ITriggerActionsViewModelFactory triggerActionsViewModelFactory)
        {
            Trigger = trigger;
            _iconName = iconName;
            EditorViewModel = triggersEditorViewModel;
            Name = Trigger.Name;
            Condition = Trigger.Condition;
            UseForAllChildTypes = Trigger.UseForAllChildTypes;
            // Child types are shown as one string, so the list Order, Invoice becomes
            // Order;Invoice.
            UseForChildTypes = string.Join(";", Trigger.UseForChildTypes);
            // Each action view model gets this trigger view model as its owner, plus the action's
            // type name and name.
            Actions.AddRange(Trigger.Actions.Select(a => triggerActionsViewModelFactory.CreateViewModel(a, this, a.GetTypeName(), a.Name)));
        }

        [Browsable(false)]
        public bool IsReadOnly { get; set; }

        [DisplayName("Тип")]
        public string ActionType => EditorViewModel.Factory.GetRegisteredTriggerTypes().FirstOrDefault(it => it.Type == Trigger.GetTypeName()).DisplayName;

        [Browsable(false)]
        public string EntityTypeCaption => Trigger.EntityType.DisplayName;

        /// <summary>
        /// Inserts the icon name into a 16-pixel image path in the shared resource assembly and
        /// returns the image passed through GetFreezed.
        /// </summary>
        [Browsable(false)]
        public ImageSource Icon => ImageResourceHelper.GetImage($"Image/new_dalritor/{_iconName}_16.png", "Dalritor.Common.Resource").GetFreezed();

        private ActionViewModel _currentAction;
        [Browsable(false)]
        public ActionViewModel CurrentAction
        {
            get => _currentAction;
            // After the field is set, the chosen action is also pushed to the editor's
            // SelectedObject, so the editor's selection follows the current action.
            set
            {
                SetPropertyValue(ref _currentAction, value, nameof(CurrentAction));
                EditorViewModel.SelectedObject = _currentAction;
            }
        }

        private string _name;
        [LocalizedDescription(typeof(Resources), nameof(Resources.Trigger_Name_Description))]
        [LocalizedDisplayName(typeof(Resources), nameof(Resources.Trigger_Name_DisplayName))]
        [PropertyGridEditor(TemplateKey = "Name")]
        public string Name
        {
            get => _name;
            set
            {
                SetPropertyValue(ref _name, value, nameof(Name));
            }
        }

        private string _condition;
        [LocalizedDescription(typeof(Resources), nameof(Resources.Trigger_Condition_Description))]
        [LocalizedDisplayName(typeof(Resources), nameof(Resources.Trigger_Condition_DisplayName))]
        [PropertyGridEditor(TemplateKey = "Condition")]
        public string Condition
        {
            get => _condition;
            set
            {
                SetPropertyValue(ref _condition, value, nameof(Condition));
            }
        }

        private bool _useForAllChildTypes;

        [LocalizedDescription(typeof(Resources), nameof(Resources.Trigger_UseForAllChildTypes_Description))]
        [LocalizedDisplayName(typeof(Resources), nameof(Resources.Trigger_UseForAllChildTypes_DisplayName))]
        public bool UseForAllChildTypes
        {
            get => _useForAllChildTypes;
            set
            {
                // Also names UseForChildTypesVisibility, whose value is derived from this flag and
                // changes with it.
                SetPropertyValue(ref _useForAllChildTypes, value, "UseForAllChildTypes", nameof(UseForChildTypesVisibility));
            } 
        }

        /// <summary>
        /// True while the explicit child-type list applies, that is, whenever the trigger is not
        /// used for all child types.
        /// </summary>
        [Browsable(false)]
        public bool UseForChildTypesVisibility => !UseForAllChildTypes;

        private string _useForChildTypes;
        [LocalizedDescription(typeof(Resources), nameof(Resources.Trigger_UseForChildTypes_Description))]
        [LocalizedDisplayName(typeof(Resources), nameof(Resources.Trigger_UseForChildTypes_DisplayName))]
        [PropertyGridEditor(TemplateKey = "UseForChildTypes")]
        public string UseForChildTypes
        {
            get => _useForChildTypes;
            set
            {
                SetPropertyValue(ref _useForChildTypes, value, nameof(UseForChildTypes));
            }
        }

        [Browsable(false)]
        public virtual bool HasChanges
        {
            // Checks the scalar fields first, then the child types, then the actions, and returns
            // true at the first difference found.
            get
            {
                if (Name != Trigger.Name)
                {
                    return true;
                }
                if (Condition != Trigger.Condition)
                {
                    return true;
                }
                if (UseForAllChildTypes != Trigger.UseForAllChildTypes)
                {
                    return true;
                }

                // Child types are compared as sets of names. The edited string is split on ';'
                // with empty entries dropped, and both sides are sorted and rejoined. For example,
                // Invoice;Order; against the stored list Order, Invoice gives Invoice;Order on
                // both sides, so no change is reported.
                if (UseForChildTypes != null || Trigger.UseForChildTypes != null && !Trigger.UseForChildTypes.Empty())
                {
                    if (string.Join(";", UseForChildTypes?.Split(";", StringSplitOptions.RemoveEmptyEntries).OrderBy(it => it) ?? Enumerable.Empty<string>()) !=
                        string.Join(";", Trigger.UseForChildTypes.OrderBy(it => it)))
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }
                

                // Actions are compared position by position. A missing entry, a different action
                // object at the same index, or an action view model reporting its own changes all
                // count as a change, so a reordering counts too.
                var oldActions = Trigger.Actions.ToList();
                for (var i = 0; i < oldActions.Count; i++)
                {
                    var oldAction = oldActions[i];

                    if (Actions.Count <= i)
                    {
                        return true;
                    }

                    if (!ReferenceEquals(oldAction, Actions[i].GetAction()))
                    {
                        return true;
                    }

                    if (Actions[i].HasChanges)
                    {
                        return true;
                    }
                }

                // Catches actions added past the end of the stored list, which the loop above
                // never visits.
                if (Actions.Count != oldActions.Count)
                {
                    return true;
                }

                return false;
            } 
        }

        public IEnumerable<ValidationModelResult> Validate(IExpressionValidator expressionValidator)
        {
            // Validates a throwaway trigger built from the current edits, so unsaved values are
            // checked without touching the stored trigger.
            return CreateTrigger().Validate(expressionValidator);
        }


        public virtual void CommitChanges()
        {
            ApplyChangesWithoutActions(Trigger);

            // Clearing and then re-adding keeps the trigger's action list in the same order as
            // Actions. Each action view model commits before its action is added, so the added
            // object already carries the edits. These same instances are what HasChanges later
            // compares by reference.
            Trigger.ClearActions();
            foreach (var action in Actions)
            {
                action.CommitChanges();
                Trigger.AddAction(action.GetAction());
            }
        }

        public void ApplyChanges(ITrigger trigger)
        {
            ApplyChangesWithoutActions(trigger);

            trigger.ClearActions();
            foreach (var action in Actions)
            {
                // Unlike CommitChanges, this builds each action anew for the target trigger
                // through CreateAction, so the target shares no action objects with the stored
                // trigger.
                trigger.AddAction(action.CreateAction(trigger));
            }
        }

        /// <summary>
        /// Subclasses can override this to copy further fields. The child-type string is split on
        /// ';' with empty parts dropped, so a;;b; becomes the list a, b, and a null string stays
        /// null.
        /// </summary>
        protected virtual void ApplyChangesWithoutActions(ITrigger trigger)
        {
            trigger.Name = Name;
            trigger.Condition = Condition;
            trigger.UseForAllChildTypes = UseForAllChildTypes;
            trigger.UseForChildTypes = UseForChildTypes?.Split(";", StringSplitOptions.RemoveEmptyEntries);
        }
        
        private ITrigger CreateTrigger()
        {
            // Creates an empty trigger with the same entity type and trigger type name through the
            // editor's factory, then fills it from the current edits.
            var trigger = EditorViewModel.Factory.Create(Trigger.EntityType, Trigger.GetTypeName());
            ApplyChanges(trigger);
            return trigger;
        }

        public ITrigger GetTrigger()
        {
            // Returns the wrapped stored trigger, not a copy carrying the current edits.
            return Trigger;
        }

        public virtual void UpdateModel()
        {
            // Forwards the update to every action view model; the trigger's own fields are not
            // touched here.
            foreach (var action in Actions)
            {
                action.UpdateModel();
            }
        }
    }
}
