/*
 * Lets a List<T> be returned with list.Release2Pool(), which calls ListPool<T>.Release.
 */
using System.Collections.Generic;

internal static class ListPoolExtensions {
    public static void Release2Pool<T>(this List<T> toRelease) {
        ListPool<T>.Release(toRelease);
    }
}
