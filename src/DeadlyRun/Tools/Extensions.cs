/*
 * Extension helpers for several areas: localized UI text, epoch time, Facebook graph results,
 * eager iteration, random picks and shuffles, DOTween shortcuts, child GameObjects, and merging
 * and cleaning IDictionary contents. Shuffle, Pop, the merges and StripKeysWithNullValues change
 * their target in place. StripToStringKeys and RandomElementsOrDefault return new collections.
 */
using System;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DeadlyRun.Configs;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using ExitGames.Client.Photon;
using Facebook.MiniJSON;
using Facebook.Unity;
using UnityEngine;
using Hashtable = System.Collections.Hashtable;
using Random = UnityEngine.Random;

namespace DeadlyRun.Tools {
    internal static class Extensions {
        private static DateTime Jan1st1970 = new DateTime
        (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        #region UnityEngine.UI

        public static void SetLocalizedText(this Text label, string text) {
            // The text is passed through L10n.Localize as a key before it is shown.
            label.text = L10n.Localize(text);
        }

        public static void SetLocalizedText(this Text label, string format, params object[] args) {
            // The format is localized first, so the placeholders come from the translated string.
            label.text = string.Format(L10n.Localize(format), args);
        }

        #endregion

        #region System

        /// <summary>
        /// The receiver d is not read; the result is the current UTC time in milliseconds since the
        /// Unix epoch.
        /// </summary>
        public static long currentTimeMillis(this DateTime d) {
            return (long)(DateTime.UtcNow - Jan1st1970).TotalMilliseconds;
        }

        #endregion

        #region Facebook

        public static IDictionary AsDictionary(this IGraphResult graphResult) {
            // The as cast yields null when the JSON root is not an object.
            return Json.Deserialize(graphResult.RawResult) as IDictionary;
        }

        #endregion
        /// <summary>
        /// Runs immediately, unlike lazy LINQ operators.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action) {
            foreach (var item in source) {
                action(item);
            }
        }

        public static T RandomElement<T>(this T[] array) {
            // The integer Range excludes its maximum, so the index is 0 to Length-1.
            return array[Random.Range(0, array.Length)];
        }

        public static Tween DoAlpha(this CanvasGroup cg, float goal, float duration) {
            return DOTween.To(()=>cg.alpha, value=> cg.alpha = value, goal, duration);
        }

        public static Tween DoPunch(this GameObject g, float size, float duration) {
            // Two yoyo loops scale the object to size and then back again.
            return g.transform.DOScale(new Vector3(size, size), duration).SetLoops(2, LoopType.Yoyo);
        }

        public static T RandomElement<T>(this IList<T> list)
        {
            return list[Random.Range(0, list.Count)];
        }

        public static List<T> RandomElementsOrDefault<T>(this IList<T> list, int count)
        {
            if (list == null)
                throw new ArgumentNullException(nameof(list));

            // Works on a copy, so the caller's list keeps its order; a count larger than the list
            // returns every element.
            var copy = new List<T>(list);

            copy.Shuffle();

            return copy.Take(count).ToList();
        }

        public static void Shuffle<T>(this IList<T> list) {
            for (int i = 0; i < list.Count; i++) {
                var tmp = list[i];
                // Fisher–Yates: element i swaps with a random index in [i, Count), which makes
                // every order equally likely.
                int rnd = UnityEngine.Random.Range(i, list.Count);
                list[i] = list[rnd];
                list[rnd] = tmp;
            }
        }

        public static T Pop<T> (this List<T> list) {
            // Takes from the front, so later elements shift down one place; an empty list throws.
            T ret = list[0];
            list.RemoveAt(0);
            return ret;
        }

        public static string AsString<T>(this List<T> list) {
            if (list == null)
                return "null";
            string msg = "[";
            // Example: [1, 2, 3] becomes "[1, 2, 3]", and an empty list becomes "[]".
            if (list.Any())
            {
                for (int i = 0; i < list.Count - 1; i++)
                {
                    msg += list[i] + ", ";
                }

                msg += list[list.Count - 1];
            }

            return msg + "]";
        }

        public static string AsString<T>(this T[] list) {
            // Same format as the list version, with no null check.
            string msg = "[";
            if (list.Any())
            {
                for (int i = 0; i < list.Length - 1; i++)
                {
                    msg += list[i] + ", ";
                }

                msg += list[list.Length - 1];
            }

            return msg + "]";
        }

        public static void Shuffle<T>(this T[] array) {
            for (int i=0; i<array.Length; i++) {
                var tmp = array[i];
                int rnd = UnityEngine.Random.Range(i, array.Length);
                array[i] = array[rnd];
                array[rnd] = tmp;
            }
        }

        public static GameObject AddOrReplaceChild(this GameObject parent, string childName, bool stay = true) {
            // GameObject.Find searches every active object in the scene, not just parent's
            // children; a found object is returned without being reparented.
            GameObject child = GameObject.Find(childName);
            if (child == null) {
                child = new GameObject(childName);
                child.transform.SetParent(parent.transform, stay);
            }

            return child;
        }

        public static GameObject AddEmptyChild(this GameObject parent, string childName, bool stay = true) {
            GameObject child = new GameObject(childName);
            child.transform.SetParent(parent.transform, stay);
            return child;
        }

        /// <summary>Merges keys of type string to target Hashtable.</summary>
        public static void Merge(this IDictionary target, IDictionary addHash) {
            // Skips a null source and a source equal to the target; for keys present in both,
            // addHash's value overwrites target's.
            if (addHash == null || target.Equals(addHash)) {
                return;
            }

            foreach (object key in addHash.Keys) {
                target[key] = addHash[key];
            }
        }

        public static void MergeStringKeys(this IDictionary target, IDictionary addHash) {
            if (addHash == null || target.Equals(addHash)) {
                return;
            }

            foreach (object key in addHash.Keys) {
                // Non-string keys are skipped.
                if (!(key is string)) {
                    continue;
                }

                target[key] = addHash[key];
            }
        }


        /// <summary>Helper method for debugging of IDictionary content, including type-information. Using this might be slow.</summary>
        /// <remarks>Output can look like this: {(Byte)1 = 0, (Byte)2 = 0, (Byte)3 = System.Byte[]}</remarks>
        /// <param name="origin">Some Hashtable or Dictionary.</param>
        /// <returns>String listing the content of the IDictionary.</returns>
        public static string ToStringFull(this IDictionary origin) {
            // Delegates to Photon's SupportClass, without type information as the false argument
            // requests.
            return SupportClass.DictionaryToString(origin, false);
        }

        public static Hashtable StripToStringKeys(this IDictionary original) {
            Hashtable target = new Hashtable();

            if (original != null) {
                foreach (DictionaryEntry entry in original) {
                    if (entry.Key is string) {
                        target[entry.Key] = entry.Value;
                    }
                }
            }

            return target;
        }

        public static void StripKeysWithNullValues(this IDictionary original) {
            // The keys are copied first because removing entries while enumerating Keys would
            // throw.
            object[] keys = new object[original.Count];
            int keysUsed = 0;

            foreach (var k in original.Keys) {
                keys[keysUsed++] = k;
            }

            // keys.Length equals the entry count taken before any removal.
            for (int i = 0; i < keys.Length; i++) {
                object key = keys[i];
                if (original[key] == null) {
                    original.Remove(key);
                }
            }
        }
    }
}
