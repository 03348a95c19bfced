/*
 * Pairs a key with display text. ToString prints the key, the text, then the object's type name
 * from object.ToString.
 */
using System;
using Dalritor.Core.Common;

namespace Dalritor.Core.DataStruct
{
  public class SelectableEntity : SelectableEntity<IUniqueIdentifier>
  {

  }

  public class SelectableEntity<TKey> where TKey : class
  {
    public TKey UID { get; set; }

    public string Text { get; set; }

    public override string ToString()
    {
      return String.Format("{0}: {1} {2}", UID, Text, base.ToString());
    }

    public static void InitMapping()
    {
    }
  }
}
