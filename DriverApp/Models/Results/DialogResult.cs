/*
 * Base of all dialog results; equality depends only on the Success flag. Ok and Cancel return new
 * instances of private subclasses with Success true or false. The typed Equals(DialogResult)
 * matches any two results with the same flag, but Equals(object) also demands the same runtime
 * type. So Ok() and a successful EditLocationResult are equal through the typed Equals and unequal
 * through Equals(object).
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace DriverApp.Models.Results
{
    public abstract class DialogResult : IEquatable<DialogResult>
    {
        private sealed class OkDialogResult : DialogResult
        {
            public OkDialogResult()
            {
                Success = true;
            }
        }

        private sealed class CancelDialogResult : DialogResult
        {
            public CancelDialogResult()
            {
                Success = false;
            }
        }

        public bool Equals(DialogResult other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Success == other.Success;
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return Equals((DialogResult) obj);
        }

        public override int GetHashCode()
        {
            return Success.GetHashCode();
        }

        public static bool operator ==(DialogResult left, DialogResult right)
        {
            // Delegates to object.Equals, which handles null and then calls the overridden
            // Equals(object). So == needs the same runtime type as well as the same Success, and
            // two nulls compare equal.
            return Equals(left, right);
        }

        public static bool operator !=(DialogResult left, DialogResult right)
        {
            return !Equals(left, right);
        }

        public bool Success { get; set; }

        public static DialogResult Ok()
            => new OkDialogResult();

        public static DialogResult Cancel() => new CancelDialogResult();
    }
}
