/*
 * Builds the tree shown by the permissions admin screen and passes the chosen node's security
 * object to an embedded rights editor. The constructor loads two icons, creates the root
 * collection and the editor, and then fills the tree. The first branch holds the "Object" entity
 * type and its business-entity subtypes. Custom security objects follow at root level, grouped by
 * their Group text. Setting CurrentNode refreshes the editor and raises CurrentDataChanged, and
 * SecurityObjectViewModel is the node type used by both branches.
 */
namespace Dalritor.Wpf.Controls.AdminConsole
{
   using System;
   using System.Collections.Generic;
   using System.Collections.ObjectModel;
   using System.Linq;
   using System.Windows.Media;
   using Dalritor.Core.Common;
   using Dalritor.Core.DataStruct;
   using Dalritor.Core.DataStruct.Helpers;
   using Dalritor.Core.DataStruct.Security;
   using Dalritor.Core.DataStruct.Services;
   using Dalritor.Core.DataStruct.StandardEntities.Repository;
   using Dalritor.Core.Security;
   using Controls;
   using Core;
   using DataStruct.Interfaces;
   using Security;

   /// <summary>
   /// The command and current-data interfaces are implemented, but the view model returns an empty
   /// command set and a null data object, so its only output is the tree and the rights editor.
   /// </summary>
   public class PermissionsAdminControlViewModel : ViewModelBase, ICommandsControlViewModel, ICurrentDataProvider
   {
      private readonly IDataStructService _dataStructService;

      private SecurityObjectViewModel _currentNode;
      private readonly ImageSource _groupIcon;
      private readonly ImageSource _leafIcon;
      private EditRightsControlViewModel _editRightsControlViewModel;

      public PermissionsAdminControlViewModel(
         bool allowEditRights,
         IDataStructService dataStructService,
         ISecurityService securityService,
         ISysUserRepository sysUserRepository,
         IUIApplicationService uiApplicationService)
      {
         _dataStructService = dataStructService;

         // The icons are loaded before RefreshSecurityTree runs, because every node built there
         // takes one of them.
         _groupIcon = ImageResourceHelper.GetImage("Image/new_dalritor/FolderStructure_16.png", "Dalritor.Common.Resource");
         _leafIcon = ImageResourceHelper.GetImage("Image/new_dalritor/TreeItemImage_16.png", "Dalritor.Common.Resource");

         RootNodes = new ObservableCollection<SecurityObjectViewModel>();

         // The rights editor is created once and kept; selecting a node later only calls
         // RefreshData on it.
         EditRightsControlViewModel = new EditRightsControlViewModel(
            allowEditRights,
            securityService,
            sysUserRepository,
            uiApplicationService)
                                      {
                                         AutoApply = true
                                      };

         RefreshSecurityTree();
      }

      public ObservableCollection<SecurityObjectViewModel> RootNodes { get; }

      public SecurityObjectViewModel CurrentNode
      {
         get => _currentNode;

         set
         {
            SetPropertyValue(ref _currentNode, value, () => CurrentNode);

            // Group nodes made in AddChildSecurityObjects carry no SecurityObject, so selecting
            // one passes null here.
            EditRightsControlViewModel.RefreshData(value.SecurityObject, null);

            CurrentDataChanged?.Invoke();
         }
      }

      public EditRightsControlViewModel EditRightsControlViewModel
      {
         get => _editRightsControlViewModel;

         set => SetPropertyValue(ref _editRightsControlViewModel, value, () => EditRightsControlViewModel);
      }

      private void RefreshSecurityTree()
      {
         RootNodes.Clear();

         var objectEntityType = _dataStructService.GetModel().GetEntityType("Object");
         var dbRecordRootNode = new SecurityObjectViewModel(objectEntityType.GetCaption())
                                   {
                                      SecurityObject = new EntityTypeSecurityObject(objectEntityType),
                                      Icon = _groupIcon
                                   };
         // The entity-type branch is finished before its root enters RootNodes, and custom objects
         // are appended after it, so the "Object" root is always first.
         AddEntityTypeNodes(objectEntityType, ref dbRecordRootNode);
         RootNodes.Add(dbRecordRootNode);

         AddChildSecurityObjects(null, RootNodes);
      }

