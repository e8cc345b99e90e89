// Stand-in for the rest of Unity's scene components the scripts use (CanvasGroup, Animator, Sprite,
// RectTransformUtility); the real Unity is not on these machines. Nothing is drawn or animated: the
// components keep what they are told, for the scripts and for the console's `show`.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        /// <summary>Off: no Selectable on this object or below can be used (Selectable.IsInteractable).</summary>
        public bool interactable = true;
        public bool blocksRaycasts = true;

        internal override string Describe()
        {
            if (alpha == 1f && interactable && blocksRaycasts) return null;
            string s = "group alpha " + alpha.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
            if (!interactable) s += " (not interactable)";
            if (!blocksRaycasts) s += " (no raycasts)";
            return s;
        }
    }

    /// <summary>Plays nothing; remembers the triggers it was given.</summary>
    public class Animator : Behaviour
    {
        [NonSerialized] internal readonly List<string> triggers = new List<string>();
        internal string lastTrigger { get { return triggers.Count == 0 ? null : triggers[triggers.Count - 1]; } }

        public void SetTrigger(string name) { triggers.Add(name); }
        internal override string Describe() { return lastTrigger == null ? null : "trigger " + lastTrigger; }
    }

    /// <summary>Art: a blank placeholder.</summary>
    public class Sprite : Object { }

    public static class RectTransformUtility
    {
        /// <summary>No camera or canvas scaling here: the screen point is taken as a world position, so the local
        /// point is the screen point less the rect's world position.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 p = rect.position;
            localPoint = new Vector2(screenPoint.x - p.x, screenPoint.y - p.y);
            return true;
        }
    }
}
