using System.Windows.Media;
using Dalritor.Core.DataStruct.StandardEntities.UserProfiles;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Wpf.Controls.Tree
{
    /// <summary>
    /// A user profile (a set of tree branches) as it is listed for choosing.
    /// </summary>
    public class UserProfileViewModel : ViewModelBase
    {
        public UserProfileViewModel(IUserProfile profile)
        {
            Profile = profile;
        }

        public IUserProfile Profile { get; }

        /// <summary>
        /// The stored profile entity; null for a profile that is not stored (such as the fictive one).
        /// </summary>
        public UserProfile ProfileEntity => Profile as UserProfile;

        public string Caption => Profile.ProfileName;

        public string Category => Profile.CategoryName;

        public ImageSource Icon => Profile.Icon;

        /// <summary>
        /// Tells the bindings that a property of the profile has changed.
        /// </summary>
        public void FirePropertyChanged(string propertyName)
        {
            OnPropertyChanged(propertyName);
        }

        public override string ToString()
        {
            return Caption;
        }
    }
}
