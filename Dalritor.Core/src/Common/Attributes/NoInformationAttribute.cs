using System;

namespace Dalritor.Core.Common.Attributes
{
	/// <summary>
	/// Атрибут, используемый для сведений о том, что к этой сущности не привязана информация (см. пример)
	/// </summary>
	/// <example>Например, такой атрибут должен быть у сущностей WebProfile-thumbnail-48 и WebProfile-thumbnail-100,
	/// так как для них не должна отображаться информация</example>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class NoInformationAttribute : Attribute
	{
	}
}
