/*
 * Looks up desktop entities for a user through the entity manager and the model supplied by the
 * data struct service. User and listing queries go through the two private overloads. The first
 * builds a condition matching desktops tied to the user directly or through one of the user's
 * roles. The second adds any extra filter and the model's tag condition, then loads full entities
 * sorted with default desktops first and names ascending. GetDesktop skips all of this and loads a
 * single entity by identifier.
 */
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.ModelEntityManager;
using Dalritor.Core.DataStruct.Services;

namespace Dalritor.Core.DataStruct.StandardEntities.Repository
{
    /// <summary>
    /// Desktop repository.
    /// </summary>
    public class DesktopRepository : IDesktopRepository
    {
        #region Fields

        /// <summary>
        /// Runs every query and single-entity load for this repository.
        /// </summary>
        private readonly IEntityManager _entityManager;
        /// <summary>
        /// Supplies the model used for entity types, sort properties and the accepted tags.
        /// </summary>
        private readonly IDataStructService _dataStructService;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DesktopRepository"/> class.
        /// </summary>
        /// <param name="entityManager">The entity manager instance.</param>
        /// <param name="dataStructService">The data struct service instance.</param>
        public DesktopRepository(IEntityManager entityManager, IDataStructService dataStructService)
        {
            _entityManager = entityManager;
            _dataStructService = dataStructService;
        }

        #endregion

        #region IDesktopRepository Members

        /// <summary>
        /// Gets the user desktops.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <returns>IEnumerable&lt;DesktopEntity&gt;.</returns>
        public IEnumerable<DesktopEntity> GetUserDesktops(SysUser user)
        {
            // Gets the same filtered, sorted result as the other user queries, with no extra
            // filter.
            return InternalGetUserDesktops(user);
        }

        /// <summary>
        /// Gets the default desktop.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <returns>DesktopEntity.</returns>
        public DesktopEntity GetDefaultDesktop(SysUser user)
        {
            // Materialised once so both searches below reuse one query result instead of running
            // it twice.
            var desktops = InternalGetUserDesktops(user).ToArray();
            // Prefers a desktop flagged as default and otherwise falls back to the first one,
            // which is first by name because of the sort order; returns null when the user has no
            // desktops.
            return desktops.FirstOrDefault(d => d.IsDefault == true) ??
                   desktops.FirstOrDefault();
        }

        /// <summary>
        /// Gets the desktop.
        /// </summary>
        /// <param name="uid">The uid.</param>
        /// <returns>DesktopEntity.</returns>
        public DesktopEntity GetDesktop(IUniqueIdentifier uid)
        {
            // Loads by identifier only, so neither the user, role nor tag conditions apply here.
            return _entityManager.GetEntity<DesktopEntity>(uid);
        }

        /// <summary>
        /// Gets the desktops.
        /// </summary>
        /// <returns>IEnumerable&lt;DesktopEntity&gt;.</returns>
        public IEnumerable<DesktopEntity> GetDesktops()
        {
            // An Expression argument selects the second overload, so the user and role conditions
            // are left out, while the tag condition is still added there.
            return InternalGetUserDesktops(Expression.Empty);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Internals the get user desktops.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <param name="customFilter">The custom filter.</param>
        /// <returns>IEnumerable&lt;DesktopEntity&gt;.</returns>
        private IEnumerable<DesktopEntity> InternalGetUserDesktops(SysUser user, Expression customFilter = null)
        {
            // The user must not be null, because its Roles are read on the next line.
            Expression filter = Expression.Equal(Expression.EntityProperty("User"), user);
            // OR-ed, so a desktop matches if it belongs to the user or to any role the user holds.
            filter |= Expression.In(Expression.EntityProperty("Role"), user.Roles);
            return InternalGetUserDesktops(filter, customFilter);
        }

        /// <summary>
        /// Internals the get user desktops.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <param name="customFilter">The custom filter.</param>
        /// <returns>IEnumerable&lt;DesktopEntity&gt;.</returns>
        private IEnumerable<DesktopEntity> InternalGetUserDesktops(Expression filter, Expression customFilter = null)
        {
            IModel model = _dataStructService.GetModel();
            EntityType desktop = model.GetEntityType("Desktop");
            
            // The custom filter narrows the result (AND), rather than widening it.
            if (customFilter != null)
            {
                filter &= customFilter;
            }

            // Filter to get only desktops for this app tag
            Expression tagExpression = Expression.Empty;
            foreach (string tagAccepted in _dataStructService.GetModel().Tags)
            {
                // Builds an OR of case-insensitive substring checks; with tags "A" and "B", a
                // desktop matches when its Tag contains "A" or contains "B".
                tagExpression = tagExpression.Or(Expression.ContainsIgnoreCase(Expression.EntityProperty("Tag"), Expression.Constant(tagAccepted)));
            }

            // Added on every path, so the public listing methods only return desktops tagged for
            // the model's accepted tags.
            filter &= tagExpression;

            // Sorting IsDefault descending puts default desktops first, and GetDefaultDesktop's
            // fallback depends on this order.
            RetrieveOptions<DesktopEntity> options = new RetrieveOptions<DesktopEntity>(model)
                                                     {
                                                         Filter = filter, OrderBy =
                                                             new List<OrderByProperty>
                                                             {
                                                                 new OrderByProperty(
                                                                     desktop.GetProperty
                                                                         ("IsDefault"),
                                                                     SortDirection.Descending),
                                                                 new OrderByProperty(
                                                                     desktop.GetProperty
                                                                         ("Name"),
                                                                     SortDirection.Ascending)
                                                             },
                                                         LoadAllProperties = true
                                                     };
            // Returns the entity manager's result as given, with no further filtering or copying
            // here.
            return _entityManager.GetEntities<DesktopEntity>(options);
        }

        #endregion
    }
}
