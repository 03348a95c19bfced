/*
 * Wraps a Guid as an identifier that can be built from nullable Guids, strings, byte arrays,
 * arbitrary objects or a byte-swapped layout produced by ArrayUtils.SwapArrayElements, and
 * converted back to those forms. The factories return null rather than throwing when input is null
 * or a string does not parse. Equality, hashing and ordering defer to the wrapped Guid, and
 * Equals(object) also accepts a string that parses to the same Guid.
 */
using System;
using Dalritor.Core.Helpers;

namespace Dalritor.Core.Common {
  [Serializable]
  public class UniqueIdentifierGuid : IUniqueIdentifier, IEquatable<IUniqueIdentifier>, IEquatable<UniqueIdentifierGuid>, IComparable<UniqueIdentifierGuid>, IComparable {
    private readonly Guid _guid;

    public static UniqueIdentifierGuid FromNullableGuid(Guid? guid) {
      if (!guid.HasValue) return null;
      return new UniqueIdentifierGuid(guid.Value);
    }


    public static UniqueIdentifierGuid FromString(string str) {
      Guid guid;
      if (Guid.TryParse(str, out guid)) {
        return new UniqueIdentifierGuid(guid);
      }

      return null;
    }

    public static UniqueIdentifierGuid FromObject(object obj) {
      if (obj == null) return null;
      var uid = obj as UniqueIdentifierGuid;
      if (uid != null) return uid;
      // A boxed Guid is unboxed and wrapped directly; byte arrays get their own branch below.
      if (obj is Guid) return new UniqueIdentifierGuid((Guid) obj);
      var byteArray = obj as byte[];
      if (byteArray != null) return FromByteArray(byteArray);
      // Any other object falls back to its ToString text, so an unparseable value yields null
      // instead of an exception.
      return FromString(obj.ToString());
    }


    public static UniqueIdentifierGuid FromByteArray(byte[] bytes) {
      if (bytes == null) return null;
      // The Guid constructor requires exactly 16 bytes and throws ArgumentException otherwise.
      return new UniqueIdentifierGuid(new Guid(bytes));
    }


    public static UniqueIdentifierGuid FromOracleByteArray(byte[] bytes) {
      if (bytes == null) return null;
      // The swap is done on a copy, so the caller's array keeps its original order.
      byte[] arrayClone = new byte[bytes.Length];
      Array.Copy(bytes, arrayClone, bytes.Length);
      ArrayUtils.SwapArrayElements(arrayClone);
      return new UniqueIdentifierGuid(new Guid(arrayClone));
    }
    
    public UniqueIdentifierGuid(Guid guid) {
      _guid = guid;
    }

    public Guid Guid {
      get { return _guid; }
    }

    private bool GuidEquals(UniqueIdentifierGuid other) {
      return _guid.Equals(other._guid);
    }


    public bool Equals(UniqueIdentifierGuid other) {
      if (ReferenceEquals(other, null)) return false;
      if (ReferenceEquals(this, other)) return true;
      return GuidEquals(other);
    }

    public override int GetHashCode() {
      return _guid.GetHashCode();
    }


    public int CompareTo(object obj) {
      if (obj is UniqueIdentifierGuid) return CompareTo((UniqueIdentifierGuid) obj);
      if (obj is Guid) return _guid.CompareTo((Guid) obj);
      // Other types go to Guid.CompareTo(object), which returns 1 for null and throws
      // ArgumentException for a non-Guid.
      return _guid.CompareTo(obj);
    }


    public override bool Equals(object obj) {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      // A string counts as equal when it parses to the same Guid, in any format Guid.TryParse
      // accepts.
      if (obj is string) {
        var uid = FromString(obj as string);
        return uid != null && Equals(uid);
      }
      var uni = obj as UniqueIdentifierGuid;
      return uni != null && GuidEquals(uni);
    }


    public bool Equals(IUniqueIdentifier other) {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      var uni = other as UniqueIdentifierGuid;
      return uni != null && GuidEquals(uni);
    }


    public string ToString(string format) {
      return _guid.ToString(format);
    }


    public string ToStorageTypeDependedString() {
      return ToString();
    }

    public byte[] ToOracleByteArray() {
      byte[] result = _guid.ToByteArray();
      ArrayUtils.SwapArrayElements(result);
      return result;
    }

    public static bool operator ==(UniqueIdentifierGuid left, UniqueIdentifierGuid right) {
      // The static object.Equals handles null on either side before calling the overridden Equals,
      // so two nulls compare equal.
      return Equals(left, right);
    }

    public static bool operator !=(UniqueIdentifierGuid left, UniqueIdentifierGuid right) {
      return !Equals(left, right);
    }

    public int CompareTo(UniqueIdentifierGuid other) {
      return _guid.CompareTo(other._guid);
    }

    public override string ToString() {
      // The lowering keeps the text lowercase in the default 8-4-4-4-12 hyphenated form.
      return _guid.ToString().ToLower();
    }

  }
}
