/*
 * Tallies a count per element in a list of pairs, searched linearly with Equals, so each lookup
 * scans the distinct elements. Elements keep insertion order until SortByCount reorders them, and
 * GetTypes returns them in the current order.
 */
using System;
using System.Collections.Generic;

public class Counter<T>
{
    private class CountPair
    {
        public CountPair(T element, int count)
        {
            this.element = element;
            this.count = count;
        }

        public T element;
        public int count;
    }

    private List<CountPair> _list = new List<CountPair>();

    public Counter() { }

    public void AddCount(T element, int count)
    {
        var i = GetIndex(element);
        if (i < 0)
        {
            _list.Add(new CountPair(element, count));
        }
        else
        {
            // For an element already present, count is added to its total. Count may be zero or
            // negative, so a total can fall below zero.
            _list[i].count += count;
        }
    }

    public int GetCount(T element)
    {
        var i = GetIndex(element);
        // An element that was never added reports 0.
        return (i >= 0) ? _list[i].count : 0;
    }

    public void SortByCount()
    {
        // Sorts ascending, smallest count first.
        _list.Sort((x, y) => x.count - y.count);
    }

    public List<T> GetTypes()
    {
        var l = new List<T>();
        for (int i = 0; i < _list.Count; i++)
        {
            l.Add(_list[i].element);
        }
        return l;
    }

    private int GetIndex(T element)
    {
        var index = -1;

        for (int i = 0; i < _list.Count && index < 0; i++)
        {
            if (_list[i].element.Equals(element))
            {
                index = i;
            }
        }

        return index;
    }
}
