/// <summary>
/// Collects stateless static extension helpers in four groups. Grid snapping of transforms hands
/// the maths to Grid. Hierarchy lookups work by name or by slash-separated path. Small replacers
/// and projections cover Vector2, Vector3, Rect and Color. The rest are hand-written LINQ-style
/// sequence operators. The vector, Rect and Color helpers return new values and leave the receiver
/// as it was, while the Snap methods, Shuffle and the tag methods change the object they are given.
/// Path lookups go through GetTransformNames to split the path and the string GetChild to step down
/// one level per name.
/// </summary>
public static class Extensions {
    /// <summary>
    /// Assigns back whatever Grid returns for the current world position; rotation and scale are
    /// left alone.
    /// </summary>
    public static void SnapWholePosition(this UnityEngine.Transform transform) {
        transform.position = Grid.GetNearestWholeGridPosition(transform.position);
    }

    public static void SnapWholePosition(this UnityEngine.Transform transform, UnityEngine.Vector3 direction) {
        transform.position = Grid.GetNearestWholeGridPosition(transform.position, direction);
    }

    public static void SnapHalfPosition(this UnityEngine.Transform transform) {
        transform.position = Grid.GetNearestHalfGridPosition(transform.position);
    }

    public static void SnapWholeOrHalfPosition(this UnityEngine.Transform transform) {
        transform.position = Grid.GetNearestWholeOrHalfGridPosition(transform.position);
    }

    /// <summary>
    /// Only the facing changes: LookAt aims at a point one grid direction away from the unchanged
    /// position, with world up as its up hint.
    /// </summary>
    public static void SnapRotation(this UnityEngine.Transform transform) {
        transform.LookAt(transform.position + Grid.GetNearestGridDirection(transform.forward));
    }

    /// <summary>
    /// Scale goes first, then position, then rotation. Y goes through the float overload of
    /// GetNearestWholeOrHalfGridPosition after the vector overload, so the vertical axis gets that
    /// single-axis treatment as well.
    /// </summary>
    public static void Snap(this UnityEngine.Transform transform) {
        transform.localScale = Grid.GetNearestGridScale(transform.localScale);

        UnityEngine.Vector3 position = Grid.GetNearestWholeOrHalfGridPosition(transform.position);
        position.y = Grid.GetNearestWholeOrHalfGridPosition(position.y);
        transform.position = position;
        // Runs after the new position is assigned, and the target is that position plus the
        // snapped direction, so only the rotation changes here.
        transform.LookAt(transform.position + Grid.GetNearestGridDirection(transform.forward));
    }

    /// <summary>
    /// Climbs parent links until one is null; a transform with no parent returns itself.
    /// </summary>
    public static UnityEngine.Transform GetTopLevelTransform(this UnityEngine.Component component) {
        UnityEngine.Transform transform = component.transform;

        while (transform.parent != null) {
            transform = transform.parent;
        }

        return transform;
    }

    /// <summary>
    /// Squared distance between two points projected onto the XZ plane, with Y ignored: (0,5,0) to
    /// (3,-2,4) gives 3² + 4² = 25.
    /// </summary>
    public static float XZSquareMagnitude(this UnityEngine.Vector3 from, UnityEngine.Vector3 to) {
        UnityEngine.Vector2 from2D = new UnityEngine.Vector2(from.x, from.z);
        UnityEngine.Vector2 to2D = new UnityEngine.Vector2(to.x, to.z);
        return (to2D - from2D).sqrMagnitude;
    }

    /// <summary>
    /// Same projection as XZSquareMagnitude but with the square root taken, so the example there
    /// gives 5.
    /// </summary>
    public static float XZMagnitude(this UnityEngine.Vector3 from, UnityEngine.Vector3 to) {
        UnityEngine.Vector2 from2D = new UnityEngine.Vector2(from.x, from.z);
        UnityEngine.Vector2 to2D = new UnityEngine.Vector2(to.x, to.z);
        return (to2D - from2D).magnitude;
    }

    /// <summary>
    /// Keeps X and Z and sets Y to zero; the result is not renormalised.
    /// </summary>
    public static UnityEngine.Vector3 XZFlatten(this UnityEngine.Vector3 vector) {
        return vector.ReplaceY(0.0f);
    }

    public static UnityEngine.Vector2 XY(this UnityEngine.Vector3 vector) {
        return new UnityEngine.Vector2(vector.x, vector.y);
    }