      /// <summary>
      /// Works depth-first: each business-entity subtype becomes a child node and is recursed into
      /// before its next sibling, so the nodes mirror the inheritance chain below the given type.
      /// </summary>
      private void AddEntityTypeNodes(EntityType entityType, ref SecurityObjectViewModel node)
      {
         foreach (var et in _dataStructService.GetModel().GetInheritedTypes(entityType.Name, false).Where(i => i.IsBusinessEntityType()))
         {
            var entityTypeNode = new SecurityObjectViewModel(et.GetCaption())
                                    {
                                       SecurityObject = new EntityTypeSecurityObject(et),
                                       Icon =
                                          _dataStructService.GetModel()
                                                            .GetInheritedTypes(et.Name, false).Any()
                                             ? _groupIcon
                                             : _leafIcon
                                    };
            node.Children.Add(entityTypeNode);
            AddEntityTypeNodes(et, ref entityTypeNode);
         }
      }

      private void AddChildSecurityObjects(
         SecurityObject parentObj,
         ObservableCollection<SecurityObjectViewModel> nodes)
      {
         IEnumerable<SecurityObject> childSOs = parentObj == null
                                                   ? CustomSecurityObject.GetRootSecurityObjects()
                                                   : CustomSecurityObject.GetChildSecurityObjects(parentObj);

         // The group map is local to one call, so equal Group text merges only among siblings of
         // the same parent. Example: children A (Group "X"), B (no group) and C (Group "X") give a
         // node X holding A and C, followed by B. The group node takes the position of its first
         // member.
         Dictionary<string, SecurityObjectViewModel> groupNodes = new Dictionary<string, SecurityObjectViewModel>();
         foreach (SecurityObject cso in childSOs)
         {
            var currentNodes = nodes;
            if (cso.Group != null)
            {
               if (!groupNodes.ContainsKey(cso.Group))
               {
                  // Group nodes hold only a caption and an icon; they have no SecurityObject and
                  // are not recursed into.
                  var groupNode = new SecurityObjectViewModel(cso.Group) { Icon = _groupIcon };
                  currentNodes.Add(groupNode);
                  groupNodes[cso.Group] = groupNode;
               }

               currentNodes = groupNodes[cso.Group].Children;
            }

            var node = new SecurityObjectViewModel(cso.Description) { SecurityObject = cso };
            currentNodes.Add(node);
            // The children are built before the icon is chosen on the next line, so a node gets
            // the group icon exactly when it has at least one child.
            AddChildSecurityObjects(cso, node.Children);

            node.Icon = node.Children.Any() ? _groupIcon : _leafIcon;
         }
      }

      public Dictionary<string, RelayCommand> GetAllCommands()
      {
         return new Dictionary<string, RelayCommand>();
      }

      public event Action CurrentDataChanged;

      public CurrentDataObject GetCurrentDataObject()
      {
         return null;
      }
   }

   public class SecurityObjectViewModel
   {
      public SecurityObjectViewModel(string name)
         : this()
      {
         Name = name;
      }

      /// <summary>
      /// The named constructor chains here through this(), so Children is never null, and having no
      /// setter it is never replaced.
      /// </summary>
      public SecurityObjectViewModel()
      {
         Children = new ObservableCollection<SecurityObjectViewModel>();
      }

      public SecurityObject SecurityObject { get; set; }

      public string Name { get; set; }

      public ImageSource Icon { get; set; }

      public ObservableCollection<SecurityObjectViewModel> Children { get; }

      public bool? ReadRight { get; set; }

      public bool? WriteRight { get; set; }

      public bool? ExecuteRight { get; set; }
   }
}
