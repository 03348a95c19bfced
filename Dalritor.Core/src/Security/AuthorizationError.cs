namespace Dalritor.Core.Security
{
	/// <summary>
	/// Reason a sign-in attempt was refused.
	/// </summary>
	public enum AuthorizationError
	{
		WrongLogin,
		ActiveDirectoryAuthFailed,
		WrongPassword,
		UserIsBlocked
	} // enum AuthorizationError
} // namespace Dalritor.Core.Security