    public static UnityEngine.Vector2 YX(this UnityEngine.Vector3 vector) {
        return new UnityEngine.Vector2(vector.y, vector.x);
    }

    public static UnityEngine.Vector2 XZ(this UnityEngine.Vector3 vector) {
        return new UnityEngine.Vector2(vector.x, vector.z);
    }

    /// <summary>
    /// Product of the three components; a negative component gives a negative result.
    /// </summary>
    public static float GetVolume(this UnityEngine.Vector3 vector) {
        return vector.x * vector.y * vector.z;
    }

    public static UnityEngine.Vector3 ReplaceY(this UnityEngine.Vector3 vector, float newY) {
        return new UnityEngine.Vector3(vector.x, newY, vector.z);
    }

    /// <summary>
    /// Mathf.Round sends exact halves to the even integer, so 2.5 becomes 2 and 3.5 becomes 4.
    /// </summary>
    public static UnityEngine.Vector3 Rounded(this UnityEngine.Vector3 vector) {
        return new UnityEngine.Vector3(
            UnityEngine.Mathf.Round(vector.x),
            UnityEngine.Mathf.Round(vector.y),
            UnityEngine.Mathf.Round(vector.z)
        );
    }

    /// <summary>
    /// Candidate order matters for ties, because ToClosestDirection keeps the first best match. For
    /// (1,1,0), right and up both score 1 and right wins. A zero vector also returns right.
    /// </summary>
    public static UnityEngine.Vector3 ToClosestWorldDirection(this UnityEngine.Vector3 vector) {
        return vector.ToClosestDirection(
            UnityEngine.Vector3.right,
            UnityEngine.Vector3.left,
            UnityEngine.Vector3.up,
            UnityEngine.Vector3.down,
            UnityEngine.Vector3.forward,
            UnityEngine.Vector3.back
        );
    }

    public static UnityEngine.Vector3 ToClosestDirection(this UnityEngine.Vector3 vector, params UnityEngine.Vector3[] directions) {
        // The cast is needed: with an uncast Vector3[] the compiler would choose this params
        // overload again and recurse instead of reaching the IEnumerable version.
        return vector.ToClosestDirection((System.Collections.Generic.IEnumerable<UnityEngine.Vector3>) directions);
    }

    /// <summary>
    /// Looks only at direct children, in child order, with case-sensitive equality, and returns the
    /// first match or null. A string argument cannot bind to Transform's own GetChild(int), so
    /// calls with a name land here.
    /// </summary>
    public static UnityEngine.Transform GetChild(this UnityEngine.Transform transform, string name) {
        foreach (UnityEngine.Transform child in transform) {
            if (child.name == name) {
                return child;
            }
        }

        return null;
    }

    /// <summary>
    /// Breadth-first and lazy: each child is yielded before its own children are queued, so all
    /// depth-1 transforms come before any depth-2 ones. The starting transform itself is never
    /// yielded.
    /// </summary>
    private static System.Collections.Generic.IEnumerable<UnityEngine.Transform> GetDescendants(this UnityEngine.Transform transform) {
        var queue = new System.Collections.Generic.Queue<UnityEngine.Transform>();
        queue.Enqueue(transform);

        while (queue.Count > 0) {
            var queuedTransform = queue.Dequeue();
            int childCount = queuedTransform.childCount;

            for (int i = 0; i < childCount; i++) {
                var childTransform = queuedTransform.GetChild(i);
                yield return childTransform;
                queue.Enqueue(childTransform);
            }
        }
    }

    /// <summary>
    /// Walks the path one name at a time with the direct-child GetChild, returning null at the
    /// first missing step. An empty or null path yields no names and returns the starting
    /// transform.
    /// </summary>
    public static UnityEngine.Transform GetChildByPath(this UnityEngine.Transform transform, string path) {
        if (transform == null) {
            return null;
        }

        foreach (var name in GetTransformNames(path)) {
            transform = transform.GetChild(name);
            if (transform == null) {
                return null;
            }
        }

        return transform;
    }

    /// <summary>
    /// Resolves the path first; a missing transform gives null instead of calling GetComponent.
    /// </summary>
    public static T GetComponentInChild<T>(this UnityEngine.Transform transform, string path) where T : UnityEngine.Component {
        transform = transform.GetChildByPath(path);
        return transform == null ? null : transform.GetComponent<T>();
    }

