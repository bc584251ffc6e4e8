/*
 * Adapts LoopScrollRect to vertical scrolling: sizes come from preferred height plus spacing,
 * positions from the y axis, and UpdateItems adds or removes items at the top and bottom edges as
 * the view moves.
 */
using UnityEngine;

namespace UnityEngine.UI
{
    public class LoopVerticalScrollRect : LoopScrollRect
    {
        protected override float GetSize(RectTransform item)
        {
            float size = LayoutUtility.GetPreferredHeight(item);
            return size + contentSpacing;
        }

        protected override float GetDimension(Vector2 vector)
        {
            return vector.y;
        }

        protected override Vector2 GetVector(float value)
        {
            return new Vector2(0, value);
        }

        protected override void Awake()
        {
            base.Awake();

            // Content runs downward; a grid layout must use FixedColumnCount, otherwise only an
            // error is logged.
            directionSign = -1;
            GridLayoutGroup layout = content.GetComponent<GridLayoutGroup>();
            if (layout != null && layout.constraint != GridLayoutGroup.Constraint.FixedColumnCount)
            {
                Debug.LogError("[LoopHorizontalScrollRect] unsupported GridLayoutGroup constraint");
            }
        }

        protected override bool UpdateItems(Bounds viewBounds, Bounds contentBounds)
        {
            bool changed = false;
            // Adds an item when the view's bottom comes within 1 unit of the content's bottom.
            if (viewBounds.min.y < contentBounds.min.y + 1)
            {
                // add bottom
                float size = NewItemAtEnd();
                if (size > 0)
                {
                    // Threshold grows to 1.1 times the largest item added, so 100-high items give
                    // 110 and a just-added item is not removed at once.
                    if (threshold < size)
                    {
                        threshold = size * 1.1f; // for momentum
                    }
                    changed = true;
                }
            }
            else if (viewBounds.min.y > contentBounds.min.y + threshold)
            {
                // remove bottom
                float size = DeleteItemAtEnd();
                // The bottom item is removed only once more than threshold of content extends
                // below the view; a size of 0 means nothing changed.
                if (size > 0)
                {
                    changed = true;
                }
            }
            // The top edge mirrors the bottom: add within 1 unit, remove past threshold.
            if (viewBounds.max.y > contentBounds.max.y - 1)
            {
                // add top
                float size = NewItemAtStart();
                if (size > 0)
                {
                    if (threshold < size)
                    {
                        threshold = size * 1.1f;    // for momentum;
                    }
                    changed = true;
                }
            }
            else if (viewBounds.max.y < contentBounds.max.y - threshold)
            {
                // remove top
                float size = DeleteItemAtStart();
                if (size > 0)
                {
                    changed = true;
                }
            }
            // Reports whether any item was added or removed.
            return changed;
        }
    }
}
