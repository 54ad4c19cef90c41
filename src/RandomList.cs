using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Weighted pick, where each entry's odds are its weight over the total. Weights 1 and 3 give 25%
/// and 75%.
/// </summary>
public class RandomList<T>
{
    internal class RandomListElement
    {
        internal T element;
        internal float chance;
    }

    private List<RandomListElement> items;
    private float totalChance;

    #region List-like Methods

    public int Count
    {
        // Zero before the first Add.
        get { return items == null ? 0 : items.Count; }
    }

    public void Add(T item)
    {
        Add(item, 1);
    }

    public void Add(T item, float chance)
    {
        if (items == null)
            items = new List<RandomListElement>();

        // Validate chance value.
        chance = Mathf.Max(chance, 0);

        // Negative weights were raised to 0, so such entries are stored but never picked.
        totalChance += chance;
        RandomListElement element = new RandomListElement();
        element.element = item;
        element.chance = chance;

        items.Add(element);
    }

    /// <summary>
    /// Remove all elements with a specific value. They might have been added
    /// with different chance factors so make sure there aren't unwanted
    /// elements.
    /// </summary>
    /// <param name="item"></param>
    public void Remove(T item)
    {
        if (items == null)
            return;

        // Walks backwards so RemoveAt doesn't skip the next entry.
        for (int i = items.Count - 1; i >= 0; i--)
        {
            RandomListElement element = items[i];

            if (element.element.Equals(item))
            {
                totalChance -= element.chance;
                items.RemoveAt(i);
            }
        }
    }

    public void Clear()
    {
        if (items != null)
            items.Clear();
        totalChance = 0;
    }

    #endregion

    /// <summary>
    /// Returns an element from the items list with default probabilities.
    /// </summary>
    /// <returns>An element from the items list.</returns>
    public T GetRandom()
    {
        // An empty list returns default(T).
        if (items != null && items.Count > 0)
        {
            // Get a random chance in the accumulated total.
            float random = Random.Range(0, totalChance);
            // The float Random.Range can return totalChance itself, and the <= test lets the last
            // positive entry catch it.
            float chanceSum = 0;

            // Get the element for that chance.
            foreach (RandomListElement element in items)
            {
                // Zero-weight entries are skipped, so a roll of 0 picks the first positive entry.
                if (element.chance > 0)
                {
                    chanceSum += element.chance;

                    // Return the result if we are passed the random value.
                    if (random <= chanceSum)
                        return element.element;
                }
            }
            // Reached when every weight is zero.
            return default(T);
        }
        else return default(T);
    }
}