    /// <summary>
    /// Splits from the end with System.IO.Path, using AddFirst to restore the order.
    /// "Body/Arm/Hand" gives Hand with rest "Body/Arm", then Arm with rest "Body", then Body with
    /// rest "", which ends the loop as [Body, Arm, Hand].
    /// </summary>
    private static System.Collections.Generic.LinkedList<string> GetTransformNames(string path) {
        var isFirst = true;
        var names = new System.Collections.Generic.LinkedList<string>();

        while (!string.IsNullOrEmpty(path)) {
            string fileName = System.IO.Path.GetFileName(path);

            // isFirst stays true, so this only tests the name; empty names such as the part after
            // a trailing separator are dropped.
            if (!isFirst || !string.IsNullOrEmpty(fileName)) {
                names.AddFirst(fileName);
            }

            path = System.IO.Path.GetDirectoryName(path);
        }

        return names;
    }

    /// <summary>
    /// Scores each candidate by its dot product with the vector and keeps the strictly highest, so
    /// earlier candidates win ties. Candidates are not normalised, so longer ones score higher. An
    /// empty sequence returns the input vector unchanged.
    /// </summary>
    public static UnityEngine.Vector3 ToClosestDirection(this UnityEngine.Vector3 vector, System.Collections.Generic.IEnumerable<UnityEngine.Vector3> directions) {
        var closestDirection = vector;
        // Negative infinity lets even the most opposed first candidate replace the initial value;
        // a NaN score never compares greater, so such a candidate is skipped.
        var closestMagnitude = float.NegativeInfinity;

        foreach (var direction in directions) {
            var magnitude = UnityEngine.Vector3.Dot(vector, direction);

            if (magnitude > closestMagnitude) {
                closestMagnitude = magnitude;
                closestDirection = direction;
            }
        }

        return closestDirection;
    }

    /// <summary>
    /// Each component goes through string.Format's default float conversion under the current
    /// culture, so the decimal separator follows that culture.
    /// </summary>
    public static string ToPrecisionString(this UnityEngine.Vector3 vector) {
        return string.Format(
            "({0}, {1}, {2})",
            vector.x,
            vector.y,
            vector.z
            );
    }

    /// <summary>
    /// Rounds each Euler angle to the nearest multiple of 90: 44 gives 0 and 46 gives 90. 225 / 90
    /// = 2.5 rounds to the even 2, giving 180, and 350 gives 360, not 0.
    /// </summary>
    public static UnityEngine.Vector3 SnapToWorldDirection(this UnityEngine.Vector3 eulerAngles) {
        return new UnityEngine.Vector3(
            UnityEngine.Mathf.Round(eulerAngles.x / 90) * 90,
            UnityEngine.Mathf.Round(eulerAngles.y / 90) * 90,
            UnityEngine.Mathf.Round(eulerAngles.z / 90) * 90
        );
    }

    /// <summary>
    /// Defaults to a case-insensitive, culture-invariant match over the whole subtree.
    /// </summary>
    public static UnityEngine.Transform FindChildByName(this UnityEngine.Transform transform, string childName) {
        return transform.FindChildByName(childName, System.StringComparison.InvariantCultureIgnoreCase);
    }

    /// <summary>
    /// Because GetDescendants is breadth-first, the match nearest the top wins. Among equal depths
    /// the earlier branch wins. The starting transform itself is never compared.
    /// </summary>
    public static UnityEngine.Transform FindChildByName(this UnityEngine.Transform transform, string childName, System.StringComparison comparison) {
        foreach (var child in transform.GetDescendants()) {
            if (string.Equals(child.name, childName, comparison)) {
                return child;
            }
        }

        return null;
    }

