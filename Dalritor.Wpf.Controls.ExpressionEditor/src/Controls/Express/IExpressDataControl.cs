/*
 * Lets command providers reach a control's optional name check.
 */
using System;

namespace Dalritor.Wpf.Controls.Controls.Express
{
    public interface IExpressDataControl
    {
        Func<string, bool> NameValidator { get; set; }
    }
}
