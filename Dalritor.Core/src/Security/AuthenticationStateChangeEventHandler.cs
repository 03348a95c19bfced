/*
 * Delegate for events carrying a sender and a flag saying whether authentication holds.
 */
namespace Dalritor.Core.Security
{
	public delegate void AuthenticationStateChangeEventHandler(object sender, bool authenticated);
}
