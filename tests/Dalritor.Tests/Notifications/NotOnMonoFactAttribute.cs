using System;
using Xunit;

namespace Dalritor.Tests.Notifications
{
    /// <summary>
    /// A test that needs the model's entities (ModelEntity and its subclasses). Mono cannot load
    /// them: ModelEntity implements IEntity.IconImageSource, a WPF type (PresentationCore), and
    /// Mono has no WPF. So on Mono the test is skipped; on the .NET Framework it runs.
    /// </summary>
    internal sealed class NotOnMonoFactAttribute : FactAttribute
    {
        public NotOnMonoFactAttribute()
        {
            if (Type.GetType("Mono.Runtime") != null)
                Skip = "Mono cannot load ModelEntity: IEntity.IconImageSource is a WPF type (PresentationCore).";
        }
    }
}
