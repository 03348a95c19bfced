/*
 * Looks up DesktopEntity objects: all of them, those of a user, a user's default one, or one by
 * IUniqueIdentifier.
 */
using System.Collections.Generic;
using Dalritor.Core.Common;


namespace Dalritor.Core.DataStruct.StandardEntities.Repository {
    public interface IDesktopRepository {
        IEnumerable<DesktopEntity> GetUserDesktops(SysUser user);

        DesktopEntity GetDefaultDesktop(SysUser user);
        DesktopEntity GetDesktop(IUniqueIdentifier uid);
        IEnumerable<DesktopEntity> GetDesktops();
    }
}
