/*
 * Returns a type argument's name, namespace included, as a string.
 */
namespace QFramework
{
    public static class GenericUtil
    {
        public static string GetTypeName<T>() => typeof(T).ToString();
    }
}
