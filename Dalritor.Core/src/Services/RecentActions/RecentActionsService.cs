/*
 * Keeps the current user's recent actions in memory. They are loaded lazily from an IStorage on
 * the first LogAction or GetActions call and written back after every change. Action types must be
 * registered with a replay callback first; LogAction rejects unknown types, and stored records of
 * unregistered types are dropped on load. Each change snapshots the old list, mutates the
 * observable collection, raises RecentActionsChanged and then saves. Storage holds every user's
 * records, so a save replaces only the current user's records.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.DataStruct.StandardEntities.Repository;
using Dalritor.Core.Extensions;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Helpers;

namespace Dalritor.Core.Services.RecentActions
{
    /// <summary>
    /// Сервис последних действий пользователя
    /// </summary>
    public class RecentActionsService : IRecentActionsService
    {
        private readonly IStorage<RecentActionInfo> _recentActionsStorage;
        private readonly ISysUserRepository _sysUserRepository;

        private readonly ObservableCollection<RecentAction> _recentActions = new ObservableCollection<RecentAction>();

        /// <summary>
        /// Maps an action type id to the callback that replays it; this map is used both when
        /// logging and when restoring stored records.
        /// </summary>
        private readonly Dictionary<string, Action<IRecentAction>> _registeredRecentActionsTypes =
            new Dictionary<string, Action<IRecentAction>>();

        private bool _loaded;

        /// <summary>
        /// The cap is enforced both on load (Take) and after each LogAction insertion, by trimming
        /// from the end.
        /// </summary>
        private const int MAX_RECENT_ACTIONS_PER_USER = 30;


        /// <summary>
        /// Ctor
        /// </summary>
        public RecentActionsService(IStorage<RecentActionInfo> recentActionsStorage, ISysUserRepository sysUserRepository)
        {
            _recentActionsStorage = recentActionsStorage;
            _sysUserRepository = sysUserRepository;
        }


        #region IRecentActionsService

        /// <summary>
        /// Регистрирует тип действия в сервене последних действий
        /// </summary>
        /// <param name="actionTypeId">Идентификатор типа действия</param>
        /// <param name="action">Действие, которое выполняет действие данного типа</param>
        public void RegisterActionType(string actionTypeId, Action<IRecentAction> action)
        {
            // A duplicate id throws instead of replacing the existing callback, so each type is
            // registered once per service instance.
            if (_registeredRecentActionsTypes.Keys.Contains(actionTypeId))
                throw new ArgumentException(string.Format(Resources.RecentActionsService_RegisterActionType_ActionTypeIdArgExceptionText, actionTypeId), nameof(actionTypeId));

            _registeredRecentActionsTypes.Add(actionTypeId, action);
        }

        /// <summary>
        /// Регистрирует выполнение действия пользователя
        /// </summary>
        /// <param name="actionTypeId">Идентификатор типа действия</param>
        /// <param name="actionHash"></param>
        /// <param name="actionParams">Сериализованные параметры действия</param>
        /// <param name="displayName">Название для показа пользователю</param>
        /// <param name="icon">Иконка</param>
        public void LogAction(string actionTypeId, string actionHash, string actionParams, string displayName, ImageSource icon)
        {
            if (!_loaded)
                LoadRecentAction();

            // The snapshot is taken before any mutation so the event can report the previous list.
            var oldActions = _recentActions.ToArray();

            if (!_registeredRecentActionsTypes.ContainsKey(actionTypeId))
                throw new ArgumentException(string.Format(Resources.RecentActionsService_LogAction_ActionTypeIdArgExceptionText, actionTypeId),nameof(actionTypeId));

            var action = _registeredRecentActionsTypes[actionTypeId];

            // Every logged entry gets a fresh Guid id, which DeleteAction later uses; repeats are
            // recognised by type and hash instead.
            var actionKey = Guid.NewGuid().ToString();

            var recentAction = new RecentAction(actionKey, displayName, icon, DateTime.Now,
                action, actionParams, actionTypeId, actionHash);

            
            // Repeats are matched by type id plus hash. ToArray materialises them, so removing
            // them does not alter a sequence that is still being enumerated.
            IEnumerable<RecentAction> existActionOfThisType = _recentActions.Where(a => a.ActionTypeId == actionTypeId && a.Hash == actionHash).ToArray();

            // проверяем, зафиксированно ли какое-нибудь из уже существующих действий, если да, то фиксируем
            var anyPinned = existActionOfThisType.Any(a => a.Pinned);
            // Pinning carries over: if any earlier copy was pinned, the new entry is pinned too.
            recentAction.Pinned = anyPinned;

            // Удаляем все предыдущие действия похожего действия
            _recentActions.RemoveMany(existActionOfThisType);

            // Добавляем новое
            _recentActions.Insert(0, recentAction);
            // The newest entry sits at index 0, so trimming drops the oldest regardless of Pinned;
            // for example, 30 entries plus one new one leave 30.
            while (_recentActions.Count > MAX_RECENT_ACTIONS_PER_USER)
                _recentActions.RemoveAt(_recentActions.Count - 1);

            // Генерируем событие
            var args = new RecentActionsChangedEventArgs(oldActions, _recentActions);
            OnRecentActionsChanged(args);

            SaveActions();
        }


        /// <summary>
        /// Сохраняет последние действия в хранилище
        /// </summary>
        public void SaveActions()
        {
            // Выполняем действие сохранения последних действий
            var sysUser = _sysUserRepository.GetCurrentUser();
            // With no current user or an empty user name, nothing is saved.
            var currentUserName = sysUser?.UserName;

            if (!string.IsNullOrEmpty(currentUserName))
            {
                // Keeps other users' stored records, appends this user's in-memory list and
                // overwrites storage with the combined array.
                _recentActionsStorage.SaveItems(_recentActionsStorage.LoadItems()
                    .Where(i => i.UserLogin != currentUserName)
                    .Concat(_recentActions.Select(a => new RecentActionInfo(a, currentUserName)))
                    .ToArray());
            }
        }


        /// <summary>
        /// Удаление последнего действия из списка
        /// </summary>
        /// <param name="actionId">Идентификатор действия</param>
        public void DeleteAction(string actionId)
        {
            // An unknown id is ignored, with no event and no save.
            var recentActionForDeletion = _recentActions.FirstOrDefault(a => a.Id == actionId);

            if (recentActionForDeletion != null)
            {
                var oldActions = _recentActions.ToArray();

                _recentActions.Remove(recentActionForDeletion);

                var args = new RecentActionsChangedEventArgs(oldActions, _recentActions);
                OnRecentActionsChanged(args);

                SaveActions();
            }
        }


        /// <summary>
        /// Очищает последние действия
        /// </summary>
        public void ClearActions()
        {
            // Does not load first; SaveActions then replaces all of this user's stored records
            // with the empty list.
            var oldActions = _recentActions.ToArray();

            _recentActions.Clear();

            var args = new RecentActionsChangedEventArgs(oldActions, _recentActions);
            OnRecentActionsChanged(args);

            SaveActions();
        }


        /// <summary>
        /// Последние действиия
        /// </summary>
        /// <returns></returns>
        public IEnumerable<IRecentAction> GetActions()
        {
            if (!_loaded)
                LoadRecentAction();

            // Returns an array copy, so later changes to the internal collection do not alter what
            // the caller holds.
            return _recentActions.ToArray();
        }


        /// <summary>
        /// Событие, генерируемое, когда изменился список последних действий пользователя
        /// </summary>
        public event RecentActionsChangedEventHandler RecentActionsChanged;


        /// <summary>
        /// Генерирует событие RecentActionsChanged
        /// </summary>
        /// <param name="args">Аргументы события</param>
        private void OnRecentActionsChanged(RecentActionsChangedEventArgs args)
        {
            RecentActionsChanged?.Invoke(this, args);
        }
        
        #endregion
        

        /// <summary>
        /// Загружает последние действия в случае первого обращения к сервису
        /// </summary>
        private void LoadRecentAction()
        {
            // загрука из хранилища текщего пользователя
            var userLogin = _sysUserRepository.GetCurrentUser().UserName;

            _recentActions.Clear();

            // Keeps this user's records, drops those RestoreRecentAction cannot rebuild (null),
            // then takes the 30 newest by ExecutedAt.
            _recentActions.AddRange(_recentActionsStorage.LoadItems()
                .Where(i => i.UserLogin == userLogin)
                .Select(RestoreRecentAction)
                .Where(a => a != null)
                .OrderByDescending(a => a.ExecutedAt)
                .Take(MAX_RECENT_ACTIONS_PER_USER));

            // Set even when nothing was restored, so storage is read only once; types registered
            // later do not bring back records already skipped.
            _loaded = true;
        }


        private RecentAction RestoreRecentAction(RecentActionInfo recentActionInfo)
        {
            var actionTypeId = recentActionInfo.RecentActionTypeId;

            if (!_registeredRecentActionsTypes.ContainsKey(actionTypeId))
                // Если у нас нет зарегистрированных методов восстановления для данного типа, тогда не можем восстановить
                return null;

            var action = _registeredRecentActionsTypes[actionTypeId];
            // Stored records carry the icon as Base64 text, so it is rebuilt as an ImageSource
            // here.
            var icon = ImageHelper.Base64ToImageSource(recentActionInfo.ImageBase64);

            // Reuses the stored id instead of a new Guid, so DeleteAction finds restored entries
            // by the same id; Pinned is restored as well.
            return new RecentAction(recentActionInfo.RecentActionId, recentActionInfo.DisplayName,
                icon,recentActionInfo.ExecutedAt,  action, recentActionInfo.SerializedParams, actionTypeId, recentActionInfo.Hash)
            {
                Pinned = recentActionInfo.Pinned,
            };
        }
    }
}
