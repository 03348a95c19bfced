/*
 * Converts a tree path (an array of entities and catalog nodes) to and from a HistoryItem that
 * holds the path as one string in its first path point. GetHistoryItem writes each entity as its
 * UID string and each fictive catalog node as its URL-encoded title, joined by '/'. GetSystemPath
 * reverses this by loading an entity for each segment that parses as a UID and URL-decoding the
 * others. GetDisplayPathString joins that result with "->" for display.
 */
namespace Dalritor.Wpf.Controls.Tree
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Web;
    using Dalritor.Core.Common;
    using Dalritor.Core.Common.History;
    using Dalritor.Core.DataStruct;
    using Dalritor.Core.DataStruct.StandardEntities.UserProfiles;

    /// <summary>
    /// Helper methods for tree.
    /// </summary>
    public static class WpfTreeHelper
    {
        /// <summary>
        /// System path separator.
        /// </summary>
        public const char SYSTEM_PATH_SEPARATOR = '/';

        /// <summary>
        /// Display path separator.
        /// </summary>
        public const string DISPLAY_PATH_SEPARATOR = "->";

        /// <summary>
        /// Gets the system path.
        /// </summary>
        /// <param name="historyItem">The history item.</param>
        /// <param name="entityManager">The entityManager.</param>
        /// <returns>System path.</returns>
        public static object[] GetSystemPath(HistoryItem historyItem, IEntityManager entityManager)
        {
            // Returns null when the category id does not resolve to a UserProfile or the item has
            // no path points.
            if (entityManager.GetEntity<UserProfile>(historyItem.CategoryId) == null
                || historyItem.PathPoints == null || historyItem.PathPoints.Length == 0)
            {
                return null;
            }

            var result = new List<object>();
            // Only the first path point is read; if it is not a string, it is treated as an empty
            // string.
            foreach (var point in (historyItem.PathPoints[0] as string ?? string.Empty).Split(SYSTEM_PATH_SEPARATOR))
            {
                // Segments that parse as a UID are loaded as entities, so "Reports/<uid>" becomes
                // ["Reports", entity].
                var uid = UniqueIdentifierGuid.FromString(point);
                if (uid != null)
                {
                    var member = entityManager.GetEntity(uid);
                    if (member == null)
                    {
                        // One unresolved UID makes the whole path null rather than a partial path.
                        return null;
                    }

                    result.Add(member);
                }
                else
                {
                    // Decoding restores titles encoded by GetHistoryItem, so "A%2fB" comes back as
                    // "A/B" and is not split at the separator.
                    result.Add(HttpUtility.UrlDecode(point));
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Gets the display path string.
        /// </summary>
        /// <param name="historyItem">The history item.</param>
        /// <param name="entityManager">The entity manager.</param>
        /// <returns>Display path.</returns>
        public static string GetDisplayPathString(HistoryItem historyItem, IEntityManager entityManager)
        {
            var systemPath = GetSystemPath(historyItem, entityManager);
            if (systemPath == null)
            {
                return null;
            }

            var builder = new StringBuilder();
            foreach (var node in systemPath)
            {
                if (builder.Length > 0)
                {
                    builder.Append(DISPLAY_PATH_SEPARATOR);
                }

                // Each node is appended through its ToString, so entities show their own string
                // form, for example "Reports->Entity".
                builder.Append(node);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Gets history item.
        /// </summary>
        /// <param name="profile">The user profile.</param>
        /// <param name="objectPath">The object path.</param>
        /// <returns>The history item.</returns>
        public static HistoryItem GetHistoryItem(IUserProfile profile, object[] objectPath)
        {
            // Returns null for a missing profile, a profile without a UID, or an empty path.
            if (profile == null || profile.GetUID() == null || objectPath == null || objectPath.Length == 0)
            {
                return null;
            }

            var builder = new StringBuilder();
            foreach (var node in objectPath)
            {
                if (builder.Length > 0)
                {
                    builder.Append(SYSTEM_PATH_SEPARATOR);
                }

                if (node is FictiveCatalogTreeNodeContext)
                {
                    builder.Append(HttpUtility.UrlEncode(((FictiveCatalogTreeNodeContext)node).Title));
                }
                else if (node is IEntity)
                {
                    builder.Append(((IEntity)node).UID.ToString());
                }
            }

            // The profile UID becomes the category id, which GetSystemPath later checks against a
            // UserProfile.
            return new HistoryItem(profile.GetUID(), new object[] { builder.ToString() });
        }
    }
}
