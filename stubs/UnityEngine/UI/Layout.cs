// Stand-in for Unity's UI layout parts (GridLayoutGroup, LayoutUtility): the grid holds its settings;
// LayoutUtility computes preferred sizes from the layout parts on an object as Unity does.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class GridLayoutGroup : UIBehaviour
    {
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }
        public Constraint constraint = Constraint.Flexible;
        public int constraintCount = 2;
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing = Vector2.zero;

        // Preferred size along an axis (0 = width, 1 = height) of the grid of active children.
        internal float Preferred(int axis)
        {
            int n = 0;
            for (int i = 0; i < transform.childCount; i++) if (transform.GetChild(i).gameObject.activeSelf) n++;
            int cols = constraint == Constraint.FixedColumnCount ? constraintCount
                : constraint == Constraint.FixedRowCount ? (n + constraintCount - 1) / constraintCount : (int)Math.Ceiling(Math.Sqrt(n));
            cols = Math.Max(cols, 1);
            int count = axis == 0 ? Math.Min(cols, n) : (n + cols - 1) / cols;
            float cell = axis == 0 ? cellSize.x : cellSize.y, gap = axis == 0 ? spacing.x : spacing.y;
            return count > 0 ? count * cell + (count - 1) * gap : 0;
        }
    }

    public static class LayoutUtility
    {
        public static float GetPreferredWidth(RectTransform rect) { return Preferred(rect, 0); }
        public static float GetPreferredHeight(RectTransform rect) { return Preferred(rect, 1); }

        // The largest preferred size that the enabled layout parts on the object give (0 when none).
        static float Preferred(RectTransform rect, int axis)
        {
            float size = 0;
            foreach (Component c in rect.GetComponents<Component>())
            {
                Behaviour b = c as Behaviour;
                if (b == null || !b.isActiveAndEnabled) continue;
                if (c is Text) size = Math.Max(size, axis == 0 ? ((Text)c).preferredWidth : ((Text)c).preferredHeight);
                else if (c is Image && ((Image)c).sprite != null)
                {
                    Rect r = ((Image)c).sprite.rect;
                    size = Math.Max(size, axis == 0 ? r.width : r.height);
                }
                else if (c is GridLayoutGroup) size = Math.Max(size, ((GridLayoutGroup)c).Preferred(axis));
            }
            return size;
        }
    }
}
