// Stand-in for Mono.Android's Java.Lang.Object and Java.Lang.String: the base of every Java-bound type.
namespace Java.Lang
{
    /// <summary>
    /// Empty here, while Mono.Android's Java.Lang.Object holds a Java handle and is disposable.
    /// </summary>
    public class Object
    {
    }

    public sealed class String : Object
    {
        private readonly string _value;

        public String(string value)
        {
            _value = value;
        }

        public override string ToString() => _value;
    }
}
