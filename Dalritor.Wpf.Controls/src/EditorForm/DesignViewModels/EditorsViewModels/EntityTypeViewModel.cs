/*
 * Wraps an entity type for the editor: two wrappers are equal exactly when their wrapped types are
 * equal, they hash alike in that case, and they sort by display caption, which also serves as Name
 * and ToString.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Wpf.Controls.Core;
using System;

namespace Dalritor.Wpf.Controls.EditorForm.DesignViewModels.EditorsViewModels {

    /// <summary>
    /// 实体类型对象
    /// </summary>
    public class EntityTypeViewModel : ViewModelBase, IComparable {

        /// <summary>
        /// Uses static object.Equals on the wrapped types, so two null types count as equal.
        /// </summary>
        protected bool Equals(EntityTypeViewModel other) {
            return Equals(this.Type, other.Type);
        }

        public override int GetHashCode() {
            return (this.Type != null ? this.Type.GetHashCode() : 0);
        }

        /// <summary>
        /// A null or non-wrapper argument sorts before this instance; otherwise captions compare
        /// ordinally, so "B" precedes "a".
        /// </summary>
        public int CompareTo(object obj) {
            var other = obj as EntityTypeViewModel;
            if (other == null) {
                return 1;
            }

            return String.Compare(this.Name, other.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// Static object.Equals handles nulls on either side before reaching the override.
        /// </summary>
        public static bool operator ==(EntityTypeViewModel left, EntityTypeViewModel right) {
            return Equals(left, right);
        }

        public static bool operator !=(EntityTypeViewModel left, EntityTypeViewModel right) {
            return !Equals(left, right);
        }

        /// <summary>
        /// 实体类型
        /// </summary>
        public EntityType Type { get; }

        /// <summary>
        /// 初始化实体类对象
        /// </summary>
        public EntityTypeViewModel(EntityType type) {
            this.Type = type;
        }

        /// <summary>
        /// 类型名称
        /// </summary>
        public string Name {
            get {
                return Type.GetCaption();
            }
        }

        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // An exact runtime type check means a subclass instance never equals a base instance
            // with the same Type.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((EntityTypeViewModel)obj);
        }

        public override string ToString() {
            return this.Name;
        }
    }
}