    /// <summary>
    /// Compares the GameObject's single tag with ordinal, case-insensitive equality.
    /// </summary>
    public static bool HasTag(this UnityEngine.GameObject o, string tag) {
        return string.Equals(o.tag, tag, System.StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// A GameObject holds one tag, so this replaces whatever tag was set before.
    /// </summary>
    public static void AddTag(this UnityEngine.GameObject o, string tag) {
        o.tag = tag;
    }

    /// <summary>
    /// Resets to "Untagged" only when the current tag matches, so a different tag is left in place.
    /// </summary>
    public static void RemoveTag(this UnityEngine.GameObject o, string tag) {
        if (o.HasTag(tag)) {
            o.tag = "Untagged";
        }
    }

    /// <summary>
    /// Component-wise product; v is a struct parameter, so the caller's vector is not changed.
    /// </summary>
    public static UnityEngine.Vector3 Mul(this UnityEngine.Vector3 v, UnityEngine.Vector3 vector) {
        v.x *= vector.x;
        v.y *= vector.y;
        v.z *= vector.z;
        return v;
    }

    /// <summary>
    /// Turns the horizontal part a quarter turn clockwise seen from above and drops Y: forward
    /// (0,0,1) gives (1,0,0). The result is not normalised, and a vertical vector gives zero.
    /// </summary>
    public static UnityEngine.Vector3 Right(this UnityEngine.Vector3 v) {
        UnityEngine.Vector3 right;
        right.x = v.z;
        right.y = 0f;
        right.z = -v.x;
        return right;
    }

    /// <summary>
    /// Cross of the vector with its Right: for forward (0,0,1), Right is (1,0,0) and the cross is
    /// (0,1,0). A vertical input gives zero, because its Right is zero.
    /// </summary>
    public static UnityEngine.Vector3 Up(this UnityEngine.Vector3 v) {
        return UnityEngine.Vector3.Cross(v, v.Right());
    }

    public static UnityEngine.Color ReplaceA(this UnityEngine.Color color, float a) {
        return new UnityEngine.Color(color.r, color.g, color.b, a);
    }

    /// <summary>
    /// Random.Range with integer bounds excludes the upper one, so every index 0 to Length-1 is
    /// equally likely. An empty array leaves no valid index and the access throws.
    /// </summary>
    public static T GetRandomElement<T>(this T[] array) {
        return array[UnityEngine.Random.Range(0, array.Length)];
    }

    /// <summary>
    /// Fisher–Yates in place: each slot from the end down to 1 swaps with a random slot at or below
    /// it, which allows a swap with itself. Arrays of length 0 or 1 stay as they are.
    /// </summary>
    public static void Shuffle<T>(this T[] array) {
        for (int i = array.Length - 1; i > 0; i--) {
            int r = UnityEngine.Random.Range(0, i + 1);
            T tmp = array[i];
            array[i] = array[r];
            array[r] = tmp;
        }
    }

    public static System.Collections.Generic.List<TSource> ToList<TSource>(this System.Collections.Generic.IEnumerable<TSource> enumerable) {
        return new System.Collections.Generic.List<TSource>(enumerable);
    }

    /// <summary>
    /// Copies into a List first, so the source is enumerated once, then copies again into the
    /// array.
    /// </summary>
    public static TSource[] ToArray<TSource>(this System.Collections.Generic.IEnumerable<TSource> enumerable) {
        return enumerable.ToList().ToArray();
    }

    /// <summary>
    /// Lazy: nothing runs until the result is enumerated, and the selector runs again on each
    /// enumeration.
    /// </summary>
    public static System.Collections.Generic.IEnumerable<TResult> Select<TSource, TResult>(this System.Collections.Generic.IEnumerable<TSource> enumerable,
        System.Func<TSource, TResult> selector
        ) {
        foreach (TSource item in enumerable) {
            yield return selector(item);
        }
    }

    public static bool Any<TSource>(this System.Collections.Generic.IEnumerable<TSource> enumerable, System.Func<TSource, bool> predicate) {
        foreach (TSource item in enumerable)
            if (predicate(item))
                return true;

        return false;
    }

    /// <summary>
    /// An IList returns index 0 without enumerating; other sources read one element through a
    /// disposed enumerator. An empty source throws InvalidOperationException.
    /// </summary>
    public static TSource First<TSource>(this System.Collections.Generic.IEnumerable<TSource> enumerable) {
        System.Collections.Generic.IList<TSource> list = enumerable as System.Collections.Generic.IList<TSource>;
        if (list != null) {
            if (list.Count > 0)
                return list[0];
        }

        else {
            using (System.Collections.Generic.IEnumerator<TSource> enumerator = enumerable.GetEnumerator())
                if (enumerator.MoveNext())
                    return enumerator.Current;
        }

        throw new System.InvalidOperationException("No match found.");
    }

    /// <summary>
    /// The non-generic path reads only the first element and does not dispose its enumerator.
    /// </summary>
    public static object First(this System.Collections.IEnumerable enumerable) {
        System.Collections.IList list = enumerable as System.Collections.IList;
        if (list != null) {
            if (list.Count > 0)
                return list[0];
        } else {
            System.Collections.IEnumerator enumerator = enumerable.GetEnumerator();
            if (enumerator.MoveNext())
                return enumerator.Current;
        }

        throw new System.InvalidOperationException("No match found.");
    }

    /// <summary>
    /// Lazy filter; the predicate runs each time the result is enumerated.
    /// </summary>
    public static System.Collections.Generic.IEnumerable<TSource> Where<TSource>(this System.Collections.Generic.IEnumerable<TSource> enumerable,
        System.Func<TSource, bool> predicate) {
        foreach (TSource item in enumerable)
            if (predicate(item))
                yield return item;
    }

    /// <summary>
    /// Folds left to right starting from seed; an empty source returns seed unchanged.
    /// </summary>
    public static TAccumulate Aggregate<TSource, TAccumulate>(this System.Collections.Generic.IEnumerable<TSource> enumerable,
        TAccumulate seed, System.Func<TAccumulate, TSource, TAccumulate> func) {
        foreach (TSource item in enumerable)
            seed = func(seed, item);

        return seed;
    }

    /// <summary>
    /// Stops at the first item that passes; if none passes, the whole source is consumed and then
    /// the call throws.
    /// </summary>
    public static TSource First<TSource>(
        this System.Collections.Generic.IEnumerable<TSource> enumerable,
        System.Func<TSource, bool> predicate) {
        foreach (TSource item in enumerable)
            if (predicate(item))
                return item;

        throw new System.InvalidOperationException("No match found.");
    }

    public static bool Contains<TSource>(this System.Collections.Generic.IEnumerable<TSource> enumerable, TSource value) {
        // An ICollection answers with its own Contains, which may use that collection's comparer.
        // Anything else is scanned with object.Equals, which boxes value types.
        var collection = enumerable as System.Collections.Generic.ICollection<TSource>;
        if (collection != null)
            return collection.Contains(value);

        foreach (TSource item in enumerable)
            if (object.Equals(item, value))
                return true;

        return false;
    }

    /// <summary>
    /// Same fast path as First, but empty gives default(TSource), so a leading default element
    /// cannot be told apart from an empty source.
    /// </summary>
    public static TSource FirstOrDefault<TSource>(this System.Collections.Generic.IEnumerable<TSource> enumerable) {
        System.Collections.Generic.IList<TSource> list = enumerable as System.Collections.Generic.IList<TSource>;
        if (list != null) {
            if (list.Count > 0)
                return list[0];
        } else {
            using (System.Collections.Generic.IEnumerator<TSource> enumerator = enumerable.GetEnumerator())
                if (enumerator.MoveNext())
                    return enumerator.Current;
        }

        return default(TSource);
    }

    public static TSource FirstOrDefault<TSource>(this System.Collections.Generic.IEnumerable<TSource> enumerable,
        System.Func<TSource, bool> predicate) {
        foreach (TSource item in enumerable)
            if (predicate(item))
                return item;

        return default(TSource);
    }

    /// <summary>
    /// Reset runs lazily on the first MoveNext of the result, not when this method is called. An
    /// enumerator that throws NotSupportedException (as compiler-generated iterators do) continues
    /// from its current position. Each enumeration of the result advances the same enumerator.
    /// </summary>
    public static System.Collections.Generic.IEnumerable<T> GetEnumerable<T>(System.Collections.Generic.IEnumerator<T> enumerator) {
        try {
            enumerator.Reset();
        } catch (System.NotSupportedException) {
        }
        while (enumerator.MoveNext()) {
            yield return enumerator.Current;
        }
    }

    public static float Average(this System.Collections.Generic.IEnumerable<float> enumerable) {
        // The sum is kept in double and the count in long, to limit rounding and overflow over
        // long float sequences. {1, 2, 4} gives 7 / 3 ≈ 2.333. An empty source throws.
        var sum = 0.0;
        var count = 0L;

        foreach (float item in enumerable) {
            sum += item;
            count++;
        }

        if (count > 0)
            return (float)(sum / count);

        throw new System.InvalidOperationException("No elements in enumerable.");
    }

    /// <summary>
    /// Lazy: second is not touched until first is exhausted.
    /// </summary>
    public static System.Collections.Generic.IEnumerable<TSource> Concat<TSource>(this System.Collections.Generic.IEnumerable<TSource> first, System.Collections.Generic.IEnumerable<TSource> second) {
        foreach (TSource item in first) {
            yield return item;
        }

        foreach (TSource item in second) {
            yield return item;
        }
    }

    public static string ToElementString<T>(this System.Collections.Generic.IEnumerable<T> enumerable) {
        return ToElementString(enumerable, ", ");
    }
    /// <summary>
    /// Gets an enumerator and does not dispose it.
    /// </summary>
    public static string ToElementString<T>(this System.Collections.Generic.IEnumerable<T> enumerable, string seperator) {
        return ToElementString(enumerable.GetEnumerator(), seperator);
    }

    public static string ToElementString<T>(this System.Collections.Generic.IEnumerator<T> enumerator) {
        return ToElementString(enumerator, ", ");
    }
    /// <summary>
    /// Consumes from the enumerator's current position. The separator goes only between elements,
    /// so [1, 2, 3] gives "1, 2, 3" and an empty sequence gives "".
    /// </summary>
    public static string ToElementString<T>(this System.Collections.Generic.IEnumerator<T> enumerator, string seperator) {
        var strBuild = new System.Text.StringBuilder();

        if (enumerator.MoveNext()) {
            strBuild.Append(enumerator.Current);
        }

        while (enumerator.MoveNext()) {
            strBuild.Append(seperator);
            strBuild.Append(enumerator.Current);
        }

        return strBuild.ToString();
    }

    /// <summary>
    /// The Rect Replace helpers rebuild from xMin, yMin, width and height and swap in one value,
    /// leaving the original rect as it was.
    /// </summary>
    public static UnityEngine.Rect ReplaceX(this UnityEngine.Rect rect, float x) {
        return new UnityEngine.Rect(x, rect.yMin, rect.width, rect.height);
    }

    public static UnityEngine.Rect ReplaceY(this UnityEngine.Rect rect, float y) {
        return new UnityEngine.Rect(rect.xMin, y, rect.width, rect.height);
    }

    public static UnityEngine.Rect ReplaceWidth(this UnityEngine.Rect rect, float width) {
        return new UnityEngine.Rect(rect.xMin, rect.yMin, width, rect.height);
    }

    public static UnityEngine.Rect ReplaceHeight(this UnityEngine.Rect rect, float height) {
        return new UnityEngine.Rect(rect.xMin, rect.yMin, rect.width, height);
    }

    public static UnityEngine.Rect ReplacePosition(this UnityEngine.Rect rect, UnityEngine.Vector2 position) {
        return new UnityEngine.Rect(position.x, position.y, rect.width, rect.height);
    }

    public static UnityEngine.Rect ReplaceSize(this UnityEngine.Rect rect, UnityEngine.Vector2 size) {
        return new UnityEngine.Rect(rect.xMin, rect.yMin, size.x, size.y);
    }

    /// <summary>
    /// Returns the rect's x and y as stored, with no adjustment for negative width or height.
    /// </summary>
    public static UnityEngine.Vector2 GetPosition(this UnityEngine.Rect rect) {
        return new UnityEngine.Vector2(rect.x, rect.y);
    }

    public static UnityEngine.Vector2 GetSize(this UnityEngine.Rect rect) {
        return new UnityEngine.Vector2(rect.width, rect.height);
    }

    public static UnityEngine.Vector2 ReplaceX(this UnityEngine.Vector2 vector, float x) {
        return new UnityEngine.Vector2(x, vector.y);
    }

    public static UnityEngine.Vector2 ReplaceY(this UnityEngine.Vector2 vector, float y) {
        return new UnityEngine.Vector2(vector.x, y);
    }

    public static UnityEngine.Vector3 ReplaceX(this UnityEngine.Vector3 vector, float x) {
        return new UnityEngine.Vector3(x, vector.y, vector.z);
    }

    public static UnityEngine.Vector3 ReplaceZ(this UnityEngine.Vector3 vector, float z) {
        return new UnityEngine.Vector3(vector.x, vector.y, z);
    }

    public static UnityEngine.Color ReplaceR(this UnityEngine.Color color, float r) {
        return new UnityEngine.Color(r, color.g, color.b, color.a);
    }

    public static UnityEngine.Color ReplaceG(this UnityEngine.Color color, float g) {
        return new UnityEngine.Color(color.r, g, color.b, color.a);
    }

    public static UnityEngine.Color ReplaceB(this UnityEngine.Color color, float b) {
        return new UnityEngine.Color(color.r, color.g, b, color.a);
    }
}
